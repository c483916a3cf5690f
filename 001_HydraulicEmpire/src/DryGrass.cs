/*
 * Creates a dry grass plant doodad that is drawn with alpha. Its diffuse, normal and specular maps
 * come from a folder chosen by the graphics quality setting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
namespace Hydraulic_Empire
{
    class DryGrass : Doodad
    {
        public DryGrass(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\DryGrass"), POS, new Vector3(6, 6, 6) * SCALE, ROT, SCALE)
        {
            string size = "";
            string type = "PlantMain";
            string parts = "";

            // Quality 0 gives a 256 folder and quality 1 a 512 folder; other values give none.
            // Because parts is empty, quality 0 yields
            // sourceimages\LevelAssets\256\PlantMain_diffuse.
            if (Globals.graphicQuality == 1)
                size = "512\\";

            else if (Globals.graphicQuality == 0)
                size = "256\\";

            // The texture is set on the effect first, so AddAddonTex registers that same texture
            // under "base".
            BasicEffect theta = (BasicEffect)myModel.Meshes[0].Effects[0];
            theta.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + parts + size + type + "_diffuse");
            AddAddonTex(theta.Texture, "base"); 
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + parts + size + type + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + parts + size + type + "_specular");

            hasAlpha = true;
        }
    }
}
