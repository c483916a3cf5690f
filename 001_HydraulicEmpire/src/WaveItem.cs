/*
 * One scheduled spawn in a wave. Each Update advances itemTimer, and once it passes, the class
 * named by className is created by reflection. Ground units get a copy of the first start's path;
 * flying units are placed on the air path. The unit then goes to ReturnMob and the item is marked
 * done.
 */
using System;
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class WaveItem
    {
        public WaveItem(int ID, Vector3 POS, int WAVE, int MSEC, string BUFF, string CLASS, int DIFFICULTY, PassObject RETURNMOB,
            PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE)
        {
            done = false;
            id = ID;
            wave = WAVE;
            pos = POS;
            // Delay after which Update creates the unit.
            itemTimer = new McTimer(MSEC);
            buff = BUFF;
            className = CLASS;
            difficulty = DIFFICULTY;
            ReturnMob = RETURNMOB;
            ReturnScrap = RETURNSCRAP;
            ReturnEffect = RETURNEFFECT;
            ReturnProjectile = RETURNPROJECTILE;
        }
        public bool done;
        public int id;
        public int wave;
        public int difficulty;
        public Vector3 pos;
        public string buff; // This is For Unit Set Special Abilities. When Create For AI, Add To Unit.
        public string className; // Class of Mob To Create.
        public McTimer itemTimer;
        PassObject ReturnMob;
        PassObject ReturnScrap;
        PassObject ReturnEffect;
        PassObject ReturnProjectile;

        public void Update(HexGrid grid)
        {
            itemTimer.UpdateTimer(Globals.gameTime);
            if (itemTimer.Test())
            {
                // An empty className spawns nothing but still marks the item done.
                if (className != "")
                {
                    // The name resolves as "Hydraulic_Empire." + className and throws if not
                    // found. The class needs a (Vector3, int, int, PassObject ×4) constructor; it
                    // receives wave and difficulty, with the callbacks in scrap, effect,
                    // projectile, mob order rather than the order this constructor takes them.
                    Type mobClass = Type.GetType("Hydraulic_Empire." + className, true);
                    Unit newUnit =
                        (Unit) Activator.CreateInstance(mobClass,
                            new Vector3(pos.X, pos.Y, pos.Z), wave, difficulty, ReturnScrap, ReturnEffect, ReturnProjectile, ReturnMob);
                    if (!newUnit.Flying)
                    { // Build The Path.
                        // Ground units copy the path from the first start only; CompletedNodes is
                        // held at −1 during CopyPath and set to 0 afterwards.
                        newUnit.CompletedNodes = -1;
                        newUnit.CopyPath(grid.starts[0].currentPath,grid);
                        newUnit.CompletedNodes = 0;
                    }
                    else
                    {
                        // Flying units start at the first air-path point and move toward it, then
                        // take the whole air path.
                        newUnit.Pos = new Vector3(grid.airPath[0].X,grid.airPath[0].Y, grid.airPath[0].Z);
                        newUnit.MoveTo = new Vector3(grid.airPath[0].X, grid.airPath[0].Y, grid.airPath[0].Z);
                        newUnit.CopyPath(grid.airPath,grid);
                    }
                    ReturnMob(newUnit);
                }
                // done is set as soon as the timer passes. Update doesn't check done itself, so
                // stopping further calls is left to the caller.
                done = true;
            }
        }
    }
}
