///TOP MAIN Namespaces
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Bridge doodad drawn with a terrain shader instead of a single retextured effect.
    /// </summary>
    class Level2Bridge : Doodad
    {
        /// <summary>
        /// The base size is 9000 on each axis times SCALE, far larger than the other doodads.
        /// </summary>
        public Level2Bridge(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level2Bridge"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            string quality = "";            
            // The quality folder is chosen as elsewhere; other values give paths straight under
            // LevelAssets.
            if (Globals.graphicQuality == 1)
            {
                quality = "512\\";

            }
            else if (Globals.graphicQuality == 0)
            {
                quality = "256\\";
            }

            // Dirt, grass and stone brick texture paths go to TerrainShader, all with the same
            // quality folder.
            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + quality + "Dirt", "sourceimages\\LevelAssets\\" + quality + "Grass", "sourceimages\\LevelAssets\\" + quality + "Stonebricks", new Vector3(8, 8, 11));
                        

        }
    }
}
