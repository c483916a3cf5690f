/*
 * Sets up a factory machine that carries an armour-pierce improvement for the tower with id "2",
 * along with a conveyor belt and a type plane drawn with it. The machine is built at the origin
 * with no rotation. Its ids, level and grid location go to the base, and both pass callbacks are
 * null.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Object3d;
using Object2d;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Hydraulic_Empire
{
    class FactoryArmorPierceImprovementObject : ImprovementObject
    {
        public FactoryArmorPierceImprovementObject(String ID, String PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachine"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The improvement uses the grid location already stored by the base constructor.
            improvement = new FactoryArmorPierceImprovement(gridLoc, ID, PARENT, LEVEL.ToString(Globals.culture), "3");
            towerId = "2";
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_specular");
            RunClip("Upright", 9999999);

            converbelt = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\ConveyorBelt"), new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0, 0, 0), new Vector3(1));
            converbelt.RunClip("Upright", 9999999);
            converbelt.hasUpdated = true;

            typePlane = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachineType"), new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0, 0, 0), new Vector3(1));
            typePlane.RunClip("Upright", 9999999);
            typePlane.hasUpdated = true;

            // The armour texture is added under the key "new" and then made current with SetTex.
            typePlane.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachineArmor"), "new");
            typePlane.SetTex("new");
        }
    }
}
