/*
 * A lightning-bolt effect that uses a model passed in by the caller, loads no texture of its own
 * and fades out over a 200 duration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class TeslaBoltEffect:Effect3d
    {
        float partialScale;
        #region Constructor
        public TeslaBoltEffect(Model MYMODEL, Vector3 POS, Vector3 ROT, Vector3 SCALE)
            :base(MYMODEL, POS, new Vector3(5,5,5), ROT, SCALE, new Vector3(0,0,0))
        {
            shaderPackage = new PlainColorPackage();
            duration = new McTimer(200);
        }
        #endregion
        public override void Update()
        {
            // Set Up Standard Stuff.
            base.Update();
            // With t = Timer/MSec, alpha simplifies to 1 − 0.7t, falling from 1.0 to 0.3.
            alpha = .7f - duration.Timer/(float)duration.MSec * .7f + .3f;
        }
    }
}
