/*
 * Builds the animated city object for the keeper mana improvement. The base receives the
 * BuilderManaRegen model at a fixed position and unit scale, and the constructor then attaches a
 * KeeperManaImprovement carrying the same id, parent and level. It loads Trim01 textures sized by
 * graphics quality and finally starts the Upright animation clip.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class KeeperManaImprovementObject : ImprovementObject
    {


        /// <summary>
        /// Position (0,0,8), zero rotation-like vectors and scale (1,1,1) are fixed here; only ID,
        /// PARENT, LEVEL and GRIDLOC come from the caller.
        /// </summary>
        public KeeperManaImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\City\\BuilderManaRegen"), new Vector3(0, 0, 8), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 1, 1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // Passes the gridLoc member, LEVEL formatted with Globals.culture, and a fixed "1" as
            // the last argument.
            improvement = new KeeperManaImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "1");

            String texRes = "";
            String texType = "Trim01";
            String texPath = "Trim01\\";
            // Quality 1 gives paths such as sourceimages\Trims\Trim01\512\Trim01_diffuse; any
            // value other than 0 or 1 omits the size folder.
            if (Globals.graphicQuality == 1)
            {
                texRes = "512\\";

            }
            else if (Globals.graphicQuality == 0)
            {
                texRes = "256\\";

            }
            // This model must use a SkinnedEffect, unlike the BasicEffect doodads, or the cast
            // throws; skinning matches the clip started below.
            SkinnedEffect se = (SkinnedEffect)myModel.Meshes[0].Effects[0];

            se.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texPath + texRes + texType + "_diffuse");
            this.AddAddonTex(se.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texPath + texRes + texType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texPath + texRes + texType + "_specular");
            // Runs after the textures are assigned, so the object starts in the Upright clip.
            RunClip("Upright", 9999999);
        }
    }
}
