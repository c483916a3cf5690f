/*
 * The Enabler's healing bolt: arcs to a mob like its Health and Speed siblings and gives it an
 * EnablerHotBuff (healing over time), unless it has one already.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class EnablerHotProjectile : Projectile
    {
        /// <summary>
        /// Ground-track position moved straight at the mob. Pos adds the arc height.
        /// </summary>
        Vector3 linearPos;
        /// <summary>
        /// Paces the trail puffs at one per 100 ms.
        /// </summary>
        McTimer spawnTimer;
        /// <summary>
        /// The base class gets a null target, so the mob this bolt heals is tracked here and used
        /// by every override.
        /// </summary>
        Mob mobTarget;

        public EnablerHotProjectile(Vector3 POS, Mob TARGET, int LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0, 0, 0), 1.0f, LEVEL, null, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();
            mobTarget = TARGET;
            // Uses the same tile texture as the Crippler's curse.
            AddonTextures.Add(new AddonTexture("sourceimages\\Particles\\DamageDebuffTile", "2"));
            SetTex("2");
            at = new Vector3(POS.X, POS.Y, POS.Z);
            speed = 36.5f / Globals.currentFPS;
            spawnTimer = new McTimer(100);
            linearPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // Lands on box overlap or on an exactly equal position.
            if (bb.Intersects(mobTarget.BB) || this.Pos == mobTarget.Pos)
            {
                DoDamage(mobs);
                done = true;
            }
            rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);
            spawnTimer.UpdateTimer(Globals.gameTime);
            if (spawnTimer.Test())
            {
                // The trail uses the "DamageDebuff" style, matching the texture.
                PassEffect(new Trail("DamageDebuff", new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z), 1.0f));
                spawnTimer.Reset();
            }
            // Bolts older than 5 seconds are removed without healing.
            if (this.LifeTimer.Timer > 5000)
                done = true;
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // A mob already healing keeps its current EnablerHotBuff: the new one neither stacks
            // nor restarts it.
            if (!mobTarget.CheckForBuff("EnablerHotBuff"))
            {
                // The buff takes this projectile's level. The third argument is passed as 0.
                mobTarget.AddBuff(new EnablerHotBuff(mobTarget, level, 0));
            }
        }

        public override void ProcessMovement()
        {
            // Homes on the mob's "Hit" bone, which is the bone origin scaled by the mob's scale
            // and offset from its position.
            linearPos += Globals3d.RadialMovement3D(mobTarget.Pos + Vector3.Transform(Vector3.Zero, mobTarget.GetAbsoluteTransformAll("Hit")) * mobTarget.Scale, linearPos, speed);
            float totalD = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(mobTarget.Pos.X, mobTarget.Pos.Y));
            float percentD = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(pos.X, pos.Y));
            // The height is sin(percentD/totalD · π) · totalD/4. A mob 16 units away gives a peak
            // of 4 units at the halfway point.
            this.Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + (float)(Math.Sin(percentD / totalD * Math.PI) * (totalD / 4.0)));
        }

        /// <summary>
        /// Empty override, so the base target test is skipped.
        /// </summary>
        public override void TargetTest()
        {
        }
    }
}
