/*
 * A fire explosion that spins, grows and fades over 225 ms. The constructor loads the
 * quality-based Explosion texture as the "base" texture. Update scales, rotates and fades the
 * effect by the fraction of the duration that has passed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class BombExplosionFire : Effect3d
    {
        /// <summary>
        /// The starting scale. It doubles by the end of the duration.
        /// </summary>
        float partialScale;

        public BombExplosionFire(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireExplosion"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1f), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            string part = "";
            string name = "Explosion";
            string ext = "";

            // Quality 0 and quality 1 both choose the 256 folder.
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

            partialScale = PARTIALSCALE;

            duration = new McTimer(225);
        }

        public override void Update()
        {
            base.Update();

            // With r = Timer / MSec, the scale is partialScale * (1 + r). For partialScale 1.5 it
            // goes from 1.5 to 3.
            scale = new Vector3((float)duration.Timer / duration.MSec * partialScale + partialScale);
            // Adds a fixed 0.1 radian of spin about Z on each update.
            rot = new Vector3(rot.X, rot.Y, rot.Z + 0.1f);

            // The alpha is 1 - 0.8r, so it falls from 1.0 to 0.2.
            alpha = 0.8f - (((float)duration.Timer / duration.MSec) * 0.8f) + 0.2f;
        }
    }
}
