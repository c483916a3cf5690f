/*
 * Builds the level 7 terrain as a ground doodad whose TerrainShader blends BeachSand, Grass and
 * Rocks textures, loaded from a folder set by the global graphics quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Level7Landscape : Doodad
    {
        public Level7Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level7Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            string resFolder = "";
            if (Globals.graphicQuality == 1)
            {
                resFolder = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                resFolder = "256\\";
            }
            // Each path is a base name with no suffix; for example, quality 0 gives
            // sourceimages\LevelAssets\256\BeachSand.
            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + resFolder + "BeachSand", "sourceimages\\LevelAssets\\" + resFolder + "Grass",
                "sourceimages\\LevelAssets\\" + resFolder + "Rocks", new Vector3(8, 8, 11));
            IsGround = true;
        }
    }
}
