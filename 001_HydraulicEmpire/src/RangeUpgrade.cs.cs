/*
 * A tower upgrade costs 100. Apply adds 0.3 to a tower's RangeModifier and Remove subtracts the
 * same 0.3. One Apply followed by one Remove leaves the modifier unchanged, while two Apply calls
 * add 0.6.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class RangeUpgrade : TowerUpgrade
    {

        public RangeUpgrade()
        {
            cost = 100;
            change =.3f;
            buttonName = "2d\\Buttons\\UI\\Towers\\Upgrades\\range";
            toolTip = "Range Upgrade";
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.RangeModifier += change;
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.RangeModifier -= change;
        }
    }
}
