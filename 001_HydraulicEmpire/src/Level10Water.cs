/*
 * Builds the level 10 water surface. It attaches a WaterPackage, loads water diffuse, normal and
 * specular textures from a quality folder (512, 256 or the root) and sets the wave motion values.
 * The result is marked as ground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Level10Water :Doodad
    {
        public Level10Water(Vector3 POS, Vector3 ROT, Vector3 SCALE) : 
            base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level10Water"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
          
            // The package is created before the textures so its motion fields can be set at the
            // end of the constructor.
            shaderPackage = new WaterPackage();
            string qualitySpot = "";
            string type = "Water";
            string type2 = "";
            if (Globals.graphicQuality == 1)
            {
                qualitySpot = "512\\";
                
            }
            else if (Globals.graphicQuality == 0)
            {

                qualitySpot = "256\\";
            }

            BasicEffect effects = ((BasicEffect)myModel.Meshes[0].Effects[0]);
            // type2 is an empty string, so this path matches the normal and specular paths below.
            effects.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + type2 + qualitySpot + type + "_diffuse");
            AddAddonTex(effects.Texture, "base");
            

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + qualitySpot + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + qualitySpot + "Water_specular");

            // A zero uvSpeed leaves the texture scroll still. The waveSize and waveSpeed values,
            // with waves moving only along negative Y, are the only animation given.
            shaderPackage.uvSpeed = new Vector2(0.0f, 0f);
            shaderPackage.waveSize = new Vector2(0.035f, 0.015f);
            shaderPackage.waveSpeed = new Vector2(0, -0.15f);
            
            isGround = true;
        }
    }
}
