/*
 * Builds the placed sludge slinger tower from several parts: a factory crate model posed with the
 * Upright clip, its SludgeSlingerImprovement record, tower id "8", and a separate portrait doodad
 * drawn with the sludge slinger image through a PlainColorPackage.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class SludgeSlingerObject : ImprovementObject
    {
        public SludgeSlingerObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryCrate"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0,0,0), new Vector3(1), null, null,
            ID, PARENT, LEVEL, GRIDLOC)
        {
            // Reads the gridLoc field rather than the GRIDLOC parameter, and passes level "1" and
            // type "2" whatever LEVEL is.
            improvement = new SludgeSlingerImprovement(gridLoc, ID, PARENT, "1", "2");
            towerId = "8";

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryCrate_specular");
            RunClip("Upright", 9999999);
            towerPortrait = new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\TowerPortraits"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1));
            towerPortrait.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\SludgeSlingerPortrait"), "new");
            // Selects the texture just registered under "new".
            towerPortrait.SetTex("new");
            towerPortrait.shaderPackage = new PlainColorPackage();
        }
    }
}
