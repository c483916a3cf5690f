/*
 * The BombLauncher's shell: lobbed in an arc at its target, it bursts on contact, hurting the
 * target fully and every grounded (or netted) mob within range by 25 % to 85 % of the damage,
 * more the farther out, as the keeper's bomb does, then leaves an explosion behind.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Bomb : Projectile
    {
        /// <summary>
        /// Radius of the splash, in the same units as Globals.GetDistance. The distance is measured
        /// only on X and Y.
        /// </summary>
        float range;
        /// <summary>
        /// Straight-line position that moves toward the target each frame. Pos is this point raised
        /// by the arc height that ProcessMovement adds.
        /// </summary>
        Vector3 linearPos;

        public Bomb(Vector3 POS, Unit TARGET, float DAMAGE, float RANGE, float LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Misc\\Bomb"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), .8f, LEVEL, TARGET, RETURNEFFECT)
        {
            damage = DAMAGE;
            range = RANGE;
            at = new Vector3(POS.X, POS.Y, POS.Z);
            linearPos = new Vector3(POS.X, POS.Y, POS.Z);
            // Per-frame step scaled by the frame rate: at 60 fps it is 36.5 / 60 ≈ 0.61 units a
            // frame, about 36.5 units a second at any rate.
            speed = 36.5f / Globals.currentFPS;
            hitSound = Globals.content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Audio\\Sounds\\Towers\\CannonHit");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Misc\\Bomb_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Misc\\Bomb_specular");
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // A hit is either overlapping bounding boxes or an exactly equal position. The damage
            // runs before ReturnEffect, so the explosion comes from the point of impact.
            if (bb.Intersects(target.BB) || this.Pos == target.Pos)
            {
                DoDamage(mobs);
                ReturnEffect();
                done = true;
            }
            // Tumbles the shell in flight.
            rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);
            // A shell still flying after 5000 ms is dropped without damage, explosion or sound.
            if (LifeTimer.Timer > 5000)
            {
                done = true;
            }
        }

        public override void DoDamage(List<Mob> mobs)
        {
            target.TakeDamage(damage, 0, 1);
            for (int i = 0; i < mobs.Count; i++)
            {
                // The target is skipped because it already took full damage above. Flying mobs are
                // skipped unless netted.
                if (mobs[i] != target && (!mobs[i].Flying || mobs[i].netted))
                {
                    float dist = Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));
                    if (dist < range)
                    {
                        // The splash factor is (1 - dist/range) * 0.6 + 0.25. At dist 0 it gives
                        // 0.85, at half range 0.55, and near the edge 0.25. Mobs closer to the
                        // impact take the larger share.
                        mobs[i].TakeDamage(((1 - dist / range) * .6f + .25f) * damage, 0, 1);
                    }
                }
            }
        }

        public override void ProcessMovement()
        {
            // Aims at the target's "Hit" bone. Transforming the zero vector gives that bone's
            // origin, which is scaled by the target's scale and added to its position.
            linearPos += Globals3d.RadialMovement3D(target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale, linearPos, speed);
            // Measured from the launch point to where the target is now, so the arc reshapes
            // itself if the target moves.
            float dist = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(target.Pos.X, target.Pos.Y));
            float flown = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(linearPos.X, linearPos.Y));
            // The height is sin(flown/dist · π) · dist/3. For a target 30 units away it is 0 at
            // launch, 10 at the 15-unit midpoint, and back to 0 on arrival.
            this.Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + (float)Math.Sin(flown / dist * Math.PI) * dist / 3);
        }

        public override void ReturnEffect()
        {
            // Both explosion effects are raised one unit above the impact point.
            PassEffect(new BombExplosion(new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z + 1), 1));
            PassEffect(new BombExplosionFire(new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z + 1), 1));
            // The hit sound plays only when the shell's box is at least partly in view, or it is
            // flagged to always draw.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                // The limiter can refuse the sound, for example while another "BombHit" of this
                // duration is counted. Only a played sound is counted in soundSpawns.
                if (Globals.soundLimiter.AddSound("BombHit", (int)hitSound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    hitSound.Play(Globals.volumeSound * 1, 0, 0);
                }
            }
        }
    }
}
