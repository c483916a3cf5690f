/*
 * Places the BuildingColumnA building piece as scenery and textures it with the Trim03 set at the
 * quality-chosen resolution.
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
	internal class BuildingColumnA : Doodad
	{
        /// <summary>
        /// The third base argument is 50 per axis times SCALE, the largest of these doodads.
        /// </summary>
        public BuildingColumnA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Buildings\\BuildingColumnA"), POS, new Vector3(50.0f, 50.0f, 50.0f) * SCALE, ROT, SCALE)
		{
            string tempPath = "";
            string texPath = "Trim";
            string subPath = "Trim03\\";
            // Only the exact values 1 and 0 add a size folder.
            if (Globals.graphicQuality == 1f)//full
            { tempPath = "512\\"; }
            else if (Globals.graphicQuality == 0f)//low
            { tempPath = "256\\"; }

            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            // These file names append Diffuse, Normal and Spec directly to Trim with no
            // underscore, e.g. sourceimages\Trims\Trim03\512\TrimDiffuse at quality 1.
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subPath + tempPath + texPath + "Diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subPath + tempPath + texPath + "Normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subPath + tempPath + texPath + "Spec");
		}



	}
}
