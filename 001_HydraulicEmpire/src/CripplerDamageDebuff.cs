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
            colorChange;
        
        public CripplerDamageDebuff(Tower TARGET)
            : base(TARGET, 7500)
        {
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

            target.FilterColor = new Color((int)((float)target.FilterColor.R * colorChange.X),(int)((float)target.FilterColor.G * colorChange.Y),(int)((float)target.FilterColor.B * colorChange.Z),(int)target.FilterColor.A);

            for(int i=0;i<target.parts.Count;i++)
            {
                target.parts[i].FilterColor = new Color((int)((float)target.FilterColor.R * colorChange.X), (int)((float)target.FilterColor.G * colorChange.Y), (int)((float)target.FilterColor.B * colorChange.Z), (int)target.FilterColor.A);
            }
            base.Apply();
        }

        public override void Remove()
        {
            target.DamageModifier = target.DamageModifier / change;
            target.FilterColor = new Color((int)((float)target.FilterColor.R / colorChange.X), (int)((float)target.FilterColor.G / colorChange.Y), (int)((float)target.FilterColor.B / colorChange.Z), (int)target.FilterColor.A);

            for (int i = 0; i < target.parts.Count; i++)
            {
                target.parts[i].FilterColor = new Color((int)((float)target.FilterColor.R / colorChange.X), (int)((float)target.FilterColor.G / colorChange.Y), (int)((float)target.FilterColor.B / colorChange.Z), (int)target.FilterColor.A);
            }
            base.Remove();
        }
    }
}
