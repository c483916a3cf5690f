/*
 * Builds a small bush doodad. It loads the BushSmall model and the PlantMain diffuse, normal and
 * specular textures from a resolution folder chosen by Globals.graphicQuality, puts the diffuse
 * map on the first effect as the "base" addon texture, and marks the bush as having alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class BushSmall : Doodad
    {
        public BushSmall(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\BushSmall"),
                POS,
                new Vector3(3, 3, 3)*SCALE,
                ROT,
                SCALE)
        {
            string dir = "";
            string file = "PlantMain";
            string ass = "";

            // For example, quality 0 yields sourceimages\\LevelAssets\\256\\PlantMain_diffuse, and
            // values other than 0 and 1 read from LevelAssets directly.
            if (Globals.graphicQuality == 1)
            {
                dir = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                dir = "256\\";
            }
            BasicEffect basic = (BasicEffect)myModel.Meshes[0].Effects[0];
            basic.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\"+ass+dir+file + "_diffuse");
            AddAddonTex(basic.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ass + dir + file + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ass + dir + file + "_specular");

            // Set after the textures are loaded; it is the one flag that sets this doodad apart
            // from the solid scenery.
            hasAlpha = true;
        }
    }
}
