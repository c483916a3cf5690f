/*
 * Projectile is a model that homes in on a target Unit, aiming at the target's "Hit" bone scaled
 * by the target's size. Each Update ticks the life timer, marks the projectile done if it has no
 * target, and otherwise moves it and checks for a hit; a hit calls DoDamage, sets `done` and calls
 * the ReturnEffect hook. ConeHitArea has no target or model: the first time its short timer fires
 * it damages every ground (or netted) mob inside a range and angle, then marks itself done. The
 * static helpers turn a direction or quaternion into Euler angles.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Projectile : Doodad
    {
        protected McTimer LifeTimer = new McTimer(10000);
        protected float damage;
        protected float speed;
        protected float level;
        protected Vector3 at;
        public bool done;
        protected Unit target;
        protected SoundEffect hitSound;
        protected SoundEffectInstance hitSoundInstance;
        protected PassObject PassEffect;

        public Projectile(Model model, Vector3 p, Vector3 d, Vector3 r, float s, float LEVEL, Unit TARGET, PassObject PASSEFFECT)
            : base(model, p, d, r, new Vector3(s))
        {
            done = false;
            damage = 1;
            level = LEVEL;
            target = TARGET;
            
            speed = 0.75f;
            PassEffect = PASSEFFECT;

            rot = Vector3.Zero;

            // Without a target, no starting turn toward it is set.
            if (target != null)
                rotMatrixAdditions = Globals3d.RotateTo3D(pos, target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale, new Vector3(0, -1, 0));
        }
       
        public virtual void Update(List<Mob> mobs)
        {
            LifeTimer.UpdateTimer(Globals.gameTime);
            TargetTest();
            if (!done)
            {
                ProcessMovement();
                CheckIfDone(mobs);
            }

            base.Update();
        }

        public virtual void CheckIfDone(List<Mob> mobs)
        {
            // A hit counts if the bounding box touches the target's sphere or box, or if the
            // positions are exactly equal.
            if (bb.Intersects(target.BS) || bb.Intersects(target.BB) || this.Pos == target.Pos)
            {
                DoDamage(mobs);
                done = true;
                ReturnEffect();
            }
        }

        public virtual void DoDamage(List<Mob> mobs)
        {
            target.TakeDamage(damage, 0, 0);      
        }

        public virtual void ProcessMovement()
        {
            // Each frame steps `speed` (0.75) toward the target's hit point, which is worked out
            // again every frame so a moving target is followed.
            if (target != null)
                this.Pos += Globals3d.RadialMovement3D(target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale, pos, speed);
        }


        public virtual void ReturnEffect()
        {

        }
        public virtual void TargetTest()
        {
            if (target == null)
                done = true;
        }

        public override void Draw(Texture2D SHADOWMAP)
        {         
            base.Draw(SHADOWMAP);
        }


        public static float ArcTanAngle(float X, float Y)
        {
            // Two-argument arctangent with the sign of X picking the half-plane; the result is in
            // [-π, π), with Y = 0 and X < 0 giving -π, and X = 0 with Y = 0 giving -π/2.
            if (X == 0)
            {
                if (Y > 0)
                    return (float)Math.PI / 2.0f;
                else
                    return -(float)Math.PI / 2.0f;
            }

            else if (X > 0)
                return (float)Math.Atan(Y / X);

            else if (X < 0)
            {
                if (Y > 0)
                    return (float)Math.Atan(Y / X) + (float)Math.PI;
                else
                    return (float)Math.Atan(Y / X) - (float)Math.PI;
            }

            // Reached only when X is NaN, since every other X is caught by one of the branches
            // above.
            return 0f;
        }

        public static Vector3 AngleTo(Vector3 from, Vector3 location)
        {
            Vector3 angle = new Vector3();
            Vector3 v3 = Vector3.Normalize(location - from);
            // Pitch is the arcsine of the unit vector's vertical part.
            angle.X = (float)Math.Asin(v3.Y);
            // Yaw comes from the negated Z and X parts; for the forward vector (0, 0, -1) this is
            // ArcTanAngle(1, 0) = 0.
            angle.Y = ArcTanAngle(-v3.Z, -v3.X);
            return angle;
        }

        public static Vector3 QuaternionToEuler(Quaternion rotation)
        {
            Vector3 v = new Vector3();
            Vector3 f = Vector3.Transform(Vector3.Forward, rotation);
            Vector3 u = Vector3.Transform(Vector3.Up, rotation);

            // Pitch and yaw come from where the rotation sends the forward vector.
            v = AngleTo(new Vector3(), f);

            // When pointing straight up or down, yaw and roll can't be told apart, so yaw is taken
            // from the up vector and roll is set to 0.
            if (v.X == MathHelper.PiOver2)
            {
                v.Y = ArcTanAngle(u.Z, u.X);
                v.Z = 0f;
            }

            else if (v.X == -MathHelper.PiOver2)
            {
                v.Y = ArcTanAngle(-u.Z, -u.X);
                v.Z = 0f;
            }

            else
            {
                // Undoing yaw and then pitch leaves only the roll in the up vector; the identity
                // quaternion gives u = (0, 1, 0) and roll 0.
                u = Vector3.Transform(u, Matrix.CreateRotationY(-v.Y));
                u = Vector3.Transform(u, Matrix.CreateRotationX(-v.X));
                v.Z = ArcTanAngle(u.Y, -u.X);
            }

            return v;
        }
    }
    class ConeHitArea : Projectile
    {

        private float coneWidth;
        private float range = 10;
        private Vector3 direction;

        private McTimer targetCheck = new McTimer(10);

        public ConeHitArea(Vector3 POS, float DAMAGE, float RANGE, float LEVEL, Vector3 DIRECTION, float CONEWIDTH, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Misc\\MortarBall"), POS, new Vector3(1f, 1f, 1f), new Vector3(0f, 0f, 0f), .8f, LEVEL, null, RETURNEFFECT)
        {
            range = RANGE;
            damage = DAMAGE;
            coneWidth = CONEWIDTH;
            direction = DIRECTION;
        }

        /// <summary>
        /// Does not call the base Update, so the life timer and target check never run for this
        /// class.
        /// </summary>
        public override void Update(List<Mob> mobs)
        {
            targetCheck.UpdateTimer(Globals.gameTime);
            if (targetCheck.Test())
            {
                for (int i = 0; i < mobs.Count; i++)
                {
                    float dirAngle = Globals.RotateTowards(new Vector2(pos.X, pos.Y), new Vector2(pos.X + direction.X, pos.Y + direction.Y));
                    float mobAngle = Globals.RotateTowards(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));
                    // The gap between the mob's bearing and the cone's bearing decides both
                    // whether the mob is hit and how hard.
                    dirAngle = Math.Abs(mobAngle - dirAngle);
                    // A mob is hit only if it is closer than `range`, inside `coneWidth`, not
                    // dead, and either on the ground or netted.
                    if (Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < range && coneWidth >= dirAngle && !mobs[i].Dead && (!mobs[i].Flying || mobs[i].netted))
                    {
                        // Damage falls from 100% on the centre line to 45% at the cone edge;
                        // halfway out gives 0.5 × 0.55 + 0.45 = 72.5%.
                        float percent = ((1 - dirAngle / coneWidth) * .55f + .45f);
                        DoDamage(mobs, mobs[i], percent);
                    }
                }
                // The cone hits once: it is marked done after the first scan, even when no mob was
                // in it.
                done = true;
                targetCheck.Reset();
            }
            
        }

        public virtual void DoDamage(List<Mob> mobs, Mob TARGET, float PERCENT)
        {
            TARGET.TakeDamage(damage * PERCENT, 0, 0);
        }

        public override void ProcessMovement()
        {
         
        }

        public override void ReturnEffect()
        {

        }

        public override void Draw(Texture2D SHADOWMAP)
        {

        }

    }
}
