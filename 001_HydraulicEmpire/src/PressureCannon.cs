/*
 * Pressure-cannon tower made of a static body and two parts. The barrel, parts[0], turns to aim
 * and plays firing and reloading clips; the second part, parts[1], loops a Turning clip. Update
 * runs the base logic, then moves the barrel through firing, reloading and rest states keyed on
 * shootAni and reload. Shots launch a PressureBullet from the barrel's BarrelBase bone. Building
 * plays the Upgrade clip backwards on all three models; upgrading plays it forwards, swaps the
 * barrel model at levels 3 and 5, then plays it backwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class PressureCannon : Tower
    {
        /// <summary>
        /// Set once the firing clip has finished and the reload clip has started; cleared when the
        /// reload clip ends or a new shot begins.
        /// </summary>
        bool reload;

        public PressureCannon(Vector3 p, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["PressureCannonAlways"], p, new Vector3(2.5f, 2.5f, 3f), new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), PASSPROJECTILE, PASSEFFECT)
        {
            normalTexture = GameGlobals.LoadedTextures["PressureCannonNormal"];
            specularTexture = GameGlobals.LoadedTextures["PressureCannonSpecular"];
            // id 3 must be set before SetPrice and LoadUpgrades, which both look it up; totalValue
            // then starts at the price just read.
            id = 3;
            damage = 8.65f;
            speed = 1550;
            // Rebuilt because the base created it from its default 1000 ms interval.
            shotTimer = new McTimer((int)speed);
            SetPrice();
            totalValue = price;
            baseArmorPiercing = 3.25f;
            range = 16.5f;
            targetingMethod = "HighestHealth";

            // parts[0] is the barrel: RotateTower turns it and FireProjectile shoots from it.
            parts.Add(new TowerPart(GameGlobals.LoadedModels["PressureCannonFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;
            parts[parts.Count - 1].RunClip("Firing", 9999999);
            parts[parts.Count - 1].noRot = true;

            // parts[1] runs the Turning clip; the empty TurningAnimation override leaves its speed
            // to the clip.
            parts.Add(new TowerPart(GameGlobals.LoadedModels["PressureCannonTurning"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = normalTexture;
            parts[parts.Count - 1].SpecularTexture = specularTexture;
            parts[parts.Count - 1].RunClip("Turning", 9999999);
            parts[parts.Count - 1].noRot = true;
            
            RunClip("Always", 9999999);
            attackAniTimer = new McTimer(300); 
            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), "Pressure Cannon"); 
            // Runs after both parts exist, because it plays clips on parts[0] and parts[1].
            StartBuilding();
            reload = false;
            name = "Pressure Cannon";
            portrait = new Animated2d(
                Globals.content.Load<Texture2D>("2d/Towers/Portraits/PressureCannonPortrait"),
                new Vector2(0f, 0f),
                new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY),
                new Vector2(192, 185),
                Color.White
            );
            sound = Globals.content.Load<SoundEffect>("Audio/Sounds/Towers/CannonFire2");
            // Saved improvements are applied last, once every base stat is set.
            LoadUpgrades();
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);
            if (!building && !upgrading)
            {
                // While shootAni is set, the Firing clip plays; once it finishes, the barrel moves
                // to Reloading. After Reloading ends, the barrel stops with Firing loaded for the
                // next shot, and otherwise it stays still.
                if (parts[0].AnimationPlayer.Test() && shootAni)
                {
                    shootAni = false;
                    reload = true;
                    // The guard keeps a clip that is already running from restarting.
                    if (parts[0].CurrentClipName != "Reloading")
                    {
                        parts[0].reverseAnimation = false;
                        parts[0].RunClip("Reloading", 9999999);
                    }
                }
                else if (!parts[0].AnimationPlayer.Test() && shootAni)
                {
                    parts[0].Animate = true;
                }
                else if (!shootAni && reload)
                {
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
                    parts[0].Animate = false;
                }
            }
            else if (upgrading)
            {
                // During an upgrade the barrel plays its Upgrade clip.
                parts[0].Animate = true;
            }
            // Forced on every update so the body's Always clip keeps playing.
            animate = true;
            if (upgrading || building)
            {
                parts[1].Animate = true;
            }
        }

        public override void CheckRotAndFire(List<Mob> mobs)
        {
            // Same test as the base, but against the barrel's rotation, since only parts[0] turns.
            if (shotTimer.Test() && (Math.Abs(fullRot - parts[0].Rot.Z) < maxRot * 2 || Math.Abs((fullRot) - (Math.PI * 2) - parts[0].Rot.Z) < maxRot * 2))
            {
                StartAttack(mobs);
            }
        }

        public override void FireProjectile(List<Mob> mobs)
        {
            // The spawn point is the origin carried through the BarrelBase bone's absolute
            // transform, scaled by the part's scale and offset by its position; the bullet takes
            // the barrel's rotation, damage and armour piercing.
            Projectile addMe = new PressureBullet(parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("BarrelBase")) * parts[0].Scale, new Vector3(parts[0].Rot.X, parts[0].Rot.Y, parts[0].Rot.Z), target, TotalDamage, 1, ArmorPierce, PassEffect);
            PassProjectile(addMe);
            // Sound plays only if the bounding box meets the view frustum or alwaysDraw is set,
            // and the limiter accepts another PressureCannon sound for the clip's length; it plays
            // at 35% of the sound volume.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("PressureCannon", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * .35f, 0, 0);
                }
            }
        }

        public override void FinishBuilding()
        {
            // Restores the looping clips forwards on the body and both parts before the base
            // clears building.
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
            reverseAnimation = false;
            RunClip("Always", 9999999);
            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);
            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);
            base.FinishUpgrade();
            // Cleared here because the base hook resets only upgrading; left set, the next upgrade
            // would skip the swap.
            swaping = false;
        }

        public override void RotateTower()
        {
            fullRot = Globals.RotateTowards(new Vector2(this.Pos.X, this.Pos.Y), new Vector2(target.Pos.X, target.Pos.Y));
            // Only the barrel turns; the body's rot stays as it is.
            parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);
        }

        public override void StartAttack(List<Mob> mobs)
        {
            // The muzzle effect and a fresh Firing clip start before base.StartAttack sets
            // shootAni and fires.
            PassEffect(new PressureMuzzle(Vector3.Zero, this, "Barrel"));
            parts[0].RunClip("Firing", 9999999);
            reload = false;
            base.StartAttack(mobs);
        }

        public override void StartBuilding()
        {
            // Building plays the Upgrade clip backwards on the body and both parts.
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
            // The barrel model changes only at levels 3 and 5; at other levels the clips replay on
            // the current model.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["PressureCannonUpgrade1"];
            }
            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["PressureCannonUpgrade2"];
            }
            // Playing Upgrade backwards after the swap undoes the first half; Tower.Update calls
            // FinishUpgrade when this clip ends.
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);
            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);
            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);
            base.SwapModelOnUpgrade();
        }

        /// <summary>
        /// Left empty so the base does not set the speed of parts[1] from the turn amount.
        /// </summary>
        public override void TurningAnimation()
        {

        }
    }
}
