/*
 * A flak smoke puff that shrinks and fades from full size over a McTimer of 550. It is drawn with
 * a plain color shader package and one of two smoke textures, picked at random.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class FlakExplosion : Effect3d
    {
        public FlakExplosion(Vector3 POS) : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>(@"assets\Particles\SmokeCloud"), POS, new Vector3(1), Vector3.Zero, new Vector3(1), new Vector3(1f, 1f, 1f))
        {
           shaderPackage = new PlainColorPackage();
            duration = new McTimer(550);
            string type = "";
            string name = "SmokeCloud";
            string dir = "";
            if (Globals.graphicQuality == (int)GraphicProfile.Ghetto || Globals.graphicQuality == (int)GraphicProfile.Redneck)
            {
                type = @"256\";
            }
            BasicEffect bEffect = (BasicEffect)(myModel.Meshes[0].Effects[0]);
            bEffect.Texture = Globals.content.Load<Texture2D>(@"sourceimages\Particles\" + type + name);
            AddAddonTex(bEffect.Texture, "base");
            // Next(1, 10) yields 1 to 9, so the odd values 1, 3, 5, 7 and 9 pick SmokeCloud five
            // times in nine, and the rest pick SmokeCloud2.
            int rando = Globals.rand.Next(1, 10) % 2;
            if (rando == 1)
            {
                addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>(@"sourceimages\Particles\SmokeCloud"), "2"));
            }
            else
            {
                addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>(@"sourceimages\Particles\SmokeCloud2"), "2"));
            }
            // Selects the "2" addon texture, so the quality-dependent base texture is registered
            // but is not the active one.
            SetTex("2");

        }

        public override void Update()
        {
            base.Update();
            // With t = Timer / MSec this equals 1.0 - 0.9t: for example 1.0 at t = 0, 0.55 at t =
            // 0.5 and 0.1 at t = 1. Alpha below follows the same curve.
            scale = new Vector3((0.9f - ((float)(duration.Timer) / (float)(duration.MSec)) * 0.9f + 0.1f));
            alpha = 0.90f - ((float)(duration.Timer) / (float)(duration.MSec)) * 0.9f + 0.1f;
        }
    }
}
