/*
 * Defines the Level9Landscape baked model as a ground-flagged Doodad. Its TerrainShader is built
 * from dirt, grass and rock textures selected by graphics quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;

namespace Hydraulic_Empire
{
    class Level9Landscape : Doodad
    {
        public Level9Landscape(Vector3 POS,
            Vector3 ROT,
            Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level9Landscape"),
            POS,
            new Vector3(9000f, 9000f, 9000f) * SCALE,
            ROT,
            SCALE)
        {
            string tex = "";

            // 1 gives the 512 folder and 0 the 256 folder. Other values add no size folder.
            if (Globals.graphicQuality == 1)
                tex = "512\\";
            else if (Globals.graphicQuality == 0)
                tex = "256\\";

            // At quality 0 the first path is "sourceimages\\LevelAssets\\256\\Dirt".
            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + tex + "Dirt",
                "sourceimages\\LevelAssets\\" + tex + "Grass",
                "sourceimages\\LevelAssets\\" + tex + "Rocks",
                new Vector3(8f, 8f, 11f));

            IsGround = true;
        }
    }
}
