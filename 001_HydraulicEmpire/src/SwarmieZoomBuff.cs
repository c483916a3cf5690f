/*
 * A timed unit buff (5000 is passed to the base) that multiplies the target's SpeedMod by 1.14
 * while active and divides it back out on removal.
 */
using System.Collections.Generic;
using Object3d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;


namespace Hydraulic_Empire
{
    class SwarmieZoomBuff:  Buff
    {
        private
            int ticks,
            ticksUsed,
            tickSpeed,
            bubbleTimerBase;
        
        private
            float
            level,
            damage;

        private Vector3
            colorChange;
        
        public SwarmieZoomBuff(Unit TARGET,float LEVEL)
            : base(TARGET, 5000)
        {
            change = 1.14f;
            level = LEVEL;
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Apply()
        {
            // The cast throws if the target is not a Mob, so this buff can only be applied to Mob
            // units.
            Mob m = (Mob)target;

            target.SpeedMod = target.SpeedMod *change;

            base.Apply();
        }

        public override void Remove()
        {
            Mob m = (Mob)target;

            // Dividing by the same 1.14 reverses Apply, so the net change is zero when Apply and
            // Remove pair up.
            target.SpeedMod = target.SpeedMod / change;
            base.Remove();
        }
    }
}
