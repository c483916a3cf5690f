/*
 * Builds a roof doodad from the RoofA model, with a size vector of 50 on every axis multiplied by
 * SCALE. It points the model's first effect at the Trim04 diffuse texture and loads the matching
 * normal and specular textures, choosing the folder by graphics quality.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	class RoofA : Doodad
	{

		public RoofA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
			: base(Globals.content.Load<Model>("assets\\Buildings\\RoofA"), POS, new Vector3(50, 50, 50) * SCALE, ROT, SCALE)
		{

			string directory = "";
			string prefix = "Trim04";
			string directory2 = "Trim04\\";
			// Quality 1 picks the 512 folder and quality 0 the 256 folder; any other value loads
			// straight from Trim04.
			if (Globals.graphicQuality == 1)
			{
				
				directory = "512\\";
			}
			else if (Globals.graphicQuality == 0)
			{
				
				directory = "256\\";
			}


			BasicEffect be = (BasicEffect)myModel.Meshes[0].Effects[0];
            be.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + directory2 + directory + prefix + "_diffuse");
			this.AddAddonTex(be.Texture, "base");
			normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + directory2 + directory + prefix + "_normal");
			specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + directory2 + directory + prefix + "_specular");
		}
	}
}
