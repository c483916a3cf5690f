/*
 * Turns an improvement level, given as a string, into a damage modifier step, and applies it to or
 * removes it from a Builder's damageModifier.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class KeeperDamageImprovement : Improvement
    {
        public KeeperDamageImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "KeeperDamageImprovement", ID, PARENT, LEVEL, TYPE)
        {
            this.CalculateChange();
        }
        public override void CalculateChange()
        {
            // Level "3" gives 0.01 + 2 × 0.0075 = 0.025; a level string that is not a number under
            // Globals.culture throws.
            change = 0.01f + ((float)Convert.ToDecimal(this.level, Globals.culture) - 1f) * 0.0075f;
        }
        public override void Apply(Builder UNIT)
        {
            UNIT.damageModifier = Apply(UNIT.damageModifier);
        }
        public override void Remove(Builder UNIT)
        {
            UNIT.damageModifier = Remove(UNIT.damageModifier);
        }
    }
}
