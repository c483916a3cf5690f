/*
 * Builds the factory machine upgrade object: the machine model with its normal and specular maps
 * and a speed improvement, plus a conveyor belt and a type plane created at the machine's
 * position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class FactorySpeedImprovementObject : ImprovementObject
    {
        public FactorySpeedImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachine"),
            new Vector3(0, 0, 0f), new Vector3(0f, 0f, 0f), new Vector3(0, 0, 0),
            new Vector3(1f), null,null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The level and type passed here are the fixed strings "1" and "3", not the LEVEL
            // argument.
            improvement = new FactorySpeedImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture),"3");
            towerId = "2";
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_specular");
            RunClip("Upright", 9999999);


            // The belt and the plane take pos as the base constructor left it, so at construction
            // they share the machine's position.
            converbelt = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\ConveyorBelt"), new Vector3(pos.X, pos.Y, pos.Z),
                new Vector3(1f), new Vector3(0f, 0f, 0), new Vector3(1));

            converbelt.RunClip("Upright", 9999999);

            converbelt.hasUpdated = true;

            typePlane = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachineType"), new Vector3(pos.X, pos.Y, pos.Z),
                new Vector3(1f), new Vector3(0f, 0f, 0), new Vector3(1));


            typePlane.RunClip("Upright", 9999999);
            typePlane.hasUpdated = true;
            // The addon texture is registered under the key "new" and then selected by that same
            // key, so the two strings must match.
            typePlane.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachineSpeed"), "new");
            typePlane.SetTex("new");
        }
    }
}
