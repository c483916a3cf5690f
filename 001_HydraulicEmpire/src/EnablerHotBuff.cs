/*
 * Heals a unit in timed ticks and tints it while active. Update heals on each timer expiry and
 * marks the buff done once the tick count is reached. Apply tints the colour and records what it
 * removed, and Remove adds that amount back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class EnablerHotBuff : Buff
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

        // Heals the target over time and tints its color while active
        public EnablerHotBuff(Unit TARGET, float LEVEL, float DAMAGE)
            : base(TARGET, 5000) // Default
        {
            change = 1.0f;
            level = LEVEL;
            damage = DAMAGE;

            // Integer tick count grows by one per three levels: level 7 gives 6 + (int)2.33 = 8
            // heals.
            ticks = 6 + (int)((float)level / 3f);
            ticksUsed = 0;
            tickSpeed = 1000;
            colorChange = new Vector3(0.71f, 1f, 0.71f);
            tickTimer = new McTimer(tickSpeed);
            
            bubbleTimerBase = 750;
            bubbleTimer = new McTimer(bubbleTimerBase);
            // This replaces the tint set above, so Apply keeps red and cuts green to 68% and blue
            // to 80%.
            colorChange = new Vector3(1, 0.68f, 0.80f);
        }

        public override void Update()
        {
            tickTimer.UpdateTimer(Globals.gameTime);
            
            if (tickTimer.Test())
            {
                // Heals 3% of modified max health, never under 15: 1000 max at mod 1 gives 30,
                // while 200 max gives 6 and so heals 15.
                target.Heal(System.Math.Max(15, target.MaxHealth*target.MaxHealthMod*0.03f));
                ticksUsed++;
                tickTimer.Reset();
                if (ticksUsed >= ticks)
                    done = true;
            }
            
            base.Update();
        }

        public override void Apply()
        {
            // The cast needs the target to be a Mob; any other Unit throws InvalidCastException
            // here.
            Mob mob = (Mob)target;
            target.SpeedMod *= change;
            Color before = target.FilterColor;
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), 
                                        (int)(target.FilterColor.G * colorChange.Y), 
                                        (int)(target.FilterColor.B * colorChange.Z), 
                                        (int)target.FilterColor.A);
            // Stores what the tint took from each channel so Remove can add it back: 200,200,200
            // becomes 200,136,160, leaving 0,64,40.
            colorLost = new Vector3(before.R - target.FilterColor.R, before.G - target.FilterColor.G, before.B - target.FilterColor.B);

            base.Apply();
        }

        public override void Remove()
        {
            Mob mob = (Mob)target;
            target.SpeedMod /= change;
            target.FilterColor = new Color((int)(target.FilterColor.R + colorLost.X), 
                                        (int)(target.FilterColor.G + colorLost.Y), 
                                        (int)(target.FilterColor.B + colorLost.Z), 
                                        (int)target.FilterColor.A);

            base.Remove();
        }
    }
}
