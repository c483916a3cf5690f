/*
 * An improvement that raises or lowers a tower's ArmorPiercingModifier by an amount that grows
 * with its level. CalculateChange runs at construction so change is set before Apply is first
 * called.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class FactoryArmorPierceImprovement:Improvement
    {
        public FactoryArmorPierceImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "FactoryArmorPierceImprovement", ID, PARENT, LEVEL, TYPE)
        {
            CalculateChange();
        }

        public override void CalculateChange()
        {
            // Level "1" gives .03, and level "2" gives .03 + .015 = .045; the level string must
            // parse as a number under Globals.culture.
            change = .03f + (((float)Convert.ToDecimal(level, Globals.culture) - 1) * .015f);
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.ArmorPiercingModifier = Apply(TOWER.ArmorPiercingModifier);
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.ArmorPiercingModifier = Remove(TOWER.ArmorPiercingModifier);
        }
    }
}
