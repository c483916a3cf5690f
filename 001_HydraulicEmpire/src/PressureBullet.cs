/*
 * Defines a bullet that hits its single target with its damage and armor pierce. Its ReturnEffect
 * is empty, so a hit spawns no impact effect, and movement is left to Projectile.
 */
using Microsoft.Xna.Framework;
using Object2d;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    class PressureBullet : Projectile
    {
        float range = 10f;
        float armorPierce;
        Vector3 startPos;

        public PressureBullet(Vector3 POS, Vector3 ROT, Unit TARGET, float DAMAGE, float LEVEL, float ARMORPIERCE, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>("assets\\Misc\\BulletPhil"), POS, new Vector3(1f, 1f, 1f), new Vector3(0f, 0f, 0f), 
            1, LEVEL, TARGET, RETURNEFFECT)
        {
            damage = DAMAGE;
            armorPierce = ARMORPIERCE;
            startPos = new Vector3(POS.X, POS.Y, POS.Z);
            speed = 0.95f;
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // Only the target is damaged, with damage type 0; no splash is applied to the mobs
            // list.
            target.TakeDamage(damage, armorPierce, 0);
        }

        public override void ProcessMovement()
        {
            base.ProcessMovement();
        }

        public override void ReturnEffect()
        {
        }
    }
}
