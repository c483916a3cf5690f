/*
 * Stands in a level as a factory-crate model that offers the acid trap. It creates an
 * AcidTrapImprovement for its grid location and sets tower id "6". It also builds a portrait
 * doodad that shows the acid trap image with a plain colour shader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class AcidTrapObject : ImprovementObject
    {
        public AcidTrapObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryCrate"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1f), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // gridLoc is read after the base constructor has received GRIDLOC. "1" and "2" are
            // passed through as they stand.
            improvement = new AcidTrapImprovement(gridLoc, ID, PARENT, "1", "2");
            towerId = "6";            
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_specular");

            RunClip("Upright", 9999999);

            towerPortrait = new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\TowerPortraits"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1f));
            // The portrait texture is added under the key "new" and then chosen with SetTex, so
            // the doodad shows it instead of its own texture.
            towerPortrait.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\AcidTrapPortrait"), "new");
            towerPortrait.SetTex("new");
            towerPortrait.shaderPackage = new PlainColorPackage();
        }
    }//End of class
}//End of namespace
