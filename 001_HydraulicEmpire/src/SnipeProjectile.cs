/*
 * A homing shot that moves with the base projectile logic, damages its target on contact and then
 * asks the tower to spawn a hit effect. CheckIfDone runs each frame: it tests the bounding boxes,
 * marks the shot done on a hit or a lost target, and drops a trail effect every 100 ms. Effects go
 * out through the PassObject handed in by the tower.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    class SnipeProjectile:Projectile
    {
        McTimer spawnTimer;
        public SnipeProjectile(Vector3 POS, Unit TARGET, float DAMAGE, float LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Misc\\BuilderBulletSnipe"), POS, new Vector3(1,1,1), new Vector3(0,0,0), 0.9f, LEVEL, TARGET, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();
            damage = DAMAGE;
            level = LEVEL;
            at = new Vector3(POS.X, POS.Y, POS.Z);
            // Distance per frame falls as the frame rate rises. At 60 FPS it is 2370/60/60 ≈ 0.66,
            // and at 30 FPS it is ≈ 1.32.
            speed = 2370f / 60 / Globals.currentFPS;
            spawnTimer = new McTimer(100);

        }
        public override void CheckIfDone(List<Mob> mobs)//overriden classes will check for impacts with mobs in their own wayt
        {
            if (target != null)
                if (bb.Intersects(target.BB))
                    {
                        // Damage is dealt once, and done then stops further checks. ReturnEffect
                        // runs only on this path, so target is never null there.
                        target.TakeDamage(damage, 999f, 1);
                        done = true;
                        ReturnEffect();
                    }
            // A target that has been cleared ends the shot with no damage and no hit effect.
            if (target == null)
            {
                done = true;
            }
            // The trail timer advances on every call, including the one that ends the shot.
            spawnTimer.UpdateTimer(Globals.gameTime);
            if (spawnTimer.Test())
            {
                PassEffect(new SnipeTrail(new Vector3(Pos.X, Pos.Y, Pos.Z), 1));
                spawnTimer.Reset();
            }
        }



        public override void ProcessMovement()
        {
            base.ProcessMovement();
        }
        public override void ReturnEffect()//called after projectile is done to tell the tower to spawn an effect
        {
            // Transforming the zero vector by the "Hit" bone matrix yields that bone's offset. The
            // offset is scaled by the target's Scale and added to its Pos to place the hit effect.
            PassEffect(new SnipeHit(target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit"))*target.Scale, 1));
        }
        /// <summary>
        /// Left empty, so this shot is never pushed off course.
        /// </summary>
        public override void TargetTest()//tests projectile against unit throwing it off course, used by rangedShot to curve
        {
        }
    }
}
