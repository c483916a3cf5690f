/*
 * The Grunt's fire breath: a fireball that flies at a Tinker and sets it on fire
 * (GruntFireDebuff, which speeds it up), unless it burns already.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Each CheckIfDone call marks the fireball done when its box meets the target's box or its
    /// position equals the target's, or once LifeTimer.Timer passes 5000. Between those, it leaves
    /// a Fire trail every spawnTimer period.
    /// </summary>
    class GruntFire : Projectile
    {
        McTimer spawnTimer;

        public GruntFire(Vector3 POS, Unit TARGET, float DAMAGE, float LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), .6f, LEVEL, TARGET, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();
            AddonTextures.Add(new AddonTexture("sourceimages\\Particles\\Fire", "2"));
            SetTex("2");
            damage = DAMAGE;
            level = LEVEL;
            at = new Vector3(POS.X, POS.Y, POS.Z);
            // Speed is divided by the current frame rate, so at 60 FPS it is 36.5 / 60 ≈ 0.61.
            speed = 36.5f / Globals.currentFPS;
            spawnTimer = new McTimer(100);
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            if (bb.Intersects(target.BB) || this.Pos == target.Pos)
            {
                DoDamage(mobs);
                done = true;
            }
            spawnTimer.UpdateTimer(Globals.gameTime);
            if (spawnTimer.Test())
            {
                PassEffect(new Trail("Fire", new Vector3(Pos.X, Pos.Y, Pos.Z), .6f));
                // Resetting right after the test restarts the 100 count, so a trail drops once per
                // period rather than on every later call.
                spawnTimer.Reset();
            }
            if (LifeTimer.Timer > 5000)
            {
                done = true;
            }
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // A target already carrying GruntFireDebuff keeps the debuff it has; hits never stack
            // a second one.
            if (!target.CheckForBuff("GruntFireDebuff"))
            {
                target.AddBuff(new GruntFireDebuff(target, level));
            }
        }
    }
}
