/*
 * Builds the ocean surface as a Doodad driven by a WaterPackage shader package. It loads the Ocean
 * model, applies the Water diffuse, normal and specular textures chosen by quality, and then sets
 * the package's UV scroll and wave parameters.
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
    class Ocean : Doodad
    {
        /// <summary>
        /// The base vector (9000, 9000, 9000) is multiplied by SCALE.
        /// </summary>
        public Ocean(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            :
            base(Globals.content.Load<Model>(@"assets\LevelAssets\BakedUniques\Ocean"), POS, new Vector3(9000f, 9000f, 9000f) * SCALE, ROT, SCALE)
        {
            // The package is created first because the last three lines of the constructor write
            // its fields.
            shaderPackage = new WaterPackage();
            string QUAL = "";
            string NAME = "Water";
            string FLDRNAME = "";

            if (Globals.graphicQuality == 1)
            {
                QUAL = @"512\";
            }
            else if (Globals.graphicQuality == 0)
            {
                QUAL = @"256\";
            }
            BasicEffect eff = (BasicEffect)myModel.Meshes[0].Effects[0];
            eff.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + FLDRNAME + QUAL + NAME + "_diffuse");
            this.AddAddonTex(eff.Texture, "base");

            // This path hard-codes Water and omits FLDRNAME, but since FLDRNAME is empty and NAME
            // is Water it resolves to the same pattern as the diffuse map.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + QUAL + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + QUAL + "Water_specular");
            // uvSpeed is zero here, whereas Rivers sets a nonzero Y value; waveSize and waveSpeed
            // match Rivers.
            shaderPackage.uvSpeed = new Vector2(0, 0);
            shaderPackage.waveSize = new Vector2(.035f, .025f);
            shaderPackage.waveSpeed = new Vector2(.07f, -.04f);
        }
    }
}
