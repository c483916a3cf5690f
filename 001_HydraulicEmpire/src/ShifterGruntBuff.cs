/*
 * A timed mob buff, lasting 5000 as passed to Buff. Apply heals a living mob by an amount scaled
 * with its level, then multiplies speed by 0.9, armor by 2.2, and maximum health, current health
 * and scrap reward by 1.2. Remove divides the same factors back out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class ShifterGruntBuff : Buff
    {
        float level;
        float damage;
        float armorChange;
        float speedChange;
        public ShifterGruntBuff(Unit TARGET, float LEVEL) : base( TARGET, 5000)
        {
            change = 1.2f;
            armorChange = 2.2f;
            speedChange = .9f;
            level = LEVEL;
        }

        public override void Update()
        {
            base.Update();
        }
        public override void Apply()
        {
            // The cast assumes the target is a Mob; any other Unit throws an InvalidCastException.
            Mob mob = (Mob)target;
            if (!target.Dead)
            {
                // The heal grows with level: with difficultyBonus 1, mobLevelScaleing 0.1 and
                // level 3, it adds 10 * 1.1^2 = 12.1 health before the 1.2 multiplier.
                target.Health += 10 * mob.difficultyBonus * (float)Math.Pow(1 + GameGlobals.mobLevelScaleing, mob.Level - 1);
            }
            target.SpeedMod *= speedChange;
            target.ArmorValue *= armorChange;
            target.MaxHealthMod *= change;
            target.Health *= change;
            mob.baseScrap *= change;
        }
        public override void Remove()
        {
            Mob mob = (Mob)target;
            // Remove divides instead of restoring saved values, so it takes out only this buff's
            // factors. The heal from Apply is not undone, and dividing health by 1.2 keeps any
            // damage taken in the meantime.
            target.SpeedMod /= speedChange;
            target.ArmorValue /= armorChange;
            target.MaxHealthMod /= change;
            target.Health /= change;
            mob.baseScrap /= change;
        }
    }
}
