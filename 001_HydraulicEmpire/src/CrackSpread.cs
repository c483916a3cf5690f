/*
 * Places a CrackSpread damage decal as scenery, textures it with the Wear maps from the Damages
 * folder, and marks it as having alpha.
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
	internal class CrackSpread : Doodad
	{
        public CrackSpread(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\CrackSpread"), POS, new Vector3(8.0f, 8.0f, 3.0f) * SCALE, ROT, SCALE)
        {
            // Unlike the other doodads there is no quality branch, so tempPath stays empty and
            // every setting loads sourceimages\LevelAssets\Damages\Wear_diffuse and its normal and
            // specular siblings.
            string tempPath = "";
            string texPath = "Wear";
            string subPath = "Damages\\";

            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + subPath + tempPath + texPath + "_specular");

            // Set after the textures load; this is the only doodad here that sets hasAlpha.
            hasAlpha = true;
        }
	}
}
