/*
 * Sets a mob on fire and scales its SpeedMod by a fixed 1.6 while active. Remove clears the flag
 * and divides the same factor back out, so Apply and Remove must run in pairs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
namespace Hydraulic_Empire
{
    /*
     * This debuff will set a mob on fire and change its speed modifier
     */
   class GruntFireDebuff:Buff
    {
        #region Variable Declaration
        private float level;
        private float damage;
        #endregion

        #region Constructor
        public GruntFireDebuff(Unit TARGET, float LEVEL)
            : base(TARGET, 5000)
        {
            change = 1.6f;
            level = LEVEL;
            // Damage grows by one per level from a base of 2, so level 3 gives 5.
            damage = 2 + level;
        }
       #endregion

        #region Core Class Methods
        public override void Update()
        {
            base.Update();
        }
        public override void Apply()
        {
            // The cast assumes the target is a Mob; any other Unit throws an InvalidCastException
            // here.
            Mob tempMob = (Mob)target;
            tempMob.OnFire = true;

            target.SpeedMod = target.SpeedMod * change;
            base.Apply();
        }

        public override void Remove()
        {
            Mob tempMob = (Mob)target;
            tempMob.OnFire = false;

            target.SpeedMod = target.SpeedMod / change;
            base.Remove();
        }
        #endregion
    }
}
