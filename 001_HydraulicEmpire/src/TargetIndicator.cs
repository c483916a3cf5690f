/*
 * A marker that pulses and bobs above an attack target. The constructor loads its texture by
 * graphics quality, gives it random starting phases and records the spawn position. Each update
 * resets the duration timer and then moves the scale and height along sine waves.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class TargetIndicator : Effect3d
    {
        public TargetIndicator(Vector3 POS)
            : base(Globals.content.Load<Model>("assets\\Particles\\AttackTarget"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(0.15f), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            string part = "";
            string name = "AttackTarget";
            string ext = "";

            if (Object2d.Globals.graphicQuality == 1)
            {
                part = "256\\";
            }

            else if (Object2d.Globals.graphicQuality == 0)
            {
                part = "256\\";
            }

            

            // The cast throws if the model's first effect is not a BasicEffect.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + part + name);
            AddAddonTex(effect.Texture, "base");

            duration = new McTimer(600);

            // The random phases, Next(1, 1000) / 1000, keep different markers from pulsing in step
            // with each other.
            scaleShift = Globals.rand.Next(1, 1000) / 1000f;
            posShift = Globals.rand.Next(1, 1000) / 1000f;

            // The starting position is copied after base construction, so the marker bobs around
            // the point where it spawned.
            startPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        float posShift;
        float scaleShift;

        Vector3 startPos;

        public override void Update()
        {
            // duration is reset before base.Update on every frame, so it restarts each frame
            // instead of running toward 600.
            duration.Reset();

            base.Update();

            scaleShift += 0.05f;
            // Each update advances both phases by 0.05 radians, so one full cycle takes about 126
            // updates.
            posShift += 0.05f;
            
            // The scale swings between 0.8 and 1.0.
            scale = new Vector3( (float)Math.Sin((double)scaleShift) * .1f + 0.9f);


            // The marker moves up and down by up to 0.3 in Z from its starting height, while X and
            // Y stay fixed.
            pos = new Vector3(startPos.X, startPos.Y, startPos.Z + ((float)Math.Sin((double)posShift)) * .3f);
        }
    }
}
