/*
 * Defines a lobbed sludge shot that arcs toward its target, leaves a trail, and on impact damages
 * and applies SludgeDebuff to the target and nearby ground mobs. ProcessMovement moves a
 * straight-line point toward the target's Hit bone and adds a sine-shaped height on top. Each
 * frame CheckIfDone tests for a hit and then calls DoDamage and ReturnEffect. Shots that have not
 * hit after five seconds end without dealing damage.
 */
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    class SludgeProjectile : Projectile
    {
        float range;
        Vector3 linearPos;
        McTimer spawnTimer;
        public SludgeProjectile(Vector3 POS, Unit TARGET, float DAMAGE, float RANGE, float LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>("assets\\Particles\\FireBall"), POS, new Vector3(1f, 1f, 1f),
            new Vector3(0f, 0f, 0f), 1, LEVEL, TARGET, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();
            AddonTextures.Add(new AddonTexture("sourceimages\\Particles\\SludgeTile_diffuse", "2"));
            SetTex("2");
            linearPos = new Vector3(POS.X, POS.Y, POS.Z);
            damage = DAMAGE;
            level = LEVEL;
            range = RANGE;
            // at keeps the launch point, which ProcessMovement uses to measure how far along the
            // arc the shot is.
            at = new Vector3(POS.X, POS.Y, POS.Z);
            speed = 36.5f / Globals.currentFPS;
            spawnTimer = new McTimer(100);
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            if (bb.Intersects(target.BB) || this.Pos == target.Pos)
            {
                DoDamage(mobs);
                ReturnEffect();
                done = true;
            }
            rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);
            spawnTimer.UpdateTimer(Globals.gameTime);
            // A SludgeTrail is emitted each time the 100 ms timer elapses.
            if (spawnTimer.Test())
            {
                PassEffect(new SludgeTrail(new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z), 1));
                spawnTimer.Reset();
            }
            // After 5000 ms the shot ends without dealing damage.
            if (LifeTimer.Timer > 5 * 1000)
            {
                done = true;
            }
        }

        public override void DoDamage(List<Mob> mobs)
        {
            target.TakeDamage(damage, 0, 0);
            if (!target.CheckForBuff("SludgeDebuff"))
            {
                target.AddBuff(new SludgeDebuff(target, level));
            }

            float DIST;
            for (int i = 0; i < mobs.Count; i++)
            {
                // Splash skips the direct target, which was already hit, and skips flying mobs
                // unless they are netted.
                if (mobs[i] != target && (!mobs[i].Flying || mobs[i].netted))
                {
                    DIST = Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));
                    if (DIST < range)
                    {
                        // Distance is measured in X and Y only. With range 10 and a mob 5 away,
                        // closeness is 0.5 and the mob takes 0.53 × damage; the factor runs from
                        // 0.84 at the centre down toward 0.22 at the edge.
                        float CLOSENESS = 1f - DIST / range;
                        float TEMPDAMAGE = CLOSENESS * 0.62f + 0.22f;
                        TEMPDAMAGE *= damage;
                        mobs[i].TakeDamage(TEMPDAMAGE, 0, 0);
                        if (!mobs[i].CheckForBuff("SludgeDebuff"))
                        {
                            mobs[i].AddBuff(new SludgeDebuff(mobs[i], level));
                        }
                    }
                }
            }
        }

        public override void ProcessMovement()
        {
            linearPos += Globals3d.RadialMovement3D((target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale), linearPos, speed);
            float DIST = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(target.Pos.X, target.Pos.Y));
            float MID = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(pos.X, pos.Y));
            // Progress is the flat distance flown from the launch point over the launch-to-target
            // distance. Multiplied by π and passed to sin, it gives 0 at both ends and a peak lift
            // of DIST / 2 in the middle, so a 20-unit throw rises 10 units.
            double POINTER = (MID / DIST) * Math.PI;
            this.Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + ((float)Math.Sin(POINTER) * DIST /2));
        }

        public override void ReturnEffect()
        {
            PassEffect(new SludgeExplosion(new Vector3(target.Pos.X, target.Pos.Y, target.Pos.Z + 1f), 0.6f));
            PassEffect(new SludgeExplosionFire(new Vector3(target.Pos.X, target.Pos.Y, target.Pos.Z + 1f), 0.6f));
        }
    }
}
