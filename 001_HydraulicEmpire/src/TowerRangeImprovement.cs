/*
 * Defines a city improvement that changes a tower's RangeModifier by an amount that grows linearly
 * with its level.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Microsoft.Xna.Framework;
using Object3d;

namespace Hydraulic_Empire
{
    public class TowerRangeImprovement : Improvement
    {
        public TowerRangeImprovement(Vector2 POS, String ID, String PARENT, String LEVEL, String TYPE)
            : base(POS, "TowerRangeImprovement", ID, PARENT, LEVEL, TYPE)
        {
            // Runs after the base constructor, which receives LEVEL, so change is set as soon as
            // the object exists.
            CalculateChange();
        }
        public override void CalculateChange()
        {
            // Level 1 gives 0.01 and each further level adds 0.0075, so level 3 gives 0.025; a
            // non-numeric level throws FormatException.
            change = 0.01f + (((float)Convert.ToDecimal(level, Globals.culture) - 1) * 0.0075f);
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
