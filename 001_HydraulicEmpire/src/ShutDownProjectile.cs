/*
 * Defines a sludge projectile that arcs toward one Tower and applies a ShutDownDebuff to it on
 * contact. ProcessMovement moves a hidden straight-line point toward the tower and raises the
 * drawn position on a sine arc. CheckIfDone tests for a hit, spins the model and drops a
 * SludgeTrail effect on each spawnTimer tick. It also ends the projectile after 5000 on its life
 * timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    internal class ShutDownProjectile : Projectile
    {
        float range;
        /// <summary>
        /// The straight-line position before the arc height is added; Pos is rebuilt from it every
        /// move.
        /// </summary>
        Vector3 linearPos;
        McTimer spawnTimer;

        Tower towerTarget;

        public ShutDownProjectile(Vector3 POS, Tower TARGET, int LEVEL, PassObject RETURNEFFECT) : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0f, 0f, 0f), 1.0f, LEVEL, null, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();
            towerTarget = TARGET;
            base.AddonTextures.Add(new AddonTexture("sourceimages\\Particles\\Sludge_diffuse", "2"));
            base.SetTex("2");

            at = new Vector3(POS.X, POS.Y, POS.Z);

            speed = 36.5f / Globals.currentFPS;

            spawnTimer = new McTimer(100);

            linearPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // A hit is a bounding-box overlap or an exactly equal position; it applies the debuff
            // and marks the projectile done.
            if (bb.Intersects(towerTarget.BB) || this.Pos == towerTarget.Pos)
            {
                DoDamage(mobs);
                ReturnEffect();

                done = true;
            }

            this.rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);

            spawnTimer.UpdateTimer(Globals.gameTime);

            if (spawnTimer.Test())
            {
                PassEffect(new SludgeTrail(new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z), 1.0f));

                spawnTimer.Reset();
            }

            if (LifeTimer.Timer > 5000)
            {
                done = true;
            }
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // The debuff is only added when the tower does not already carry one, so repeated hits
            // do not stack it.
            if (!towerTarget.CheckForBuff("ShutDownDebuff", false))
            {
                towerTarget.AddBuff(new ShutDownDebuff(towerTarget, level));
            }
        }

        public override void ProcessMovement()
        {
            // The line point moves speed units toward the tower's current position, so a moving
            // tower is followed.
            linearPos += Globals3d.RadialMovement3D(towerTarget.Pos, linearPos, speed);

            float target = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(towerTarget.Pos.X, towerTarget.Pos.Y));
            float distToTarget = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(pos.X, pos.Y));

            // The arc phase runs from 0 at launch to π at the tower: with 20 units total, the
            // halfway point gets sin(π/2) * 20 / 4 = 5 units of extra height.
            double seed = distToTarget / target * (float)Math.PI;
            this.Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + (float)Math.Sin(seed) * target / 4.0f);
        }

        public override void ReturnEffect()
        {
        }

        public override void TargetTest()
        {
        }
    }
}
