/*
 * Base upgrade holding cost, change, button image path and tooltip; Apply and Remove do nothing
 * unless a subclass overrides them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    public class TowerUpgrade
    {
        public float cost;
        public float change;

        public string buttonName;

        public string toolTip;

        public TowerUpgrade()
        {
            // Default change, replaced by subclasses such as SpeedUpgrade.
            change = 0.1f;
        }

        public void Update()
        {
        }

        public virtual void Apply(Tower TOWER)
        {
        }
        public virtual void Remove(Tower TOWER)
        {

        }
        public void Draw()
        {
        }
    }
}
