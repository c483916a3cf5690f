/*
 * A large baked waterfall-city doodad drawn with the water shader package. It loads diffuse,
 * normal and specular water maps for the quality level and then sets fixed wave parameters on the
 * package.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Steamworks;

namespace Hydraulic_Empire
{
    class WaterFallCity: Doodad
    {
        /// <summary>
        /// The third base argument is 9000 on each axis, multiplied component by component by
        /// SCALE.
        /// </summary>
        public WaterFallCity(Vector3 POS, Vector3 ROT, Vector3 SCALE):
            base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\WaterFallCity"), POS,
                new Vector3(9000, 9000, 9000)*SCALE, ROT, SCALE)
        {
            // Create The Package And Set Regular Values.
            shaderPackage = new WaterPackage();

            // Set The Texture.
            string path = "";
            string fileBase = "Water";
            string dir = "";
            // Quality 1 uses the 512 subfolder, quality 0 uses 256, and any other value uses no
            // subfolder.
            if (Globals.graphicQuality == 1)
                path = "512\\";
            else if (Globals.graphicQuality == 0)
                path = "256\\";

            BasicEffect eff = (BasicEffect) myModel.Meshes[0].Effects[0];
            eff.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\"+dir+path+fileBase+"_diffuse");
            AddAddonTex(eff.Texture,"base");
            // The normal and specular paths leave out dir, so they match the diffuse path only
            // while dir stays empty.
            normalTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + path + "Water_normal");
            specularTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + path + "Water_specular");

            // Set The Shader Values.
            shaderPackage.uvSpeed = new Vector2(0.0f,0.0f);
            // uvSpeed is zero, and wave size and speed are set separately per axis; the negative Y
            // speed runs that axis's wave the opposite way.
            shaderPackage.waveSize = new Vector2(0.035f,0.025f);
            shaderPackage.waveSpeed = new Vector2(0.07f,-0.04f);
        }
    }
}
