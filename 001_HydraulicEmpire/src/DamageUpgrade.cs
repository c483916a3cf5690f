/*
 * A tower upgrade costing 100 that adds 0.32 to a tower's DamageModifier on Apply and subtracts
 * the same amount on Remove, so a matched pair leaves the modifier unchanged.
 */
using Object2d;
using Microsoft.Xna.Framework.Audio;

namespace Hydraulic_Empire
{
    class DamageUpgrade : TowerUpgrade
    {
        public DamageUpgrade()
        {
            cost = 100;
            change = .32f;
            buttonName = "2d\\Buttons\\UI\\Towers\\Upgrades\\damage";
            toolTip = "Damage Upgrade";
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.DamageModifier += change;
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.DamageModifier -= change;
        }
    }
}
