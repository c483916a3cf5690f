/*
 * A slowing, damaging debuff on a mob. Apply multiplies the target's SpeedMod by change and tints
 * its FilterColor toward green, and Remove divides both back. Update deals damage on a fixed tick
 * and spawns acid bubbles at the head. Once the tick count is used up, it sets done.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    class AcidRainDebuff : Buff
    {
        int ticks;
        int ticksUsed;
        int tickSpeed;

        int bubbleTimerBase;

        float level;
        float damage;

        Vector3 colorChange;
        Vector3 colorLost;

        McTimer tickTimer;
        McTimer bubbleTimer;


        public AcidRainDebuff(Unit TARGET, float LEVEL, float DAMAGE) :
            base(TARGET, 5000)
        {
            // Speed multiplier: 0.93 at level 1, rising by 0.01 per level, so higher levels slow
            // the mob less.
            change = 0.92f + 0.01f * LEVEL;

            level = LEVEL;
            damage = DAMAGE;

            // Level 1 gives 7 damage ticks. A fractional level is truncated here but not in
            // change.
            ticks = 6 + (int)level;
            ticksUsed = 0;

            tickSpeed = 1050;
            // Red and blue are scaled by 0.71 while green is kept, which shifts the tint toward
            // green.
            colorChange = new Vector3(0.71f, 1f, 0.71f);
            tickTimer = new McTimer(tickSpeed);

            bubbleTimerBase = 750;
            bubbleTimer = new McTimer(bubbleTimerBase);
        }

        
      

        public override void Update()
        {      
            tickTimer.UpdateTimer(Globals.gameTime);
            if (tickTimer.Test())
            {
                // Each tick deals the full damage passed in, and done is set once ticksUsed
                // reaches ticks.
                target.TakeDamage(damage, 1, 1);
                ++ticksUsed;
                tickTimer.Reset();
                if (ticksUsed >= ticks)
                {
                    done = true;
                }
            }


            bubbleTimer.UpdateTimer(Globals.gameTime);
            if (bubbleTimer.Test())
            {
                // Bubbles start at the target's Head bone, offset by 1/80 to 39/80 on X and Y and
                // lowered by 0.1.
                Vector3 posModifier = target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Head")) * target.Scale +
                    new Vector3(Globals.rand.Next(1, 40) / 80f, Globals.rand.Next(1, 40) / 80f, -0.1f);

                target.ReturnEffect(new AcidBubble(posModifier,
                    new Vector3((Globals.rand.Next(1, 100) - 50) / 4000f,
                    (Globals.rand.Next(1, 100) - 50) / 4000f,
                    (Globals.rand.Next(1, 10) - 5) / 1000f + 0.1f)));

                // The next bubble waits a random 525 to 974, which is 70% to 130% of the 750 base,
                // so bubbles do not come in a fixed rhythm.
                bubbleTimer.Reset(Globals.rand.Next((int)(bubbleTimerBase * 0.7f), (int)(bubbleTimerBase * 1.3f)));
            }

            base.Update();
        }

        public override void Apply()
        {
            // Apply and Remove cast the target to Mob, so this debuff's target must be a Mob.
            Mob target = (Mob)this.target;

            target.SpeedMod = target.SpeedMod * change;


            // Each colour channel is multiplied and truncated to int, and alpha is kept.
            Color before = target.FilterColor;
            target.FilterColor = new Color(
                (int)(target.FilterColor.R * colorChange.X),
                (int)(target.FilterColor.G * colorChange.Y),
                (int)(target.FilterColor.B * colorChange.Z),
                (int)target.FilterColor.A);
            colorLost = new Vector3(before.R - target.FilterColor.R, before.G - target.FilterColor.G, before.B - target.FilterColor.B);
             

            base.Apply();
        }

        public override void Remove()
        {
            Mob target = (Mob)this.target;

            // Dividing by the same change and adding back colorLost reverses Apply, so neither value may
            // change while the debuff is active.
            target.SpeedMod = target.SpeedMod / change;

            target.FilterColor = new Color(
                (int)(target.FilterColor.R + colorLost.X),
                (int)(target.FilterColor.G + colorLost.Y),
                (int)(target.FilterColor.B + colorLost.Z),
                (int)target.FilterColor.A);


            base.Remove();
        }
    }
}
