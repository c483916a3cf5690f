/*
 * An improvement whose change grows linearly with its level string. Apply and Remove push the
 * value through the base Apply/Remove onto a tower's DamageModifier.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    public class DamageImprovement:Improvement
    {
        public DamageImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "DamageImprovement", ID, PARENT, LEVEL, TYPE)
        {
            CalculateChange();
        }

        public override void CalculateChange()
        {
            // The level is parsed as a decimal with Globals.culture, and text that is not a number
            // throws. Level "1" gives .0033, and level "3" gives .0033 + 2*.0021 = .0075.
            change = .0033f + (((float)Convert.ToDecimal(level, Globals.culture) - 1) * .0021f);
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.DamageModifier = Apply(TOWER.DamageModifier);
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.DamageModifier = Remove(TOWER.DamageModifier);
        }
        
    }
}
