/*
 * A timed tower debuff (7500 is passed to the base) that multiplies the tower's damage modifier by
 * 0.75 and darkens the tower and each of its parts by per-channel colour factors. Apply records
 * the exact integer amount taken from each channel so that Remove can add the same amounts back.
 * partLoss is indexed in step with target.parts, so Remove relies on Apply having run first.
 */
using System.Collections.Generic;
using Object3d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;


namespace Hydraulic_Empire
{
    class CripplerDamageDebuff:  TowerBuff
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
            colorChange,
            towerLoss;
        private List<Vector3> partLoss = new List<Vector3>();
        
        public CripplerDamageDebuff(Tower TARGET)
            : base(TARGET, 7500)
        {
            // 0.75 keeps 75% of the damage; colorChange keeps all of red, 68% of green and 34% of
            // blue.
            change = .75f;
            colorChange = new Vector3(1f, .68f, .34f);
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Apply()
        {
            target.DamageModifier = target.DamageModifier * change;

            Color oldColor = target.FilterColor;
            target.FilterColor = new Color((int)((float)target.FilterColor.R * colorChange.X),(int)((float)target.FilterColor.G * colorChange.Y),(int)((float)target.FilterColor.B * colorChange.Z),(int)target.FilterColor.A);
            // The loss is taken after truncation to int, so adding it back restores the old colour
            // exactly; for example, with a filter of (200,200,200) the losses are R 0, G
            // 200-136=64 and B 200-68=132.
            towerLoss = new Vector3(oldColor.R - target.FilterColor.R, oldColor.G - target.FilterColor.G, oldColor.B - target.FilterColor.B);

            // Cleared so that a repeated Apply stores one loss per current part instead of
            // appending to old entries.
            partLoss.Clear();
            for(int i=0;i<target.parts.Count;i++)
            {
                Color oldPart = target.parts[i].FilterColor;
                target.parts[i].FilterColor = new Color((int)((float)target.parts[i].FilterColor.R * colorChange.X), (int)((float)target.parts[i].FilterColor.G * colorChange.Y), (int)((float)target.parts[i].FilterColor.B * colorChange.Z), (int)target.parts[i].FilterColor.A);
                partLoss.Add(new Vector3(oldPart.R - target.parts[i].FilterColor.R, oldPart.G - target.parts[i].FilterColor.G, oldPart.B - target.parts[i].FilterColor.B));
            }
            base.Apply();
        }

        public override void Remove()
        {
            // Dividing by the same factor reverses the multiplication done in Apply.
            target.DamageModifier = target.DamageModifier / change;
            target.FilterColor = new Color((int)(target.FilterColor.R + towerLoss.X), (int)(target.FilterColor.G + towerLoss.Y), (int)(target.FilterColor.B + towerLoss.Z), (int)target.FilterColor.A);

            // The loop is bounded by both counts, so parts added after Apply are left alone and
            // missing entries are never read.
            for (int i = 0; i < target.parts.Count && i < partLoss.Count; i++)
            {
                target.parts[i].FilterColor = new Color((int)(target.parts[i].FilterColor.R + partLoss[i].X), (int)(target.parts[i].FilterColor.G + partLoss[i].Y), (int)(target.parts[i].FilterColor.B + partLoss[i].Z), (int)target.parts[i].FilterColor.A);
            }
            base.Remove();
        }
    }
}
