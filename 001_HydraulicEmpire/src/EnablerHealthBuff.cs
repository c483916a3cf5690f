/*
 * Raises a mob's health and maximum health by the same factor and tints it orange for a
 * level-based time. Remove divides by the same factor Apply multiplied by and adds back the colour
 * Apply took, and Update marks the buff done when its timer runs out.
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
    class EnablerHealthBuff : Buff
    {
        float level;
        Vector3 colorChange;
        Vector3 colorLost;
        McTimer tickTimer, bubbleTimer;

        /// <summary>
        /// Duration is 8000 plus 750 per level, e.g. 9500 at level 2.
        /// </summary>
        public EnablerHealthBuff(Unit TARGET, float LEVEL, float DAMAGE)
            : base(TARGET, (int)(8000 + (750 * LEVEL)))
        {
            change = 1.35f;
            level = LEVEL;
            colorChange = new Vector3(1, 0.68f, 0.34f);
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
            
            // Both modifiers are scaled together, e.g. 1.0 becomes 1.35 for each.
            target.HealthMod = target.HealthMod * change;
            target.MaxHealthMod = target.MaxHealthMod * change;
            // A white mob becomes (255, 173, 86) as green and blue are scaled down.
            Color before = target.FilterColor;
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y), (int)(target.FilterColor.B * colorChange.Z), (int)target.FilterColor.A);
            colorLost = new Vector3(before.R - target.FilterColor.R, before.G - target.FilterColor.G, before.B - target.FilterColor.B);
            base.Apply();
        }

        public override void Remove()
        {
            Mob mob = (Mob)target;
            
            target.HealthMod = target.HealthMod / change;
            target.MaxHealthMod = target.MaxHealthMod / change;
            target.FilterColor = new Color((int)(target.FilterColor.R + colorLost.X), (int)(target.FilterColor.G + colorLost.Y), (int)(target.FilterColor.B + colorLost.Z), (int)target.FilterColor.A);
            base.Remove();
        }
    }
}
