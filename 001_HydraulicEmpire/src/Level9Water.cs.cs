/*
 * Builds the level 9 water surface as a ground doodad, with a size vector of 9000 on every axis
 * multiplied by SCALE. It swaps in a WaterPackage shader, loads the water textures from the folder
 * that matches the graphics quality, and then sets the shader's wave values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Object3d;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
	class Level9Water : Doodad
	{

		public Level9Water(Vector3 POS, Vector3 ROT, Vector3 SCALE)
			: base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level9Water"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
		{
            shaderPackage = new WaterPackage();

            string directory = "";
            string prefix = "Water";
            string directory2 = "";
            // Quality 1 uses the 512 folder and quality 0 the 256 folder; other values load from
            // LevelAssets directly.
            if (Globals.graphicQuality == 1)
            {
                directory = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                directory = "256\\";
            }


            BasicEffect be = (BasicEffect)myModel.Meshes[0].Effects[0];
            be.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + directory2 + directory + prefix + "_diffuse");
            this.AddAddonTex(be.Texture, "base");
            // These paths leave out directory2 and spell out Water by hand. With directory2 empty
            // and prefix Water, they resolve the same way as the diffuse path.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + directory  + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + directory + "Water_specular");

            // uvSpeed is zero, so among these speed values only waveSpeed's Y value of -0.15 is
            // non-zero.
            shaderPackage.uvSpeed = new Vector2(0.0f, 0.0f);
            shaderPackage.waveSize = new Vector2(0.035f, 0.015f);
            shaderPackage.waveSpeed = new Vector2(0.0f, -0.15f);
            isGround = true;
		}
	}
}
