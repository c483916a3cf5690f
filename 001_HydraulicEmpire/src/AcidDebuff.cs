/*
 * Slows and tints an enemy, deals damage at fixed intervals and spawns rising acid bubbles at its
 * head. Apply changes speed and colour, and Remove divides them back, so the two calls must pair
 * up. Update keeps its own tick and bubble timers, and sets done once all ticks are used.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class AcidDebuff : Buff
    {
        private float level;
        private float damage;

        private int ticks;
        private int ticksUsed;
        private int tickSpeed;

        private int bubbleTimerBase;

        private Vector3 colorChange;
        private Vector3 colorLost;

        private McTimer tickTimer;
        private McTimer bubbleTimer;

        public AcidDebuff(Unit TARGET, float LEVEL, float DAMAGE) : base(TARGET, 5000)
        {
            // Speed is multiplied by this factor, so higher levels slow more. For example, level 2
            // gives 0.88.
            change = .9f - (.01f * LEVEL);
            level = LEVEL;
            damage = DAMAGE;

            // The integer cast drops half levels. For example, level 5 gives 3 + 2 = 5 ticks.
            ticks = 3 + (int)((level / 2));
            ticksUsed = 0;
            tickSpeed = 2000;

            colorChange = new Vector3(.51f, 1, .51f);

            tickTimer = new McTimer(tickSpeed);

            bubbleTimerBase = 750;
            bubbleTimer = new McTimer(bubbleTimerBase);
        }//end of constructor      

        public override void Update()
        {
            tickTimer.UpdateTimer(Globals.gameTime);

            if (tickTimer.Test() == true)
            {
                // Each tick deals the stored damage with armour piercing 1, then restarts the
                // timer. When the last tick is used, done is set.
                target.TakeDamage(damage, 1, 0);
                ticksUsed++;
                tickTimer.Reset();

                if (ticksUsed >= ticks)
                {
                    done = true;
                }
            }//end of firing

            bubbleTimer.UpdateTimer(Globals.gameTime);
            if (bubbleTimer.Test() == true)
            {
                // Bubbles start at the target's scaled "Head" bone, offset by 1/80 to 39/80 on X
                // and Y and 0.1 down on Z.
                Vector3 pos = target.Pos + (Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Head")) * target.Scale) + new Vector3((Globals.rand.Next(1, 40) / 80f), (Globals.rand.Next(1, 40) / 80f), -0.1f);
                // The X and Y drift is at most about ±0.012, and the Z rise is between 0.096 and
                // 0.104.
                target.ReturnEffect(new AcidBubble(pos, 
                                         new Vector3((Globals.rand.Next(1, 100) - 50)/ 4000f, 
                                                     (Globals.rand.Next(1, 100) - 50) / 4000f,
                                                     (Globals.rand.Next(1, 10) - 5) / 1000f + 0.1f)));
                // Each gap is randomised to roughly 525–975, so bubbles don't appear in step.
                bubbleTimer.Reset(Globals.rand.Next((int)(bubbleTimerBase * .7f), (int)(bubbleTimerBase * 1.3f)));
            }//end of render

            base.Update();
        }//end of update

        public override void Apply()
        {
            Mob t = (Mob)target;

            target.SpeedMod *= change;

            // Red and blue are scaled by 0.51 while green and alpha stay as they are, which gives
            // a green tint. For example, white becomes (130, 255, 130).
            Color before = target.FilterColor;
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X),
                                           (int)(target.FilterColor.G * colorChange.Y),
                                           (int)(target.FilterColor.B * colorChange.Z),
                                           (int)(target.FilterColor.A));
            colorLost = new Vector3(before.R - target.FilterColor.R, before.G - target.FilterColor.G, before.B - target.FilterColor.B);
            
            
            base.Apply();
        }//end of apply 
        
        public override void Remove()
        {            
                Mob t = (Mob)target;

                // Dividing by the same change and adding back the colour Apply took reverses Apply.
                target.SpeedMod /= change;

                target.FilterColor = new Color((int)(target.FilterColor.R + colorLost.X),
                                               (int)(target.FilterColor.G + colorLost.Y),
                                               (int)(target.FilterColor.B + colorLost.Z),
                                               (int)(target.FilterColor.A));
            base.Remove();
        }//end of remove

    }//end of class
}//end of namespace
