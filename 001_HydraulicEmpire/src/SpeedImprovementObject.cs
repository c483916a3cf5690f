/*
 * Places a speed tower at the origin with unit scale, wraps a SpeedImprovement for its grid
 * location, textures the skinned TowerSpeed model with the Trim01 maps chosen by graphics quality,
 * and starts its Upright clip.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class SpeedImprovementObject : ImprovementObject
    {
        public SpeedImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\City\\TowerSpeed"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 1, 1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The wrapped improvement is always created with level "1" and type "1"; LEVEL goes
            // only to the base.
            improvement = new SpeedImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "1");

            string _quality = "";
            string _ground = "Trim01";
            string _folder = "Trim01\\";

            // Quality 1 uses the 512 subfolder and 0 the 256 subfolder; other values load from
            // Trim01 directly.
            if (Globals.graphicQuality == 1)
            {
                _quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                _quality = "256\\";
            }
            // The model's first effect must be a SkinnedEffect, or this cast throws.
            SkinnedEffect _effect = ((SkinnedEffect)myModel.Meshes[0].Effects[0]);
            _effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_diffuse");
            AddAddonTex(_effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_specular");

            // Started after the textures are set.
            RunClip("Upright", 9999999);
        }

    }
}
