/*
 * Places a wall ledge model as a doodad with an 18×18×15 base size scaled by SCALE, and gives it
 * the Trim02 diffuse, normal and specular maps from a size folder chosen by the global graphics
 * quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class LedgeOne : Doodad
    {
        public LedgeOne(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Walls\\LedgeOne"), POS, new Vector3(18, 18, 15) * SCALE, ROT, SCALE)
        {
            string resFolder = "";
            string textureName = "Trim02";
            string filePath = "Trim02\\";
            // Quality 1 uses the 512 folder and quality 0 the 256 folder; any other value adds no
            // size folder.
            if (Globals.graphicQuality == 1)
            {
                resFolder = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                resFolder = "256\\";
            }
            // The diffuse goes onto the first effect of the first mesh and is also registered as
            // the "base" addon texture.
            BasicEffect be = (BasicEffect)myModel.Meshes[0].Effects[0];
            be.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + filePath + resFolder + textureName + "_diffuse");
            AddAddonTex(be.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + filePath + resFolder + textureName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + filePath + resFolder + textureName + "_specular");
        }
    }
}
