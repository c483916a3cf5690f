/*
 * The Crippler's damage curse: arcs to a tower like its ShutDown and SpeedDebuff siblings and
 * puts a CripplerDamageDebuff on it, unless it has one already.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class DamageDebuffProjectile : Projectile
    {
        /// <summary>
        /// Ground-track position moved straight toward the tower. Pos adds the arc height to it.
        /// </summary>
        Vector3 linearPos;
        /// <summary>
        /// Emits a trail puff every 100 ms of flight.
        /// </summary>
        McTimer spawnTimer;
        /// <summary>
        /// The base class is given a null target, so this class keeps its own tower. The hit test
        /// and movement use this field instead of target.
        /// </summary>
        Tower towerTarget;

        public DamageDebuffProjectile(Vector3 POS, Tower TARGET, int LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0, 0, 0), 1, LEVEL, null, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();
            towerTarget = TARGET;
            addonTextures.Add(new AddonTexture("sourceimages\\Particles\\DamageDebuffTile", "2"));
            SetTex("2");
            at = new Vector3(POS.X, POS.Y, POS.Z);
            speed = 36.5f / Globals.currentFPS;
            spawnTimer = new McTimer(100);
            linearPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // The curse lands when the boxes overlap or the positions match exactly.
            if (bb.Intersects(towerTarget.BB) || Pos == towerTarget.Pos)
            {
                DoDamage(mobs);
                done = true;
            }
            rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);
            spawnTimer.UpdateTimer(Globals.gameTime);
            // Test fires once 100 ms have built up. Reset starts the next interval, giving one
            // puff per 100 ms.
            if (spawnTimer.Test())
            {
                PassEffect(new Trail("DamageDebuff", new Vector3(Pos.X, Pos.Y, Pos.Z), 1.0f));
                spawnTimer.Reset();
            }
            // After 5 seconds the projectile vanishes, even if it never reached the tower.
            if (LifeTimer.Timer > 5000)
            {
                done = true;
            }
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // The curse does not stack or refresh: a tower already carrying a CripplerDamageDebuff
            // is left as it is.
            if (!towerTarget.CheckForBuff("CripplerDamageDebuff", false))
                towerTarget.AddBuff(new CripplerDamageDebuff(towerTarget));
        }

        public override void ProcessMovement()
        {
            // Homes on the tower's own position, with no bone offset, unlike the mob-targeting
            // shells.
            linearPos += Globals3d.RadialMovement3D(towerTarget.Pos, linearPos, speed);
            float r = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(towerTarget.Pos.X, towerTarget.Pos.Y));
            float r2 = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(pos.X, pos.Y));
            // The height is sin(r2/r · π) · r/4. A tower 20 units from the launch point gets a
            // peak of 5 units halfway along.
            Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + (float)Math.Sin(r2 / r * MathHelper.Pi) * r / 4);
        }

        /// <summary>
        /// Left empty, so the base class's target test does not run for this projectile.
        /// </summary>
        public override void TargetTest()
        {
        }
    }
}
