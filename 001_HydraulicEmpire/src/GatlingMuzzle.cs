/*
 * A gatling muzzle flash that follows a firing tower and shows up to three flashes during its
 * lifetime. The constructor picks the particle texture, taking it from the 256 folder at graphic
 * quality 0 or 1. It stores that texture as addon "base" and starts a 400 ms timer. Update ties
 * the effect to the tower and moves the world matrix to a named bone. Draw shows one flash each
 * time the timer passes another 100 ms step, playing a sound when the flash is visible and
 * allowed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Object2d;
using Object3d;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class GatlingMuzzle : Effect3d
    {
        /// <summary>
        /// informations about the state of the muzzle
        /// </summary>
        int shots, currentShot;
        /// <summary>
        /// the tower, which fires at the moment
        /// </summary>
        Tower shootingTower;
        /// <summary>
        /// Names the bone on shootingTower.parts[0] where the flash is placed.
        /// </summary>
        string boneName;


        public GatlingMuzzle(Vector3 POS, Tower SHOOTINGTOWER, string BONENAME)
            : base(Globals.content.Load<Model>("assets\\Particles\\Muzzle"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(0.35f), new Vector3(1, 1, 1))
        {
            shaderPackage = new PlainColorPackage();

            string resolutionPrefix = "";
            string texturePrefix = "Porjectiles01";

            // These are exact float comparisons, so any other quality value loads the texture
            // straight from the Particles folder.
            if (Globals.graphicQuality == 1f || Globals.graphicQuality == 0f)
            {
                resolutionPrefix = "256\\";
            }

            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];

            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + resolutionPrefix + texturePrefix);

            AddAddonTex(basicEffect.Texture, "base");

            duration = new McTimer(400);

            boneName = BONENAME;
            shootingTower = SHOOTINGTOWER;
            shots = 3;
            currentShot = 0;

            hitSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\GatlingGun4");
        }
        public override void Update()
        {
            base.Update();
            Pos = new Vector3(shootingTower.Pos.X, shootingTower.Pos.Y, shootingTower.Pos.Z);
            rot = new Vector3(0, 0, shootingTower.Rot.Z);
            // Transforming Vector3.Zero by the bone's absolute transform gives the bone's origin,
            // which is then scaled by the part's Scale. The world matrix becomes a pure
            // translation to that point.
            Vector3 tempVec = Vector3.Transform(Vector3.Zero, shootingTower.parts[0].GetAbsoluteTransform(boneName)) * shootingTower.parts[0].Scale;
            worldMat = Matrix.CreateTranslation(tempVec);
        }
        public override void Draw(Texture2D SHADOWMAP)
        {
            // Flashes are drawn once duration.Timer exceeds 0, then 100, then 200. Each Draw call
            // draws at most one flash, and once currentShot reaches 3 nothing more is drawn.
            if (duration.Timer > currentShot * 100 && currentShot < shots)
            {
                base.Draw(SHADOWMAP);
                currentShot++;
                // The bounding box is refreshed before the frustum test so that test uses the
                // current placement.
                SetBB();

                if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
                {
                    // The sound plays only if the limiter accepts the "GatlingFire" key for the
                    // clip's length. It is played at 0.35 of the sound volume, with pitch 0.1 and
                    // pan 0.1.
                    if (Globals.soundLimiter.AddSound("GatlingFire", (int)hitSound.Duration.TotalMilliseconds))
                    {
                        GameGlobals.soundSpawns++;
                        hitSound.Play(Globals.volumeSound * 0.35f, 0.1f, 0.1f);
                    }
                }
            }
        }
    }
}
