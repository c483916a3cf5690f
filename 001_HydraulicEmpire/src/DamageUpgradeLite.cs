/*
 * Tower upgrade that costs 100 and adds 0.22 to a tower's DamageModifier when applied, taking the
 * same amount off when removed.
 */
using Object2d;

namespace Hydraulic_Empire
{
    class DamageUpgradeLite : TowerUpgrade
    {
        public DamageUpgradeLite()
        {
            cost = 100;
            change = 0.22f;
            buttonName = "2d\\Buttons\\UI\\Towers\\Upgrades\\damage";
            toolTip = "Damage Upgrade";
        }

        public override void Apply(Tower TOWER)
        {
            // For example, a modifier of 1.0 becomes 1.22 here, and Remove takes it back by the
            // same step.
            TOWER.DamageModifier += change;
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.DamageModifier -= change;
        }
    }
}
