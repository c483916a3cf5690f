/*
 * Places the GeneratorOne prop as scenery: the base class receives its model and transform, then
 * the constructor loads the Generator-VentFan diffuse, normal and specular textures onto the
 * model's first BasicEffect at the quality-chosen resolution.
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
	internal class GeneratorOne : Doodad
	{
		/// <summary>
		/// The third base argument is 8 per axis times SCALE, so SCALE (1, 1, 0.5) gives (8, 8, 4).
		/// </summary>
		public GeneratorOne(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\GeneratorOne"), POS, new Vector3(8.0f, 8.0f, 8.0f) * SCALE, ROT, SCALE)
		{
            string tempPath = "";
            string texPath = "Generator-VentFan";
            string subPath = "";
            if (Globals.graphicQuality == 1f)//full
            { tempPath = "512\\"; }
            else if (Globals.graphicQuality == 0f)//low
            { tempPath = "256\\"; }

            // The cast throws InvalidCastException if the first mesh's first effect is not a
            // BasicEffect.
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_specular");
		}



	}
}
