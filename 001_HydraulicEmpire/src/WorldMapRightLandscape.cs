using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    class WorldMapRightLandscape : Doodad
    {
        //This is the class for the wall that makes the side of the world map slope upwards until you hit the tree line. We dont want the player to
        //be able to see the edge of the map, it makes it seem like the world ends there. Instead, we want the world to end at a tree line.

        public WorldMapRightLandscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\WorldMapRightLandscape"),
             POS,
              new Vector3(9000f, 9000f, 9000f)*SCALE,
             ROT, SCALE)
        {

            string s = "";
            if (Globals.graphicQuality == 1)
            {
                s = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                s = "256\\";
            }

            BasicEffect tempEff = (BasicEffect)((myModel.Meshes)[0].Effects)[0];
            tempEff.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\BakedUniques\\" + s + "RightLandscape_RGBmask");
                            AddAddonTex(tempEff.Texture, "base");


            //Add in an uncompressed terrain shader to give the appearance of the same biome as the rest of the world
            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + s + "BeachSand", "sourceimages\\LevelAssets\\" + s + "Grass", "sourceimages\\LevelAssets\\" + s + "Rocks", new Vector3(8f, 8f, 11f));

        }




    }
}
