/*
 * A factory crate holding a flak cannon improvement. It loads the crate model and its maps,
 * creates the improvement for its grid cell, sets the tower id it stands for, starts the Upright
 * clip and builds a portrait model carrying the flak cannon picture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    class FlakCannonObject : ImprovementObject
    {
        public FlakCannonObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC) :
            base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryCrate"), new Vector3(0,0,0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1f), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {

            // The improvement gets the crate's grid location, id and parent.
            improvement = new FlakCannonImprovement(gridLoc, ID, PARENT, "1", "2");
            towerId = "4";


            normalTexture = Globals.content.Load<Texture2D>(@"sourceimages\LevelAssets\Factory\FactoryCrate_normal");
            specularTexture = Globals.content.Load<Texture2D>(@"sourceimages\LevelAssets\Factory\FactoryCrate_specular");



            RunClip("Upright", 9999999);

            
                towerPortrait = new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\TowerPortraits"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1));
                // The portrait texture is registered under the key "new" and then selected by that
                // key, so both strings must match.
                towerPortrait.AddAddonTex(Globals.content.Load<Texture2D>(@"sourceimages\LevelAssets\Factory\FlakCannonPortrait"), "new");
                towerPortrait.SetTex("new");
                towerPortrait.shaderPackage = new PlainColorPackage();
            

        }
    }
}
