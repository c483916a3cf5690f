/*
 * A static stone-brick platform doodad. Its diffuse, normal and specular maps all come from one
 * base name plus a quality subfolder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class PlatformA : Doodad
    {
        /// <summary>
        /// The third base argument is (55, 55, 52.1) multiplied component by component by SCALE;
        /// for example, SCALE (2, 2, 1) gives (110, 110, 52.1).
        /// </summary>
        public PlatformA(Vector3 POS, Vector3 ROT, Vector3 SCALE):
            base(Globals.content.Load<Model>("assets\\Grounds\\PlatformA"), POS,
                new Vector3(55f, 55f, 52.1f) * SCALE, ROT, SCALE)
        {
            string path = "";
            string fileBase = "StoneBricks";
            string dir = "";
            // Quality 1 uses the 512 subfolder and quality 0 the 256 one; any other quality loads,
            // for example, "sourceimages\\LevelAssets\\StoneBricks_normal".
            if (Globals.graphicQuality == 1)
                path = "512\\";
            else if (Globals.graphicQuality == 0)
                path = "256\\";

            BasicEffect eff = (BasicEffect) myModel.Meshes[0].Effects[0];
            eff.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + dir + path + fileBase+"_diffuse");
            AddAddonTex(eff.Texture, "base");
            normalTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + dir + path + fileBase + "_normal");
            specularTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + dir + path + fileBase + "_specular");
        }
    }
}
