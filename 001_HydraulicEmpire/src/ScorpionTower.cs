/*
 * A tower that fires pressure bullets at its current target and, on a separate cooldown, fires
 * nets at flying mobs. The constructor adds two animated parts: parts[0] is the barrel and
 * parts[1] is the turning piece, and the rest of the class indexes them in that order. Update
 * drives the barrel's Firing and Reloading clips through shootAni and reload, and polls
 * CheckForNetTarget while the net cooldown is ready. CheckForNetTarget moves the current target
 * into mainTargetHolder and aims at the net target. StartAttack then plays FiringNet, whose fire
 * event calls StartNetFiring, and StartNetFiring launches the net and restores the saved target.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class ScorpionTower : Tower
    {
        /// <summary>
        /// Set when the barrel's shot clip finishes and Reloading starts. Cleared when Reloading
        /// finishes, and then the barrel goes back to its Firing clip.
        /// </summary>
        bool reload;

        /// <summary>
        /// The order of the parts added here is fixed: barrel first, turning piece second.
        /// </summary>
        public ScorpionTower(Vector3 p, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["ScorpionTowerAlways"], p, new Vector3(2.5f, 2.5f, 3), new Vector3(0, 0, 0), new Vector3(1.0f, 1.0f, 1.0f), PASSPROJECTILE, PASSEFFECT)
        {
            normalTexture = GameGlobals.LoadedTextures["ScorpionTowerNormal"];
            specularTexture = GameGlobals.LoadedTextures["ScorpionTowerSpecular"];

            id = 10;

            damage = 3.65f;
            speed = 1050;

            // The shot interval is speed cast to int, so 1050 gives 1050.
            shotTimer = new McTimer((int)speed);

            // SetPrice runs before totalValue is copied, so the tower's total value starts at its
            // build price.
            SetPrice();
            totalValue = price;

            baseArmorPiercing = 0.5f;

            range = 17.5f;

            targetingMethod = "FlyingFirst";

            netTarget = null;

            // dims and rot are copied into new vectors, so the part does not share the tower's
            // vectors.
            parts.Add(new TowerPart(GameGlobals.LoadedModels["ScorpionTowerFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;
            parts[parts.Count - 1].RunClip("Firing", 9999999);
            parts[parts.Count - 1].noRot = true;

            parts.Add(new TowerPart(GameGlobals.LoadedModels["ScorpionTowerTurning"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;

            parts[parts.Count - 1].RunClip("Turning", 9999999);
            parts[parts.Count - 1].noRot = true;

            RunClip("Always", 9999999);

            name = "Scorpion Tower";

            attackAniTimer = new McTimer(300);

            menuPacket = new TowerMenuPackage(this, Convert.ToString(this.id), this.name);

            StartBuilding();

            reload = false;

            // A failed portrait load is swallowed, so the tower is still built without it.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\ScorpionTowerPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch { }

            // This one sound is shared by bullet shots and net shots.
            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\CannonFire2");

            LoadUpgrades();

            // This is the base net cooldown. StartAttack shortens it by 200 for each level above
            // 1.
            netTime = 3500;
            netTimer = new McTimer(netTime);
        }

        public McTimer netTimer;
        /// <summary>
        /// Throttles net-target scans to one per 200 ms tick of this timer.
        /// </summary>
        public McTimer netTargetTimer = new McTimer(200);
        int netTime;
        public Unit netTarget;
        /// <summary>
        /// Holds the normal target while target is borrowed for a net shot. StartNetFiring puts it
        /// back.
        /// </summary>
        public Unit mainTargetHolder;

        public override void Update(List<Mob> mobs,int paused)
        {
            base.Update(mobs, paused);

            if ((!building)&&(!upgrading))
            {
                // The shot clip has ended, so the barrel switches to Reloading. The name check
                // stops a clip that is already running from being restarted.
                if (parts[0].AnimationPlayer.Test() && shootAni)
                {
                    shootAni = false;

                    reload = true;

                    if (parts[0].CurrentClipName != "Reloading")
                    {
                        parts[0].reverseAnimation = false;
                        parts[0].RunClip("Reloading", 9999999);
                    }
                }

                else if (!parts[0].AnimationPlayer.Test() && shootAni)
                {
                    // The shot is still playing, so the barrel keeps animating.
                    parts[0].Animate = true;
                }

                else if (!shootAni && reload)
                {
                    // Reloading has ended. The barrel freezes on a fresh Firing clip, ready for
                    // the next StartAttack.
                    if (parts[0].AnimationPlayer.Test())
                    {
                        reload = false;

                        parts[0].Animate = false;

                        if (parts[0].CurrentClipName != "Firing")
                        {
                            parts[0].reverseAnimation = false;
                            parts[0].RunClip("Firing", 9999999);
                        }
                    }
                }

                else
                {
                    // The barrel is idle: no shot and no reload is in progress.
                    parts[0].Animate = false;
                }
            }

            else if( upgrading )
            {
                // During an upgrade the barrel plays the Upgrade clip started by StartUpgrading.
                parts[0].Animate = true;
            }

            animate = true;

            if (upgrading || building)
            {
                // The turning part is switched to animate here only while building or upgrading.
                parts[1].Animate = true;
            }

            // The net cooldown runs every frame, even while building or upgrading.
            netTimer.UpdateTimer(Globals.gameTime);

            if (netTimer.Test())
            {
                if (CurrentClipName != "Firing")
                {
                    netTargetTimer.UpdateTimer(Globals.gameTime);

                    // A scan is skipped while a net target is already held, so mainTargetHolder is
                    // not overwritten before StartNetFiring restores it.
                    if (netTargetTimer.Test() && netTarget == null)
                    {
                        CheckForNetTarget(mobs);
                        netTargetTimer.Reset();
                    }
                }
            }

            // The net launches on the FiringNet clip's fire event, so the projectile leaves in
            // time with the animation.
            if (parts[0].CurrentClipName == "FiringNet" && parts[0].AnimationPlayer.Fire())
            {
                StartNetFiring();
            }
        }

        /// <summary>
        /// Chooses the living, flying, in-range mob without NetDebuff that has the largest
        /// TravelDist. Only mobs that qualify become tempTarget, so the comparison is always
        /// between candidates. Example: A is flying, in range, with TravelDist 50; B is flying, out
        /// of range, with 80; C is on the ground with 90. A is chosen. Because the comparison is a
        /// strict &gt;, a tie keeps the earlier mob in the list. An empty list, or one with no
        /// match, leaves target unchanged.
        /// </summary>
        public virtual void CheckForNetTarget(List<Mob> mobs)
        {
            bool test = true;
            Unit tempTarget = null;

            for (int i = 0; i < mobs.Count; i++)
            {
                // The range is range * rangeModifier, measured as a 3D distance from the tower's
                // position.
                float dist = Globals3d.Distance3d(pos, mobs[i].Pos);

                if (!mobs[i].Dead)
                {
                    if (tempTarget == null || mobs[i].TravelDist > tempTarget.TravelDist)
                    {
                        if (dist <= range * rangeModifier)
                        {
                            if (mobs[i].Flying)
                            {
                                if (!mobs[i].CheckForBuff("NetDebuff"))
                                {
                                    tempTarget = mobs[i];
                                }
                            }
                        }
                    }
                }
            }

            

            if (tempTarget != null)
            {
                // The current target is saved before target is replaced, so RotateTower and
                // StartAttack aim at the net target.
                netTarget = tempTarget;
                mainTargetHolder = target;
                target = null;
                target = netTarget;
            }
        }

        public override void CheckRotAndFire(List<Mob> mobs)
        {
            if (shotTimer.Test())
            {
                // Fires only once the shot timer is ready and the barrel's Z rotation is within 2
                // * maxRot of fullRot. The second test handles wrap-around at 2π: with fullRot 6.2
                // and Rot.Z 0.05, the first difference is 6.15, but 6.2 - 6.283 - 0.05 gives
                // 0.133.
                if (Math.Abs(fullRot - parts[0].Rot.Z) < maxRot * 2 || Math.Abs(fullRot - (Math.PI * 2) - parts[0].Rot.Z) < maxRot * 2)
                {
                    StartAttack(mobs);
                }
            }
        }

        public override void FireProjectile(List<Mob> mobs)
        {
            // The spawn point is the origin of the barrel's "Barrel" bone transform, multiplied by
            // the part's scale and offset by the part's position.
            Projectile tempPro = new PressureBullet(parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("Barrel")) * parts[0].Scale, new Vector3(parts[0].Rot.X, parts[0].Rot.Y, parts[0].Rot.Z), target, TotalDamage, 1.0f, ArmorPierce, PassEffect);

            PassProjectile(tempPro);

            // The sound plays only when the tower's bounding box touches the view frustum, or when
            // alwaysDraw is set. The sound limiter must also accept another "PressureCannon" for
            // the clip's length.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("PressureCannon", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns += 1;
                    sound.Play(Globals.volumeSound * 0.35f, 0f, 0f);
                }
            }
        }

        public override void FinishBuilding()
        {
            // Every part is put back on its forward idle clip before the base finishes building.
            this.reverseAnimation = false;
            this.RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);
                
            base.FinishBuilding();
        }

        public override void FinishUpgrade()
        {
            this.reverseAnimation = false;
            this.RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);

            base.FinishUpgrade();

            // swaping is cleared only after base.FinishUpgrade has run.
            swaping = false;            
        }

        public override void RotateTower()
        {
            // fullRot is the 2D heading in the XY plane from the tower to the target.
            // CheckRotAndFire compares it with the barrel's rotation. target must not be null
            // here.
            fullRot = Globals.RotateTowards(new Vector2(this.Pos.X, this.Pos.Y), new Vector2(target.Pos.X, target.Pos.Y));

            parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);
            parts[1].Rot = Globals3d.GraduallyTurnTowards(parts[1], target.Pos, maxRot);
            
        }

        /// <summary>
        /// A net shot needs all of these: a flying target, a ready net cooldown, a target without
        /// NetDebuff, and a held net target. If any of these is missing, a bullet is fired
        /// instead.
        /// </summary>
        public override void StartAttack(List<Mob> mobs)
        {
            if(target.Flying && netTimer.Test() && !target.CheckForBuff("NetDebuff") && netTarget != null)
            {
                if(!target.CheckForBuff("NetDebuff") && netTarget != null)
                {
                    parts[0].RunClip("FiringNet", 200);
                    reload = false;
                    shootAni = true;
                    // The bullet timer is reset too, so a bullet waits a full interval after the
                    // net.
                    shotTimer.Reset((int)Speed);

                    // The cooldown shrinks by 200 per level: level 1 gives 3500, level 3 gives
                    // 3100 and level 5 gives 2700.
                    netTimer.Reset(netTime-((level-1)*200));
                }
            }
            
            else
            {
                // The muzzle effect is attached to the "Barrel" bone before the base attack runs.
                PassEffect(new PressureMuzzle(Vector3.Zero, this, "Barrel"));
                parts[0].RunClip("Firing", 9999999);
                reload = false;

                base.StartAttack(mobs);
            }

            

            
        }

        /// <summary>
        /// Plays Upgrade in reverse on the body and both parts. The constructor calls this only
        /// after both parts have been added.
        /// </summary>
        public override void StartBuilding()
        {
            this.reverseAnimation = true;
            this.RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);

            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);
            
            base.StartBuilding();
        }

        public virtual void StartNetFiring()
        {
            // Uses the same barrel-bone spawn point as FireProjectile. The net is given the
            // tower's level.
            Projectile tempPro = new NetProjectile(parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("Barrel")) * parts[0].Scale, target, level, PassEffect);

            PassProjectile(tempPro);

            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("PressureCannon", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns += 1;
                    sound.Play(Globals.volumeSound * 0.35f, 0f, 0f);
                }
            }

            // Clearing netTarget allows Update to scan again. The target saved by
            // CheckForNetTarget is then restored.
            netTarget = null;
            target = null;
            target = mainTargetHolder;
        }

        public override void StartUpgrading()
        {
            this.reverseAnimation = false;
            this.RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Upgrade", 9999999);

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Upgrade", 9999999);
            
            base.StartUpgrading();
        }

        public override void SwapModelOnUpgrade()
        {
            // The barrel model changes only at levels 3 and 5. Other levels keep the current
            // model.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["ScorpionTowerFiringUpgrade1"];
            }

            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["ScorpionTowerFiringUpgrade2"];
            }

            this.reverseAnimation = true;
            this.RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);

            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);

            base.SwapModelOnUpgrade();
        }

        public override void TurningAnimation()
        {
            // Returns immediately, so no turning-animation step runs. RotateTower turns the parts
            // directly.
            return;
        }
    }
}
