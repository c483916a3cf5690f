/*
 * Builds the level 10 terrain doodad. It gives a TerrainShader beach sand, grass and stone brick
 * textures from the quality folder (512 for quality 1, 256 for 0, otherwise the root) and marks it
 * as ground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Level10Landscape :Doodad
    {
        public Level10Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE) : 
            base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level10Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            string qualitySpot = "";
            if (Globals.graphicQuality == 1f)
            {
                qualitySpot = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                qualitySpot = "256\\";
            }

            // The three texture paths share one quality folder. The Vector3 is passed to
            // TerrainShader together with them.
            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + qualitySpot + "BeachSand", "sourceimages\\LevelAssets\\" + qualitySpot + "Grass", "sourceimages\\LevelAssets\\" + qualitySpot + "Stonebricks", new Vector3(8, 8, 11));
            this.IsGround = true;
        }
    }
}
