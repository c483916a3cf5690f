/*
 * A ground-only flame tower. Its turret turns toward the target, and when the shot timer allows
 * and the aim is close, StartAttack leads into FireProjectile. FireProjectile sends a cone-shaped
 * hit area and a burst of flame effects through the pass delegates given to the constructor.
 * Between shots, Update adds more bursts through FireEffect, paced by comparing shotsFired with
 * thirds of the shot timer. Building and model swaps play the Upgrade clip in reverse on the body
 * and both parts, upgrading plays it forward, and the Finish methods restore the looping clips.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    class Flamethrower : Tower
    {
        /// <summary>
        /// Counts FireEffect bursts since the last FireProjectile. Update compares it against
        /// thirds of the shot period to space out extra bursts.
        /// </summary>
        int shotsFired;
        /// <summary>
        /// Flips between 0 and 1 on each FireProjectile, and the sound only plays while it is 0, so
        /// at most every other shot is heard.
        /// </summary>
        int soundreduce;

        public Flamethrower(Vector3 p, Object2d.PassObject PASSPROJECTILE, Object2d.PassObject PASSEFFECT) :
            base(GameGlobals.LoadedModels["FlamethrowerAlways"], p, new Vector3(2.5f, 2.5f, 3), new Vector3(0, 0, 0), new Vector3(1f), PASSPROJECTILE, PASSEFFECT)
        {
            normalTexture = GameGlobals.LoadedTextures["FlamethrowerNormal"];
            specularTexture = GameGlobals.LoadedTextures["FlamethrowerSpecular"];

            id = 7;

            damage = 3;
            speed = 430;
            range = 15.5f;

            // The shot timer is built from speed (430 here), so the thirds Update checks fall near
            // 143 and 287 of its MSec.
            shotTimer = new McTimer((int)speed);

            
                // SetPrice must run before the next line, because totalValue is seeded from the
                // resulting price.
                SetPrice();

                totalValue = price;

                shotsFired = 0;
                soundreduce = 0;
            
            

            hitsAir = false;

            // Part order matters: parts[0] is the firing barrel that aims and plays its shot, and
            // parts[1] is the turning piece. Every other method reaches them by these positions.
            parts.Add(new TowerPart(GameGlobals.LoadedModels["FlamethrowerFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;
            // Each clip is started once here. Update then switches parts on and off through
            // Animate rather than restarting clips.
            parts[parts.Count - 1].RunClip("Firing", 9999999);
            parts[parts.Count - 1].noRot = true;

            parts.Add(new TowerPart(GameGlobals.LoadedModels["FlamethrowerTurning"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;
            parts[parts.Count - 1].RunClip("Turning", 9999999);
            parts[parts.Count - 1].noRot = true;

            RunClip("Always", 9999999);

            attackAniTimer = new McTimer(300);

            menuPacket = new TowerMenuPackage(this, Convert.ToString(id, Globals.culture), "Flamethrower");

            // Building starts at once, so a new tower begins by playing its Upgrade clip in
            // reverse.
            StartBuilding();

            name = "Flamethrower";

            // If the portrait fails to load, the exception is swallowed and portrait is left as it
            // was, so construction carries on.
            try
            {

                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\FlamethrowerPortrait"),
                    new Vector2(0 * GameGlobals.scaleX, 0 * GameGlobals.scaleY), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);

            }
            catch { }

            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\Flamethrower2");

            LoadUpgrades();
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);


            // While idle, parts[0] only animates during a shot. shootAni is cleared once its
            // AnimationPlayer.Test() is true, and the part is frozen otherwise. During an upgrade
            // it always animates.
            if (!building && !upgrading)
            {
                if (parts[0].AnimationPlayer.Test() && shootAni)
                {
                    shootAni = false;
                }
                else if (!parts[0].AnimationPlayer.Test() && shootAni)
                {
                    parts[0].Animate = true;
                }
                else
                {
                    parts[0].Animate = false;
                }
            }
            else if (upgrading)
            {
                parts[0].Animate = true;
            }

            // Spaces extra flame bursts across the wait between shots. With shotsFired at 0, 1 and
            // 2 the thresholds are 0, MSec/3 and 2·MSec/3, so at 430 a burst is added once Timer
            // passes about 0, 143 and 287. This happens only while the timer has not tested true
            // and a target exists.
            if (shotTimer.Timer > shotsFired * shotTimer.MSec / 3f && !shotTimer.Test() && target != null)
            {
                FireEffect();
            }


            // The body always animates, while parts[1] is switched on only while building or
            // upgrading.
            animate = true;
            if (upgrading || building)
            {
                parts[1].Animate = true;
            }

        }


        public override void CheckEngage()
        {
            // Drops the target when it is inactive, dead, beyond range, or flying without being
            // netted. Keep this in step with TargetHelper, so the tower never picks a target it
            // would drop at once.
            if (!target.Active || target.Dead || Globals3d.Distance3d(pos, target.Pos) > range * rangeModifier || (target.Flying && !target.netted))
            {
                target = null;
            }
        }


        public override void CheckRotAndFire(List<Mob> mobs)
        {
            // Fires only when the shot timer tests true and parts[0] is within twice maxRot of
            // fullRot. The second comparison subtracts 2π, so a heading just past the wrap point
            // still counts as aligned.
            if (shotTimer.Test() &&
                (Math.Abs(fullRot - parts[0].Rot.Z) < maxRot * 2 || Math.Abs(fullRot - Math.PI * 2 - parts[0].Rot.Z) < maxRot * 2))
            {
                StartAttack(mobs);
            }

        }

        public override void FireProjectile(List<Mob> mobs)
        {
            // The Barrel bone's origin, transformed, scaled and added to the part position, gives
            // the world-space nozzle point.
            Vector3 loc2 = parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("Barrel")) * parts[0].Scale;
            // Aims at the target's Hit bone at its real height, unlike FireEffect, which flattens
            // the point to height 3.
            Vector3 normAimPoint = Vector3.Normalize(target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale - loc2);

            // The cone opens at π/3 radians (60°) and widens by π/18 (10°) per level above 1, so
            // level 6 covers 110°.
            PassProjectile(new ConeHitArea(parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("Barrel")) * parts[0].Scale, TotalDamage, range, 1, normAimPoint, 1.0471976f + 0.17453294f * (level - 1), PassEffect));

            // One visible burst goes out with the hit. shotsFired is then reset, so Update's extra
            // bursts start again from the first third.
            FireEffect();
            // Sound is considered only when the tower's bounds are in view or alwaysDraw is set.
            // It also needs the limiter to accept another FlameThrower sound for the clip's
            // duration.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("FlameThrower", (int)sound.Duration.TotalMilliseconds))
                {
                    if (soundreduce == 0)
                    {
                        GameGlobals.soundSpawns++;
                            sound.Play(Globals.volumeSound * 0.45f, 0, 0);
                    }
                }
            }

            soundreduce = 1 - soundreduce;


            shotsFired = 0;

        }

        public virtual void FireEffect()
        {
            Vector3 loc = parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("Barrel")) * parts[0].Scale;

            Vector3 hit = target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale;
            // Height is fixed at 3, so the flames travel level wherever the target's Hit bone
            // sits.
            hit = new Vector3(hit.X, hit.Y, 3f);

            Vector3 normAimPoint = Vector3.Normalize(hit - loc);

            float largestDist = Math.Max(Math.Max(Math.Abs(loc.X), Math.Abs(loc.Y)), Math.Abs(loc.Z));

            // Flame lifetime grows by 25 per level: 325 at level 1, 450 at level 6.
            int timeOfFlame = 325 + 25 * (level - 1);
            

            // Five flames, each with its own jitter. Next(1, 500) − 250 gives −249 to 249, so X
            // and Y of the direction shift by up to about ±0.31. Z is untouched and the result is
            // not renormalized.
            PassEffect(new FlamethrowerFire(loc, normAimPoint - 
                new Vector3((Globals.rand.Next(1, 500) - 250) / 800f, (Globals.rand.Next(1, 500) - 250) / 800f, 0), timeOfFlame, 2));
            
            PassEffect(new FlamethrowerFire(loc, normAimPoint -
                new Vector3((Globals.rand.Next(1, 500) - 250) / 800f, (Globals.rand.Next(1, 500) - 250) / 800f, 0), timeOfFlame, 2)); 
            
            PassEffect(new FlamethrowerFire(loc, normAimPoint -
                new Vector3((Globals.rand.Next(1, 500) - 250) / 800f, (Globals.rand.Next(1, 500) - 250) / 800f, 0), timeOfFlame, 2));
            
            PassEffect(new FlamethrowerFire(loc, normAimPoint -
                new Vector3((Globals.rand.Next(1, 500) - 250) / 800f, (Globals.rand.Next(1, 500) - 250) / 800f, 0), timeOfFlame, 2));
            
            PassEffect(new FlamethrowerFire(loc, normAimPoint -
                new Vector3((Globals.rand.Next(1, 500) - 250) / 800f, (Globals.rand.Next(1, 500) - 250) / 800f, 0), timeOfFlame, 2));

            shotsFired++;
        }


        public override void FinishBuilding()
        {
            // Restores forward play and the looping Always, Firing and Turning clips after the
            // reversed build clip.
            reverseAnimation = false;
            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);

            base.FinishBuilding();
        }

        public override void FinishUpgrade()
        {
            // Does the same restoration as FinishBuilding, then clears swaping after the base
            // call.
            reverseAnimation = false;
            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);

            base.FinishUpgrade();

            swaping = false;
        }

        public override void ProcessUpgrade(TowerUpgrade UPGRADE)
        {
            // level rises for both kinds of upgrade, so the formula below and the level 6 check
            // see the new level.
            level++;

            //Change stats here
            if (UPGRADE == null)
            {
                // level / 5 is integer division. At levels 2 to 4, baseModifier is multiplied by
                // 1.7; at levels 5 and 6, by 2.7. Each level also scales speed by 0.88, range by
                // 1.15 and armour piercing by 2.
                baseModifier *= (1.7f + level / 5 * 1.0f);
                speedModifier *= 0.88f;
                rangeModifier *= 1.15f;

                armorPiercingModifier *= 2;

                StartUpgrading();
            }
            else
            {
                // The upgrade is added and applied between RemoveImprovements and
                // ApplyImprovements, and this branch starts no upgrade animation.
                RemoveImprovements();

                upgrades.Add(UPGRADE);
                upgrades[upgrades.Count - 1].Apply(this);

                ApplyImprovements();
            }


            // Reaching level 6 by either path sets the Steam achievement.
            if (level == 6)
            {
                GameGlobals.steamManager.SetAchievement("MAX_TOWER");
            }
        }



        public override void RotateTower()
        {

            // fullRot is the heading on the X–Y plane, while parts[0] turns toward the target
            // gradually, with maxRot as the step. CheckRotAndFire compares the two.
            fullRot = Globals.RotateTowards(new Vector2(this.Pos.X, this.Pos.Y),
                new Vector2(target.Pos.X, target.Pos.Y));

            parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);

        }

        public override void StartAttack(List<Mob> mobs)
        {
            // Attaches the muzzle effect to this tower's Barrel bone, then restarts the Firing
            // clip before the base attack runs.
            PassEffect(new PressureMuzzle(Vector3.Zero, this, "Barrel"));

            parts[0].RunClip("Firing", 9999999);

            base.StartAttack(mobs);
        }


        public override void StartBuilding()
        {
            // Building plays the Upgrade clip backwards on the body and both parts, while
            // StartUpgrading plays it forwards.
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);

            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);

            base.StartBuilding();
        }

        public override void StartUpgrading()
        {
            reverseAnimation = false;
            RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Upgrade", 9999999);

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Upgrade", 9999999);

            base.StartUpgrading();
        }

        public override void SwapModelOnUpgrade()
        {
            // The firing part's model changes only at levels 3 and 5. Other levels keep the model
            // but still replay the reversed Upgrade clip.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["FlamethrowerFiringUpgrade1"];
            }
            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["FlamethrowerFiringUpgrade2"];
            }

            reverseAnimation = true;
            RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);

            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);

            base.SwapModelOnUpgrade();
        }

        public override bool TargetHelper(Mob MOB)
        {
            // Accepts ground mobs and netted flyers, the same rule CheckEngage uses to keep a
            // target.
            if (!MOB.Flying || MOB.netted)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Left empty, so this tower does nothing in this step. Aiming is done by RotateTower on
        /// parts[0].
        /// </summary>
        public override void TurningAnimation()
        {
        }
    }
}
