/*
 * Stuns a mob for a time that grows with level: Apply sets IsStunned, Remove clears it, and Update
 * marks the debuff done once its timer has run out.
 */
using System.Collections.Generic;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class PistonStunDebuff : Buff
    {
        float level;

        public PistonStunDebuff(Unit TARGET, float LEVEL, float DAMAGE)
            : base(TARGET, 1000)
        {
            change = 0.85f;
            level = LEVEL;
            // Replaces the base 1000 timer: level 1 gives 600, and level 3 gives 600 + 470 = 1070.
            duration = new McTimer((int)(600 + 235 * (level - 1)));
        }

        public override void Update()
        {
            duration.UpdateTimer(Globals.gameTime);
            if (duration.Test())
            {
                done = true;
            }
            base.Update();
        }

        public override void Apply()
        {
            Mob mob = (Mob)target;
            target.IsStunned = true;
            base.Apply();
        }

        public override void Remove()
        {
            Mob mob = (Mob)target;
            target.IsStunned = false;
            base.Remove();
        }
    }
}
