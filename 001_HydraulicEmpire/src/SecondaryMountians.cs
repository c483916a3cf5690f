using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;
using Steamworks;

namespace Hydraulic_Empire
{
    class SecondaryMountians : Doodad
    {

        public SecondaryMountians(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\SecondaryMountians"),
             POS,
              new Vector3(9000f, 9000f, 9000f) * SCALE,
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
            //Add in an uncompressed terrain shader to give the appearance of the same biome as the rest of the world
            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + s + "Dirt", "sourceimages\\LevelAssets\\" + s + "Grass", "sourceimages\\LevelAssets\\" + s + "Rocks", new Vector3(8f, 8f, 24f));

        }




    }
}
