/*
 * An improvement that raises a tower's range modifier by an amount derived from its level string.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class RangeImprovement : Improvement
    {
        public RangeImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "RangeImprovement", ID, PARENT, LEVEL, TYPE)
        {
            CalculateChange();
        }


        public override void CalculateChange()
        {
            // The level string is parsed with Globals.culture, and change = 0.01 + (level - 1) *
            // 0.005, so level 1 gives 0.01 and level 3 gives 0.02.
            change = .01f+((float)((float) Convert.ToDecimal(level, Globals.culture) - 1) * .005f);
        }

        public override void Apply(Tower TOWER)
        {
            // The base Apply(float) and Remove(float) overloads do the arithmetic with change;
            // these overrides only choose the range field.
            TOWER.RangeModifier = Apply(TOWER.RangeModifier);
        }
        public override void Remove(Tower TOWER)
        {
            TOWER.RangeModifier = Remove(TOWER.RangeModifier);
        }
    }
}
