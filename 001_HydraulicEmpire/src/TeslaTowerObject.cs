/*
 * Sets up the placeable Tesla tower improvement object. It uses the factory crate model with its
 * normal and specular maps, starts the Upright clip and attaches a TeslaTowerImprovement for its
 * grid location. It also builds a separate portrait model with the Tesla portrait texture and a
 * plain color shader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class TeslaTowerObject : ImprovementObject
    {
        public TeslaTowerObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>("assets\\LevelAssets\\Factory\\FactoryCrate"),
            new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), 
            new Vector3(1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            improvement = new TeslaTowerImprovement(gridLoc, ID, PARENT, "1", "2");
            towerId = "9";
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_specular");
            RunClip("Upright", 9999999);

            towerPortrait = new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\TowerPortraits"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1));
            towerPortrait.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\TeslaTowerPortrait"), "new");
            // The portrait texture is registered under the key "new" and then selected by that
            // key.
            towerPortrait.SetTex("new");
            towerPortrait.shaderPackage = new PlainColorPackage();
        }
    }
}
