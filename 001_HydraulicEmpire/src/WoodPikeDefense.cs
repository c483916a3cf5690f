/*
 * Builds the wooden pike defence doodad. It loads the WoodPikeDefense model and textures it with
 * the Trim04 trim set, choosing the resolution folder from Globals.graphicQuality, and registers
 * the diffuse map as the "base" addon texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class WoodPikeDefense : Doodad
    {
        public WoodPikeDefense(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\WoodPikeDefense"),
                POS,
                new Vector3(15, 15, 15)*SCALE,
                ROT,
                SCALE)
        {
            string dir = "";
            string file = "Trim04";
            string ass = "Trim04\\";

            // Quality 1 yields sourceimages\\Trims\\Trim04\\512\\Trim04_normal and quality 0 the
            // 256 folder; any other value drops the resolution folder.
            if (Globals.graphicQuality == 1)
            {
                dir = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                dir = "256\\";
            }
            BasicEffect basic = (BasicEffect)myModel.Meshes[0].Effects[0];
            basic.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\"+ass+dir+file + "_diffuse");
            AddAddonTex(basic.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ass + dir + file + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ass + dir + file + "_specular");
        }

    }
}
