/*
 * Slows a mob and darkens its tint for a time that grows with the debuff level. The constructor
 * fixes the duration and the speed factor, Apply multiplies the target's speed and colour down,
 * Remove divides the speed factor back out and adds back the colour Apply took away, and Update
 * advances the duration until it sets done.
 */
using System.Collections.Generic;
using Object2d;
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    class GreaseDebuff : Buff
    {
        private float level;
        private Vector3 colorChange;
        private Vector3 colorLost;
        private McTimer tickTimer;
        private McTimer bubbleTimer;

        /// <summary>
        /// Duration is 6000 + 750 × LEVEL truncated to int, so level 2 gives 7500.
        /// </summary>
        public GreaseDebuff(Unit TARGET, float LEVEL, float DAMAGE)
            : base(TARGET, (int)(6000 + (750 * LEVEL)))
        {
            // Level 2 gives 0.7 - 0.05 = 0.65, so the target keeps 65% of its current speed.
            change = 0.7f - (0.025f * LEVEL);

            level = LEVEL;
            // Each RGB channel is scaled by 0.51, so a red value of 200 becomes 102; alpha is
            // kept.
            colorChange = new Vector3(0.51f, 0.51f, 0.51f);
        }

        public override void Update()
        {
            duration.UpdateTimer(Globals.gameTime);
            if (duration.Test()) { done = true; }

            base.Update();
        }
        public override void Apply()
        {
            Mob _mob = (Mob)target;

            target.SpeedMod = target.SpeedMod * change;
            Color before = target.FilterColor;
            Color after = new Color((int)(before.R * colorChange.X), (int)(before.G * colorChange.Y), (int)(before.B * colorChange.Z), (int)before.A);
            colorLost = new Vector3(before.R - after.R, before.G - after.G, before.B - after.B);
            target.FilterColor = after;

            base.Apply();
        }
        public override void Remove()
        {
            Mob _mob = (Mob)target;

            target.SpeedMod = target.SpeedMod / change;
            target.FilterColor = new Color(target.FilterColor.R + (int)colorLost.X, target.FilterColor.G + (int)colorLost.Y, target.FilterColor.B + (int)colorLost.Z, (int)target.FilterColor.A);
            base.Remove();
        }
    }
}
