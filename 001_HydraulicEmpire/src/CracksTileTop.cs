/*
 * Builds an alpha-blended tile crack decal. It loads the model, then takes diffuse, normal and
 * specular textures from a folder chosen by the graphics quality setting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Microsoft.Xna.Framework.Audio;
namespace Hydraulic_Empire
{
    class CracksTileTop : Doodad
    {
        /// <summary>
        /// The size vector (6, 6, 3) is multiplied component-wise by SCALE before it reaches the
        /// base, so a SCALE of (2, 2, 1) gives (12, 12, 3).
        /// </summary>
        public CracksTileTop(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\CracksTileTop"), POS, new Vector3(6, 6, 3) * SCALE, ROT, SCALE)
        {
            string size = "";
            string type = "TilingCracks";
            string parts = "Damages\\";

            // Quality 1 adds a 512 folder and quality 0 a 256 folder; any other value leaves size
            // empty, so the path has no size folder. At quality 1 the diffuse path is
            // sourceimages\LevelAssets\Damages\512\TilingCracks_Diffuse.
            if (Globals.graphicQuality == 1)
                size = "512\\";

            else if (Globals.graphicQuality == 0)
                size = "256\\";

            // Only the first effect of the first mesh gets the texture, and the cast requires that
            // effect to be a BasicEffect.
            BasicEffect theta = (BasicEffect)myModel.Meshes[0].Effects[0];
            theta.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + parts + size + type + "_Diffuse");
            AddAddonTex(theta.Texture, "base"); 
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + parts + size + type + "_Normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + parts + size + type + "_Specular");
            hasAlpha = true;
        }
    }
}
