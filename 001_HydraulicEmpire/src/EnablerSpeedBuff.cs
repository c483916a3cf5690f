/*
 * Speeds up a mob and tints it bluish for a level-based time. Apply multiplies SpeedMod by change
 * and each colour channel by colorChange, Remove divides by the same change and adds back the colour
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
    class EnablerSpeedBuff : Buff
    {
        float level;
        Vector3 colorChange;
        Vector3 colorLost;
        McTimer tickTimer, bubbleTimer;

        /// <summary>
        /// The base duration is 8000 plus 100 per level, e.g. 8200 at level 2.
        /// </summary>
        public EnablerSpeedBuff(Unit TARGET, float LEVEL, float DAMAGE)
            : base(TARGET, (int)(8000 + (100 * LEVEL)))
        {
            change = 1.35f;
            level = LEVEL;
            colorChange = new Vector3(0.41f, 0.66f, 1f );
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
            
            target.SpeedMod = target.SpeedMod * change;
            // A white mob becomes (104, 168, 255): red and green are scaled down, while blue and
            // alpha are kept.
            Color before = target.FilterColor;
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y), (int)(target.FilterColor.B * colorChange.Z), (int)target.FilterColor.A);
            colorLost = new Vector3(before.R - target.FilterColor.R, before.G - target.FilterColor.G, before.B - target.FilterColor.B);
            base.Apply();
        }

        public override void Remove()
        {
            Mob mob = (Mob)target;
            
            target.SpeedMod = target.SpeedMod / change;
            target.FilterColor = new Color((int)(target.FilterColor.R + colorLost.X), (int)(target.FilterColor.G + colorLost.Y), (int)(target.FilterColor.B + colorLost.Z), (int)target.FilterColor.A);
            base.Remove();
        }
    }
}
