/*
 * Builds the level 3 water surface as a ground doodad drawn with a WaterPackage shader. It uses
 * the Water diffuse, normal and specular maps at a size chosen by the global graphics quality,
 * with UV scrolling switched off and two wave settings applied.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Level3Water : Doodad
    {
        public Level3Water(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level3Water"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            // The package has to exist before its uvSpeed and wave fields are set further down.
            shaderPackage = new WaterPackage();
            string resFolder = "";
            string textureName = "Water";
            string filePath = "";
            if (Globals.graphicQuality == 1)
            {
                resFolder = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                resFolder = "256\\";
            }
            BasicEffect be = (BasicEffect)myModel.Meshes[0].Effects[0];
            be.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + filePath + resFolder + textureName + "_diffuse");
            AddAddonTex(be.Texture, "base");
            // The normal and specular paths are written out directly but follow the same folder
            // pattern as the diffuse.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + resFolder + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + resFolder + "Water_specular");
            // UV scrolling is zeroed; the two wave axes have different sizes and speeds, and the
            // second speed is negative.
            shaderPackage.uvSpeed = new Vector2(0, 0);
            shaderPackage.waveSize = new Vector2(.035f, .025f);
            shaderPackage.waveSpeed = new Vector2(.07f, -.04f);
            isGround = true;
        }
    }
}
