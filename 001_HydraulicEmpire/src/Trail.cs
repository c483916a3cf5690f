/*
 * A short-lived particle (275 ms) that uses the fire model with a particle texture named by
 * MODELSTRING, grows and fades as its timer advances.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Trail : Effect3d
    {
        float partialScale;
        public Trail(string MODELSTRING, Vector3 POS, float PARTIALSCALE):base(Globals.content.Load<Model>("assets\\Particles\\Fire"), POS, new Vector3(1), new Vector3(0), new Vector3(1), new Vector3(1))
        {
            shaderPackage = new PlainColorPackage();
            string
                p = "",
                s = MODELSTRING;


            BasicEffect ef = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            ef.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + p + s);
            AddAddonTex(ef.Texture, "base");
            partialScale = PARTIALSCALE;
            duration = new McTimer(275);
        }
        public override void Update()
        {
            base.Update();
            // With t = Timer/MSec, scale = t * partialScale - 0.30 + partialScale, so for
            // partialScale 1 the scale grows from 0.7 at t = 0 to 1.7 at t = 1.
            scale = new Vector3(((float)duration.Timer / duration.MSec * partialScale) - .30f + (partialScale));
            // alpha = 1 - 0.8t, fading from fully opaque at t = 0 to 0.2 at t = 1.
            alpha = (.8f - ((float)duration.Timer / duration.MSec * .8f))+.2f;
        }
    }
}
