/*
 * Builds a path tile doodad. It loads the PathTiles model and then the StoneBricks diffuse, normal
 * and specular textures from a folder chosen by Globals.graphicQuality, with the diffuse map on
 * the model's first effect and registered as the "base" addon texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class PathTiles : Doodad
    {
        public PathTiles(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\PathTiles"),
                POS,
                new Vector3(9, 9, .1f)*SCALE,
                ROT,
                SCALE)
        {
            string dir = "";
            string file = "StoneBricks";
            string ass = "";

            // For example, quality 0 sets dir to "256\\", giving
            // sourceimages\\LevelAssets\\256\\StoneBricks_normal; with any value other than 0 or
            // 1, the file is read straight from LevelAssets.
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
        }

    }
}
