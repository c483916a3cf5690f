/*
 * Places a low stone-brick wall as scenery: the base class gets the StoneBrickWallLow model,
 * position, rotation and scale, and the constructor swaps in the StoneBricks diffuse, normal and
 * specular textures at the graphics-quality resolution.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	internal class StoneBrickWallLow : Doodad
	{
		/// <summary>
		/// The third base argument is 15 on each axis multiplied component-wise by SCALE, so a
		/// SCALE of (2, 1, 1) gives (30, 15, 15).
		/// </summary>
		public StoneBrickWallLow(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Walls\\StoneBrickWallLow"), POS, new Vector3(15.0f, 15.0f, 15.0f) * SCALE, ROT, SCALE)
		{
            string tempPath = "";
            string texPath = "StoneBricks";
            string subPath = "";
            if (Globals.graphicQuality == 1f)//full
            { tempPath = "512\\"; }
            else if (Globals.graphicQuality == 0f)//low
            { tempPath = "256\\"; }

            // The diffuse replaces the first BasicEffect's texture and is also added to the addon
            // textures under the name base.
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_specular");
		}
	}
}
