/*
 * Builds the level 16 terrain doodad from its baked model. It uses the same dirt, grass and rock
 * TerrainShader setup as level 13, with quality folder 512, 256 or the root, and flags it as
 * ground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Level16Landscape :Doodad
    {

        public Level16Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE) : 
            base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level16Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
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
           
            
            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + qualitySpot + "Dirt", "sourceimages\\LevelAssets\\" + qualitySpot + "Grass", "sourceimages\\LevelAssets\\" + qualitySpot + "Rocks", new Vector3(8, 8, 11));
            this.IsGround = true;
        }
    }
}
