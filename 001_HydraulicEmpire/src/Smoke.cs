/*
 * A steam puff that moves by its direction on every update. Over a McTimer of 1000 it grows from
 * 0.15 to 0.34 scale and fades from 1.0 to 0.2 alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
namespace Hydraulic_Empire
{
    class Smoke : Effect3d
    {
        private Vector3 direction;

        public Smoke(Vector3 POS, Vector3 DIRECTION) : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>(@"assets\Particles\Steam1"), POS, new Vector3(1), Vector3.Zero, new Vector3(.15f), new Vector3(1f, 1f, 1f))
        {
            shaderPackage = new PlainColorPackage();
            string type = "";
            string name = "Steam1";
            string dir = "";
            if (Globals.graphicQuality == (int)GraphicProfile.Ghetto || Globals.graphicQuality == (int)GraphicProfile.Redneck)
            {
                type = @"256\";
            }
            BasicEffect bEffect = (BasicEffect)(myModel.Meshes[0].Effects[0]);
            // The texture folder drops to 256 for the Ghetto and Redneck quality settings.
            bEffect.Texture = Globals.content.Load<Texture2D>(@"sourceimages\Particles\" + type + name);
            AddAddonTex(bEffect.Texture, "base");


            duration = new McTimer(1000);
            direction = DIRECTION;
        }

        public override void Update()
        {
            base.Update();
            // Moves after base.Update, so position and size both follow the timer that was just
            // advanced.
            pos += direction;
            scale = new Vector3((((float)(duration.Timer) / (float)(duration.MSec)) * .19f + 0.15f));
            alpha = 0.8f - ((float)(duration.Timer) / (float)(duration.MSec)) * 0.8f + 0.2f;
        }

    }
}
