/*
 * Defines a tower debuff that speeds the tower up and tints it for the timer passed to the base
 * class. Apply multiplies SpeedModifier by change and colors the tower and its parts lavender.
 * Remove divides by the same factor, so a paired Apply and Remove returns 1.0 to 1.12 and back to
 * 1.0. Remove then sets every color to plain white rather than restoring a saved one.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class ZeppelinDebuff : TowerBuff
    {
        int ticks;
        int ticksUsed;
        int tickSpeed;
        int bubbleTimerBase;

        float level;
        float damage;

        public ZeppelinDebuff(Tower TARGET) : base(TARGET, 5000)
        {
            // The factor that Apply multiplies by and Remove divides by; it must not change
            // between the two calls.
            change = 1.12f;
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Apply()
        {
            Color chooseColor = new Color(210, 160, 255, 255);

            target.SpeedModifier *= change;

            target.FilterColor = chooseColor;
            // Each part gets the tint as well, because FilterColor on the tower alone does not
            // cover its separate parts.
            for (int i = 0; i < target.parts.Count; i++)
            {
                target.parts[i].FilterColor = chooseColor;
            }

            base.Apply();
        }

        public override void Remove()
        {
            Color chooseColor = new Color(255, 255, 255, 255);

            target.SpeedModifier /= change;

            target.FilterColor = chooseColor;
            for (int i = 0; i < target.parts.Count; i++)
            {
                target.parts[i].FilterColor = chooseColor;
            }

            base.Remove();
        }
    }
}
