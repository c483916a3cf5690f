/*
 * A short-lived sludge particle that reuses the fire particle model with a sludge texture swapped
 * in. The constructor picks a texture folder by graphics quality and sets a McTimer of 275. Each
 * Update then grows the scale and fades the alpha as that timer advances.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class SludgeTrail : Effect3d
    {
        private float partialScale;
        public SludgeTrail(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\Fire"), POS, new Vector3(1),
            new Vector3(0, 0, 0), new Vector3(1), new Vector3(1,1,1))
        {
            shaderPackage = new PlainColorPackage();
            string texQuality = "";
            string name = "Sludge";

            // Quality 0 or 1 loads from the "256" subfolder. Any other quality uses the base
            // Particles folder.
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0)
            {
                texQuality = "256\\";

            }
            BasicEffect main = (BasicEffect)myModel.Meshes[0].Effects[0];
            main.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + texQuality + name + "_diffuse");
            AddAddonTex(main.Texture, "base");

            partialScale = PARTIALSCALE;
            duration = new McTimer(275);
        }

        public override void Update()
        {
            base.Update();
            // Scale runs linearly from partialScale - 0.3 up to 2·partialScale - 0.3 as Timer goes
            // from 0 to MSec. For example, with partialScale 1 it runs from 0.7 to 1.7.
            scale = new Vector3(((float)duration.Timer / (float)duration.MSec) * partialScale - 0.3f + partialScale);
            // Alpha fades linearly from 1.0 when Timer is 0 down to 0.2 when Timer reaches MSec.
            alpha = 0.8f - ((float)duration.Timer / (float)duration.MSec) * 0.8f +0.2f;
        }
    }
}
