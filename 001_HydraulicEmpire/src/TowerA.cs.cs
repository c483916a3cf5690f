using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	class TowerA : Doodad
	{

		/// <summary>
		/// Builds a stone tower doodad from the TowerA model, with a size vector of 150 on every
		/// axis multiplied by SCALE. It sets the model's first effect to the StoneBricks diffuse
		/// texture under LevelAssets and loads the matching normal and specular textures from a
		/// folder chosen by graphics quality. Quality 1 uses 512 and quality 0 uses 256; other
		/// values use LevelAssets itself.
		/// </summary>
		public TowerA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
			: base(Globals.content.Load<Model>("assets\\Buildings\\TowerA"), POS, new Vector3(150, 150, 150) * SCALE, ROT, SCALE)
		{

			string directory = "";
			string prefix = "StoneBricks";
			string directory2 = "";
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
			normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + directory2 + directory + prefix + "_normal");
			specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + directory2 + directory + prefix + "_specular");
		}
	}
}
