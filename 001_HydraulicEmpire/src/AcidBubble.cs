/*
 * A 600 ms bubble effect that drifts by a fixed step each update, swelling and fading as its timer
 * runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class AcidBubble : Effect3d
    {
        Vector3 direction;
        public AcidBubble(Vector3 POS, Vector3 DIRECTION)
            : base(Globals.content.Load<Model>("assets\\Particles\\AcidBubble"), POS, 
            new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(.15f), new Vector3(1, 1, 1))
        {
            shaderPackage = new PlainColorPackage();
            duration = new McTimer(600);
            direction = DIRECTION;
            string quality = "";
            string id = "AcidBubble";
            string mid = "";
            // Both quality settings load from the 256 folder. Other values load from the folder
            // itself.
            if (Globals.graphicQuality == 1)
            {
                quality = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                quality = "256\\";
            }
            // The model's first mesh effect must be a BasicEffect, or this cast throws.
            BasicEffect helper = (BasicEffect)myModel.Meshes[0].Effects[0];
            helper.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + quality + id + "_diffuse");
            AddAddonTex(helper.Texture, "base");
        }


        public override void Update()
        {
            base.Update();
            pos += direction;
            // Scale grows linearly from 0.65 to 1.45 over the duration. At 300 of 600 ms it is
            // 1.05.
            scale = new Vector3((float)duration.Timer / (float)duration.MSec*.8f + .65f);
            // Alpha equals 1.3 minus half the elapsed fraction. It falls from 1.3 to 0.8, and is
            // 1.05 halfway through.
            alpha = .8f - (float)duration.Timer / (float)duration.MSec * .5f+.5f;
        }
    }
}
