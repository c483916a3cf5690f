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
        Vector3 towerLoss;
        List<Vector3> partLoss = new List<Vector3>();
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
            // 0.35 = 70, while alpha is kept. What each channel lost is kept for Remove.
            Color oldColor = target.FilterColor;
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y),
                (int)(target.FilterColor.B * colorChange.Z), target.FilterColor.A);
            towerLoss = new Vector3(oldColor.R - target.FilterColor.R, oldColor.G - target.FilterColor.G, oldColor.B - target.FilterColor.B);
            partLoss.Clear();
            for (int i = 0; i < target.parts.Count; i++)
            {
                Color oldPart = target.parts[i].FilterColor;
                target.parts[i].FilterColor = new Color((int)(target.parts[i].FilterColor.R * colorChange.X), (int)(target.parts[i].FilterColor.G * colorChange.Y),
                    (int)(target.parts[i].FilterColor.B * colorChange.Z), target.parts[i].FilterColor.A);
                partLoss.Add(new Vector3(oldPart.R - target.parts[i].FilterColor.R, oldPart.G - target.parts[i].FilterColor.G,
                    oldPart.B - target.parts[i].FilterColor.B));
            }
            base.Apply();
            
        }
        public override void Remove()
        {
            target.shutDown = false;
            // Adding back what Apply took reverses the scaling, e.g. an R of 70 becomes 70 + 130
            // = 200.
            target.FilterColor = new Color((int)(target.FilterColor.R + towerLoss.X), (int)(target.FilterColor.G + towerLoss.Y),
                (int)(target.FilterColor.B + towerLoss.Z), target.FilterColor.A);
            for (int i = 0; i < target.parts.Count && i < partLoss.Count; i++)
            {
                target.parts[i].FilterColor = new Color((int)(target.parts[i].FilterColor.R + partLoss[i].X), (int)(target.parts[i].FilterColor.G + partLoss[i].Y),
                    (int)(target.parts[i].FilterColor.B + partLoss[i].Z), target.parts[i].FilterColor.A);
            }
            base.Remove();
        }
        
    }
}
