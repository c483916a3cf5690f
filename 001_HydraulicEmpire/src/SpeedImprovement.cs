/*
 * A tower improvement whose change depends on its level. The change is applied to and removed from
 * a tower's SpeedModifier through Improvement's Apply and Remove helpers.
 */
using System;
using Microsoft.Xna.Framework;
using Object2d;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    public class SpeedImprovement:Improvement
    {
        public SpeedImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "SpeedImprovement", ID, PARENT, LEVEL,TYPE)
        {
            CalculateChange();
        }

        public override void CalculateChange()
        {
            // The value is negative and grows with level: level 1 gives -0.005, and level 3 gives
            // -(0.005 + 2 × 0.0034) = -0.0118.
            change = -(.005f + ((float)Convert.ToDecimal(level, Globals.culture) - 1) * .0034f);
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.SpeedModifier = Apply(TOWER.SpeedModifier);
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.SpeedModifier = Remove(TOWER.SpeedModifier);
        }
    }
}
