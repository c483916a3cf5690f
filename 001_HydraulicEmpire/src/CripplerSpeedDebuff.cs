/*
 * Changes a tower's speed modifier and tints it blue for a fixed timer of 7500. Apply multiplies
 * SpeedModifier by change and scales the filter colors of the tower and its parts. Remove divides
 * SpeedModifier by change and adds back the color amounts Apply took, so each Apply needs one
 * matching Remove for the modifier to return to its earlier value.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class CripplerSpeedDebuff: TowerBuff
    {
        int ticks, ticksUsed, tickSpeed, bubbleTimerBase;
        float level, damage;
        Vector3 colorChange;
        Vector3 towerLoss;
        List<Vector3> partLoss = new List<Vector3>();
        public CripplerSpeedDebuff(Tower TARGET)
            : base(TARGET, 7500)
        {
            // change is TowerBuff's protected factor. Multiplying by it in Apply and dividing in
            // Remove lets several of these debuffs stack and unwind in any order, e.g. 1.0 → 1.25
            // → 1.5625 and back again.
            change = 1.25f;
          
            colorChange = new Vector3(.41f, .66f, 1.0f);
        }
        public override void Update()
        {
            base.Update();
        }
        public override void Apply()
        {
            target.SpeedModifier = target.SpeedModifier*change;
            // Red and green are cut while blue is kept, so white (255, 255, 255) becomes (104,
            // 168, 255) after truncation.
            Color oldColor = target.FilterColor;
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X), (int)(target.FilterColor.G * colorChange.Y),
                (int)(target.FilterColor.B * colorChange.Z), target.FilterColor.A);
            towerLoss = new Vector3(oldColor.R - target.FilterColor.R, oldColor.G - target.FilterColor.G, oldColor.B - target.FilterColor.B);
            partLoss.Clear();
            for (int i = 0; i < target.parts.Count; i++)
            {
                Color oldPart = target.parts[i].FilterColor;
                target.parts[i].FilterColor = new Color((int)(oldPart.R * colorChange.X), (int)(oldPart.G * colorChange.Y),
                    (int)(oldPart.B * colorChange.Z), oldPart.A);
                partLoss.Add(new Vector3(oldPart.R - target.parts[i].FilterColor.R, oldPart.G - target.parts[i].FilterColor.G,
                    oldPart.B - target.parts[i].FilterColor.B));
            }
            base.Apply();
            
        }
        public override void Remove()
        {
            target.SpeedModifier = target.SpeedModifier /change;
            target.FilterColor = new Color((int)(target.FilterColor.R + towerLoss.X), (int)(target.FilterColor.G + towerLoss.Y),
                (int)(target.FilterColor.B + towerLoss.Z), target.FilterColor.A);
            for (int i = 0; i < target.parts.Count && i < partLoss.Count; i++)
            {
                Color partColor = target.parts[i].FilterColor;
                target.parts[i].FilterColor = new Color((int)(partColor.R + partLoss[i].X), (int)(partColor.G + partLoss[i].Y),
                    (int)(partColor.B + partLoss[i].Z), partColor.A);
            }
            base.Remove();
        }
        
    }
}
