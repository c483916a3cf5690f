/*
 * Places wooden support beams as a doodad with a 6-unit base size scaled by SCALE, and gives them
 * the Trim04 diffuse, normal and specular maps from a size folder chosen by the global graphics
 * quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class SupportBeamsWood : Doodad
    {
        public SupportBeamsWood(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Columns\\SupportBeamsWood"), POS, new Vector3(6, 6, 6) * SCALE, ROT, SCALE)
        {
            string resFolder = "";
            string textureName = "Trim04";
            string filePath = "Trim04\\";
            // Quality 1 uses the 512 folder and quality 0 the 256 folder; quality 1 gives
            // sourceimages\Trims\Trim04\512\Trim04_diffuse.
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
