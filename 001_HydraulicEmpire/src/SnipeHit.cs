/*
 * A short hit flash whose scale and alpha follow how far its 200 duration timer has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    class SnipeHit : Effect3d
    {
        float partialScale;

        public SnipeHit(Vector3 POS, float PARTIALSCALE) :
            base(Globals.content.Load<Model>("assets\\Particles\\SnipeHit"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1), new Vector3(1, 1, 1))
        {

            shaderPackage = new PlainColorPackage();

            partialScale = PARTIALSCALE;

            duration = new McTimer(200);
        }

        public override void Update()
        {
            base.Update();

            // With t = Timer / MSec, scale runs from partialScale at t = 0 to twice partialScale
            // at t = 1. Alpha is 1.3 − 0.5t, ending at 0.8.
            scale = new Vector3((float)duration.Timer / duration.MSec * partialScale + partialScale);
            alpha = 0.8f - (float)duration.Timer / duration.MSec * 0.5f + 0.5f;
        }
    }
}
