/*
 * Two factory machines placed on the sector grid, each wrapping a sector improvement tied to tower
 * id "2", the id BombLauncher gives itself. One holds a range improvement and one a damage
 * improvement. Each machine also builds a conveyor belt and a type plate, both played on the
 * "Upright" clip. The plate's texture marks the improvement kind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;


namespace Hydraulic_Empire
{
    class FactoryRangeImprovementObject : ImprovementObject
    {
        public FactoryRangeImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachine"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), 
            new Vector3(0, 0, 0), new Vector3(1),null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The range variant holds a FactoryRangeImprovement at this object's grid location.
            improvement = new FactoryRangeImprovement(gridLoc, ID, PARENT, "1", "3");
            towerId = "2";
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_specular");
            RunClip("Upright", 9999999);
            // Belt and plate are placed at pos as it stands once the base constructor has run.
            converbelt = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\ConveyorBelt"),
                 new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0), new Vector3(1));
            converbelt.RunClip("Upright", 9999999);
            converbelt.hasUpdated = true;
            typePlane = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachineType"),
                 new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0), new Vector3(1));
            typePlane.RunClip("Upright", 9999999);
            typePlane.hasUpdated = true;
            // The texture is registered under the key "new" and then selected, replacing the
            // plate's default look.
            typePlane.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachineRange"), "new");
            typePlane.SetTex("new");

        }
    }
    class FactoryDamageImprovementObject : ImprovementObject
    {
        public FactoryDamageImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachine"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), 
            new Vector3(0, 0, 0), new Vector3(1), null, null, ID, PARENT, LEVEL, GRIDLOC)
        {
            // The damage variant differs from the range machine only in this improvement and the
            // plate texture.
            improvement = new FactoryDamageImprovement(gridLoc, ID, PARENT, "1", "3");
            towerId = "2";

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachine_specular");
            RunClip("Upright", 9999999);
            converbelt = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\ConveyorBelt"),
                 new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0), new Vector3(1));
            converbelt.RunClip("Upright", 9999999);
            converbelt.hasUpdated = true;
            typePlane = new GridObject(Globals.content.Load<Model>("assets\\LevelAssets\\Factory\\FactoryMachineType"),
                 new Vector3(pos.X, pos.Y, pos.Z), new Vector3(1), new Vector3(0), new Vector3(1));
            typePlane.RunClip("Upright", 9999999);
            typePlane.hasUpdated = true;
            // This texture marks the plate as the damage machine.
            typePlane.AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Factory\\FactoryMachineDamage"), "new");
            typePlane.SetTex("new");
        }
    }
}
