/*
 * Defines an upgrade costing 100 that lowers a tower's SpeedModifier by 0.3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class SpeedUpgrade : TowerUpgrade
    {
        public SpeedUpgrade()
            : base()
        {
            cost = 100;
            change = -0.3f;
            buttonName = "2d\\Buttons\\UI\\Towers\\Upgrades\\speed";
            toolTip = "Speed Upgrade";
        }

        public override void Apply(Tower TOWER)
        {
            // Remove subtracts the same change, so Apply followed by Remove leaves SpeedModifier
            // where it was.
            TOWER.SpeedModifier += change;
        }
        public override void Remove(Tower TOWER)
        {
            TOWER.SpeedModifier -= change;
        }
    }
}
