/*
 * Builds a factory-crate improvement object that carries a BombLauncherImprovement and a portrait
 * to show for it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class BombLauncherObject : ImprovementObject
    {
        public BombLauncherObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryCrate"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The improvement gets the grid location and the same ID and PARENT as this object;
            // its last argument and towerId are both "2".
            improvement = new BombLauncherImprovement(gridLoc, ID, PARENT, "1", "2");
            towerId = "2";

            normalTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_normal");
            specularTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_specular");

            RunClip("Upright", 9999999);

            // The portrait is a separate Doodad whose model is retextured with the bomb launcher
            // image and drawn with PlainColorPackage, while the crate itself gets normal and
            // specular maps.
            towerPortrait = new Doodad(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\TowerPortraits"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1));
            towerPortrait.AddAddonTex(Object2d.Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\BombLauncherPortrait"), "new");
            towerPortrait.SetTex("new");
            towerPortrait.shaderPackage = new PlainColorPackage();
        }
    }
}
