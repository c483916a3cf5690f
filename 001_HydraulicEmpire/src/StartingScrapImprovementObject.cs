/*
 * Places the starting-scrap model at (0, 0, 8) as an improvement object with no click callback and
 * no return object. It creates its StartingScrapImprovement, textures the model with Trim01 maps
 * at a size chosen by quality, and starts its Upright animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class StartingScrapImprovementObject : ImprovementObject
    {
        public StartingScrapImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\City\\StartingScrap"),
            new Vector3(0f, 0f, 8f) ,
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(1f, 1f, 1f),
            null,
            null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The level is converted to a string with Globals.culture, the culture
            // KeeperDamageImprovement parses its level with; the type argument is "1".
            improvement = new StartingScrapImprovement(this.gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "1");

            string set = "";
            string textureName = "Trim01";
            string folderPrefix = textureName + "\\";

            if (Globals.graphicQuality == 1f)
                set = "512\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            // This model's first effect must be a SkinnedEffect, unlike the BasicEffect doodads,
            // or the cast throws.
            SkinnedEffect tempEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderPrefix + set + textureName + "_diffuse");
            this.AddAddonTex(tempEffect.Texture, "base");

            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderPrefix + set + textureName + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderPrefix + set + textureName + "_specular");

            this.RunClip("Upright", 9999999);
        }
    }
}
