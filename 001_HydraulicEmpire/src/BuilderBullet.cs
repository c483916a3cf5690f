/*
 * A projectile aimed at one Unit target. The base Projectile movement carries it at speed .95.
 * When it deals damage it hits only that target, using its own damage and armor pierce. It passes
 * no effect when it finishes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class BuilderBullet:Projectile
    {
        float armorPierce;

        Vector3 startPos;

        float range = 10;

        public BuilderBullet(Vector3 POS, Vector3 ROT, Unit TARGET, float DAMAGE, float LEVEL, float ARMORPIERCE, PassObject RETURNEFFECT)
            : 
            base(Globals.content.Load<Model>("assets\\Misc\\BuilderBullet"), POS, new Vector3(1,1,1), new Vector3(0,0,0), .9f, LEVEL, TARGET, RETURNEFFECT)
        {
            damage = DAMAGE;
            armorPierce = ARMORPIERCE;

            //for effect purposes
            startPos = new Vector3(POS.X, POS.Y, POS.Z);

            speed = .95f;
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // The mobs list is ignored, so there is no splash damage; only the assigned target is
            // hit.
            target.TakeDamage(damage, armorPierce, 1);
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
