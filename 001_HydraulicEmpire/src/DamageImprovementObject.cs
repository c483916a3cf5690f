/*
 * Builds a city improvement that shows the TowerDamage model raised 8 units on Z. It pairs the
 * model with a DamageImprovement that carries the same id, parent, level and grid location. Its
 * textures come from the Trim01 set, at the resolution chosen by the graphics quality setting.
 */
using Object3d;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hydraulic_Empire
{
    public class DamageImprovementObject : ImprovementObject
    {
        #region constructor
        public DamageImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC) : base(Globals.content.Load<Model>(@"assets\LevelAssets\City\TowerDamage"), new Vector3(0f, 0f, 8f), Vector3.Zero, Vector3.Zero, new Vector3(1f), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            improvement = new DamageImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "1");
            string type = "";
            string name = "Trim01";
            string dir = "Trim01\\";
            // Ghetto picks the 512 folder, Redneck the 256 folder, and any other quality the root;
            // for example, Redneck gives sourceimages\Trims\Trim01\256\Trim01_diffuse.
            if (Globals.graphicQuality == (int)GraphicProfile.Ghetto)
            {
                type = "512\\";
            }
            else if (Globals.graphicQuality == (int)GraphicProfile.Redneck)
            {
                type = "256\\";
            }
            //load model textures and shader stuff
            SkinnedEffect bEffect = (SkinnedEffect)(myModel.Meshes[0].Effects[0]);
            // Sets the diffuse on the model's first effect, which the cast above requires to be a
            // SkinnedEffect, and also registers it as the "base" addon texture.
            bEffect.Texture = Globals.content.Load<Texture2D>(@"sourceimages\Trims\" + dir + type + name + "_diffuse");
            AddAddonTex(bEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>(@"sourceimages\Trims\" + dir + type + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>(@"sourceimages\Trims\" + dir + type + name + "_specular");

            RunClip("Upright", 9999999);
        }
#endregion
    }
}
