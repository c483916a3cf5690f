/*
 * Scales a builder's mana tick percent by an amount that rises with the improvement level, which
 * is held as a string and parsed with the game's culture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    public class KeeperManaImprovement : Improvement
    {
        public KeeperManaImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE) : base(POS, "KeeperManaImprovement", ID, PARENT, LEVEL, TYPE)
        {
            // Called here so change is set before any Apply.
            CalculateChange();
        }

        public override void CalculateChange()
        {
            // Level "3" gives 0.01 + 2 × 0.0075 = 0.025; a non-numeric level makes
            // Convert.ToDecimal throw.
            change = 0.01f + (((float)Convert.ToDecimal(level, Globals.culture) - 1) * 0.0075f);
        }

        public override void Apply(Builder UNIT)
        {
            // Passes the current value through the base helper and stores the result back.
            UNIT.manaTickPercent = Apply(UNIT.manaTickPercent);
        }

        public override void Remove(Builder UNIT)
        {
            UNIT.manaTickPercent = Remove(UNIT.manaTickPercent);
        }
    }
}
