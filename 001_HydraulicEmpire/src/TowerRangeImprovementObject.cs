/*
 * A city trim object that carries a tower range improvement. It is placed 8 units up and textured
 * from the Trim01 set at the chosen quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;


namespace Hydraulic_Empire
{
    public class TowerRangeImprovementObject : ImprovementObject
    {
        public TowerRangeImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\City\\TowerRange"), new Vector3(0, 0, 8), new Vector3(0, 0, 0), 
            new Vector3(0, 0, 0), new Vector3(1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The improvement is created at this object's grid location, with the given ID and
            // parent.
            improvement = new TowerRangeImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "1");
            string quality = "";
            string idd = "Trim01";
            string folder = "Trim01\\";
            // Quality 1 loads from the 512 folder and quality 0 from the 256 folder. Other values
            // load from the folder itself.
            if (Globals.graphicQuality == 1)
            {
                quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                quality = "256\\";
            }
            // The model's first mesh effect must be a SkinnedEffect, or this cast throws.
            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folder + quality + idd + "_diffuse");
            AddAddonTex(effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folder + quality + idd + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folder + quality + idd + "_specular");
            RunClip("Upright", 9999999);

        }
    }
}
