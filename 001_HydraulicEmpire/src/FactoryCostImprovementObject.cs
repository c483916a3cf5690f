/*
 * Builds a factory machine that carries a factory cost improvement. It loads the machine model
 * with its normal and specular maps, and wraps a FactoryCostImprovement made from the same ID,
 * parent, level and grid location. It then adds two companion grid objects at the machine's
 * position: a conveyor belt, and a type plane whose texture is switched to the cost variant.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class FactoryCostImprovementObject : ImprovementObject
    {
         public FactoryCostImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachine"), new Vector3(0), new Vector3(0), new Vector3(0), new Vector3(1), null, null,ID, PARENT, LEVEL,GRIDLOC)
        {         
            // The level is turned into a string using Globals.culture, and the fixed strings are
            // passed on unchanged.
            improvement = new FactoryCostImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "3");
            towerId = "2";

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_specular");

            // The machine and both companion objects run the same clip with the same value, so
            // they play alike.
            RunClip("Upright", 9999999);

            // The belt copies pos as it stands after the base constructor has run.
            converbelt = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\ConveyorBelt"), new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0), new Vector3(1));
            converbelt.RunClip("Upright", 9999999);
            converbelt.hasUpdated = true;

            typePlane = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachineType"), new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0), new Vector3(1));
            typePlane.RunClip("Upright", 9999999);
            typePlane.hasUpdated = true;

            // The cost texture is registered under the key "new" first, because SetTex selects a
            // texture by that key.
            typePlane.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachineCost"), "new");
            typePlane.SetTex("new");

        }
    }
}
