/*
 * Places a medium cable model in a level as a doodad, with a 38-unit base size scaled by SCALE,
 * and gives it the Trim01 diffuse, normal and specular maps from a size folder picked by the
 * global graphics quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class CableMed : Doodad
    {
        public CableMed(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Cables\\CableMed"), POS, new Vector3(38, 38, 38) * SCALE, ROT, SCALE)
        {
            string resFolder = "";
            string textureName = "Trim01";
            string filePath = "Trim01\\";
            // Quality 1 picks the 512 folder and quality 0 the 256 folder, while any other value
            // adds no size folder; quality 1 gives sourceimages\Trims\Trim01\512\Trim01_diffuse.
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
