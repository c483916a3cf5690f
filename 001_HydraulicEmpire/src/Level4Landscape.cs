/*
 * Builds the level 4 landscape mesh from its baked model at a base size of 9000 per axis times
 * SCALE. It attaches a terrain shader fed with dirt, grass and rock texture paths under the
 * quality subfolder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class Level4Landscape : Doodad
    {
        public Level4Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level4Landscape"), POS, new Vector3(9000f, 9000f, 9000f) * SCALE, ROT, SCALE)
        {
            string quality = "";

            // 1 maps to 512\\ and 0 to 256\\. Any other quality value adds no subfolder.
            if (Globals.graphicQuality == 1f) { quality = "512\\"; }
            else if (Globals.graphicQuality == 0f) { quality = "256\\"; }

            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + quality + "Dirt", "sourceimages\\LevelAssets\\" + quality + "Grass", "sourceimages\\LevelAssets\\" + quality + "Rocks", new Vector3(8f, 8f, 11f));
        }
    }
}
