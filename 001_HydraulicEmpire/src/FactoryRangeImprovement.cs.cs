/*
 * A factory improvement changes a tower's RangeModifier by an amount that grows with the
 * improvement's level. It uses the base Improvement's Apply and Remove overloads on that modifier
 * value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class FactoryRangeImprovement : Improvement
    {
		public FactoryRangeImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "FactoryRangeImprovement", ID, PARENT, LEVEL, TYPE)
        {
            CalculateChange();
        }

        public override void CalculateChange()
        {
            // level is a string parsed with the game culture. Level 1 gives 0.02, and level 3
            // gives 0.02 + 2 × 0.01 = 0.04.
            change = .02f + ((float)Convert.ToDecimal(level, Globals.culture) - 1) * .01f;
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.RangeModifier = Apply(TOWER.RangeModifier);
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.RangeModifier = Remove(TOWER.RangeModifier);
        }
    }
}
