/*
 * Builds a lily pad prop from the plant model at a base size of 6 per axis times SCALE. It binds
 * the PlantMain diffuse, normal and specular textures and flags the prop as having alpha.
 */
using Microsoft.Xna.Framework;
using Object2d;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class LilyPad : Doodad
    {
        public LilyPad(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\LilyPad"), POS, new Vector3(6f, 6f, 6f) * SCALE, ROT, SCALE)
        {
            string quality = "";
            string mtrlName = "PlantMain";
            // Because this is empty, paths take the form
            // sourceimages\\LevelAssets\\[quality]PlantMain_suffix. For example, quality 0 gives
            // LevelAssets\\256\\PlantMain_diffuse.
            string instanceFolderName = "";

            // Only exact values 1 and 0 pick a subfolder. Any other value uses the unsized
            // textures.
            if (Globals.graphicQuality == 1f) { quality = "512\\"; }
            else if (Globals.graphicQuality == 0f) { quality = "256\\"; }

            BasicEffect be = (BasicEffect)(myModel.Meshes[0].Effects[0]);

            be.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + instanceFolderName + quality + mtrlName + "_diffuse");
            AddAddonTex(be.Texture, "base");

            normalTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + instanceFolderName + quality + mtrlName + "_normal");

            specularTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + instanceFolderName + quality + mtrlName + "_specular");

            // Set after the textures so the plant texture's transparency is taken into account.
            hasAlpha = true;
        }
    }
}
