/*
 * Builds the ground Doodad for this landscape model and gives it a TerrainShader that blends dirt,
 * grass and rock textures taken from a subfolder chosen by graphic quality.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class Level17Landscape : Doodad
    {
        /// <summary>
        /// The size vector is 9000 per axis times SCALE.
        /// </summary>
        public Level17Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE) :
            base(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level17Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            String graphicSuffix = "";


            // Quality 1.0 uses 512 and 0.0 uses 256, while anything else reads the textures
            // directly from LevelAssets.
            if (Object2d.Globals.graphicQuality == 1.0f)
            {
                graphicSuffix = "512\\";
            }
            else if (Object2d.Globals.graphicQuality == 0.0f)
            {
                graphicSuffix = "256\\";
            }
            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + graphicSuffix + "Dirt", "sourceimages\\LevelAssets\\" + graphicSuffix + "Grass", "sourceimages\\LevelAssets\\" + graphicSuffix + "Rocks", new Vector3(8, 8, 11));

            this.IsGround = true;
        }

    }


}
