/*
 * Shuts a tower down and darkens it for a time that grows with level. Apply sets shutDown and
 * scales the filter colors of the tower and its parts by 0.35. Remove clears shutDown and divides
 * the colors by the same factors to undo the tint.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class ShutDownDebuff: TowerBuff
    {
        int ticks, ticksUsed, tickSpeed, bubbleTimerBase;
        float level, damage;
        Vector3 colorChange;
        public ShutDownDebuff(Tower TARGET, float LEVEL)
            : base(TARGET, 4200)
        {
            level = LEVEL;
            colorChange = new Vector3(.35f, .35f, .35f);
                // Replaces the 4200 timer set by the base constructor. Level is truncated to an
                // int first, so level 3 gives 4400 + 35 × 2 = 4470, and level 3.9 gives the same.
                duration = new McTimer(4400 + 35 * ((int)level - 1));
        }
        public override void Update()
        {
            base.Update();
        }
        public override void Apply()
        {
            target.shutDown = true;
            // Each channel is scaled and then truncated to an int, e.g. an R of 200 becomes 200 ×
            // 0.35 = 70, while alpha is kept.
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y),
                (int)(target.FilterColor.B * colorChange.Z), target.FilterColor.A);
            for (int i = 0; i < target.parts.Count; i++)
            {
                target.parts[i].FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y),
                    (int)(target.FilterColor.B * colorChange.Z), target.FilterColor.A);
            }
            base.Apply();
            
        }
        public override void Remove()
        {
            target.shutDown = false;
            // Dividing by the same factors reverses the scaling, e.g. an R of 70 becomes 70 / 0.35
            // = 200.
            target.FilterColor = new Color((int)(target.FilterColor.R/colorChange.X), (int)(target.FilterColor.G/colorChange.Y),
                (int)(target.FilterColor.B/colorChange.Z), target.FilterColor.A);
            for (int i = 0; i < target.parts.Count; i++)
            {
                target.parts[i].FilterColor = new Color((int)(target.FilterColor.R / colorChange.X), (int)(target.FilterColor.G / colorChange.Y),
                    (int)(target.FilterColor.B / colorChange.Z), target.FilterColor.A);
            }
            base.Remove();
        }
        
    }
}
