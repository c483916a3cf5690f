/*
 * A short-lived fire particle that picks its texture by graphics quality. Over its 275 duration it
 * grows from a size set by partialScale and fades toward a low alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class FireTrail : Effect3d
    {
        private float partialScale;

        #region Constructor
        public FireTrail(Vector3 POS, float PARTIALSCALE)
            :   base(Globals.content.Load<Model>("assets\\Particles\\Fire"), POS, new Vector3(1, 1, 1),
            new Vector3(0, 0, 0), new Vector3(1), new Vector3(1, 1, 1))
        {
            shaderPackage = new PlainColorPackage();

            // Set The Body Texture.
            string path = "";
            string fileBase = "Fire";
            string dir = "";
            // Quality 0 or 1 loads from the 256 subfolder; any other value loads
            // "sourceimages\\Particles\\Fire" with no subfolder.
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0)
                path = "256\\";

            BasicEffect eff = (BasicEffect)myModel.Meshes[0].Effects[0];
            eff.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + dir + path + fileBase);
            AddAddonTex(eff.Texture, "base");

            partialScale = PARTIALSCALE;
            duration = new McTimer(275);
        }
        #endregion

        public override void Update()
        {
            base.Update();
            // With t = Timer/MSec running from 0 to 1 and partialScale 1, scale climbs from 0.7 to
            // 1.7. Alpha simplifies to 1 − 0.8t, falling from 1.0 to 0.2.
            scale = new Vector3(duration.Timer/(float)duration.MSec * partialScale - .3f + partialScale);
            alpha = .8f - duration.Timer/(float)duration.MSec * .8f + .2f;
        }
    }
}
