/*
 * Builds a static prop from the CableMedDark model and binds the same Trim01 diffuse, normal and
 * specular texture set, using the quality subfolder chosen below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class CableMedDark : Doodad
    {
        public CableMedDark(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Cables\\CableMedDark"), POS, new Vector3(38f, 38f, 38f) * SCALE, ROT, SCALE)
        {
            string quality = "";
            string mtrlName = "Trim01";
            string instanceFolderName = "Trim01\\";

            // Exact float comparison: 1 selects 512\\, 0 selects 256\\, and anything else adds no
            // subfolder.
            if (Globals.graphicQuality == 1f) { quality = "512\\"; }
            else if (Globals.graphicQuality == 0f) { quality = "256\\"; }

            BasicEffect be = (BasicEffect)(myModel.Meshes[0].Effects[0]);

            be.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + instanceFolderName + quality + mtrlName + "_diffuse");
            AddAddonTex(be.Texture, "base");

            normalTexture =
                Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + instanceFolderName + quality + mtrlName + "_normal");

            specularTexture =
                Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + instanceFolderName + quality + mtrlName + "_specular");
        }
    }
}
