/*
 * Places the RockB boulder as scenery, loading its model and then the shared Rocks diffuse, normal
 * and specular textures from the LevelAssets folder at the resolution set by
 * Globals.graphicQuality.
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
	internal class RockB : Doodad
	{
        /// <summary>
        /// The third base argument is 3 per axis times SCALE, a fifth of the stone wall's 15.
        /// </summary>
        public RockB(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Natural\\RockB"), POS, new Vector3(3.0f, 3.0f, 3.0f) * SCALE, ROT, SCALE)
		{
            string tempPath = "";
            string texPath = "Rocks";
            string subPath = "";
            // 1 selects the 512 folder, 0 the 256 folder, and any other value no size folder, e.g.
            // sourceimages\LevelAssets\Rocks_diffuse.
            if (Globals.graphicQuality == 1f)//full
            { tempPath = "512\\"; }
            else if (Globals.graphicQuality == 0f)//low
            { tempPath = "256\\"; }

            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_specular");
		}
	}
}
