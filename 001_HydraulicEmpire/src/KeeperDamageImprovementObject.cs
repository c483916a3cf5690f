/*
 * Sets up the city's KeeperDamageImprovementObject. The base class gets the BuilderDamage model
 * and placement vectors. The constructor then attaches a KeeperDamageImprovement for the same grid
 * cell, loads the Trim01 diffuse, normal and specular textures at the resolution chosen by
 * Globals.graphicQuality, and starts the Upright clip.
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
	public class KeeperDamageImprovementObject: ImprovementObject
	{
        public KeeperDamageImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\City\\BuilderDamage"),
            new Vector3(0.0f, 0.0f, 8.0f), new Vector3(0.0f, 0.0f, 0.0f),  new Vector3(0.0f, 0.0f, 0.0f),
            new Vector3(1.0f), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            //set up improvement
            improvement = new KeeperDamageImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "1");

            //load textures
            string tempPath = "";
            string texPath = "Trim01";
            string subPath = "Trim01\\";
            // Quality 1 picks the 512 folder and 0 the 256 folder; any other value leaves tempPath
            // empty, so the path becomes sourceimages\Trims\Trim01\Trim01_diffuse with no size
            // folder.
            if (Globals.graphicQuality == 1f)
            { tempPath = "512\\"; }
            else if (Globals.graphicQuality == 0f)
            { tempPath = "256\\"; }

            // The cast requires the model's first effect to be a SkinnedEffect; otherwise it
            // throws InvalidCastException.
            SkinnedEffect skinnedEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            skinnedEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subPath + tempPath + texPath + "_diffuse");
            AddAddonTex(skinnedEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subPath + tempPath + texPath + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subPath + tempPath + texPath + "_specular");

            RunClip("Upright", 9999999);
        }

    }//end class
}
