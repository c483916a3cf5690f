/*
 * Loads the level 2 river water model and attaches a WaterPackage shader with wave settings. It
 * textures the model with water diffuse, normal and specular maps chosen by graphics quality, then
 * flags it as ground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    class Level2RiverWater : Doodad
    {

        public Level2RiverWater(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level2RiverWater"),
             POS,
              new Vector3(9000f, 9000f, 9000f) * SCALE,
             ROT, SCALE)
        {
            // The WaterPackage has to be created here, before the uvSpeed, waveSize and waveSpeed
            // assignments further down, because those lines write into this object.
            this.shaderPackage = new WaterPackage();
            string s = "";
            string mainTexName = "Water";
            string subFolderName = "";
            if (Globals.graphicQuality == 1)
            {
                s = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                s = "256\\";
            }
            
            BasicEffect tempEff = (BasicEffect)((myModel.Meshes)[0].Effects)[0];

            tempEff.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subFolderName + s + mainTexName + "_diffuse");
            
            AddAddonTex(tempEff.Texture, "base");

            // These paths leave out subFolderName, which is empty anyway, so the normal and
            // specular maps load from the same folder as the diffuse map. For example, quality 1
            // gives sourceimages\LevelAssets\512\Water_normal.
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + s + "Water_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\"+s+"Water_specular");
            shaderPackage.uvSpeed = new Vector2(0f, 0f);
            shaderPackage.waveSize = new Vector2(0.035f, 0.015f);
            shaderPackage.waveSpeed = new Vector2(0f, -.15f);
            isGround = true;
        }




    }
}
