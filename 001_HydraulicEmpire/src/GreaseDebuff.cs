/*
 * Slows a mob and darkens its tint for a time that grows with the debuff level. The constructor
 * fixes the duration and the speed factor, Apply multiplies the target's speed and colour down,
 * Remove divides the same factors back out, and Update advances the duration until it sets done.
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
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y), (int)(target.FilterColor.B * colorChange.Z), (int)target.FilterColor.A);

            base.Apply();
        }
        public override void Remove()
        {
            Mob _mob = (Mob)target;

            target.SpeedMod = target.SpeedMod / change;
            target.FilterColor = new Color((int)(target.FilterColor.R / colorChange.X), (int)(target.FilterColor.G / colorChange.Y), (int)(target.FilterColor.B / colorChange.Z), (int)target.FilterColor.A);
            base.Remove();
        }
    }
}
