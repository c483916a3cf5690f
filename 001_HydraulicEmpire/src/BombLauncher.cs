/*
 * A ground-only splash tower built from three animated models: the base, a firing part (parts[0])
 * that rotates toward the target, and a turning part (parts[1]) whose clip plays while the turret
 * turns. Each frame Update sets animation state and the blast radius, RotateTower turns parts[0],
 * and CheckRotAndFire starts an attack when the shot timer and aim allow. FireProjectile then
 * launches a Bomb and plays the firing sound. Building and upgrading play the "Upgrade" clip,
 * reversed for building and for model swaps and forward for upgrading. The Finish methods restore
 * the normal looping clips. ProcessUpgrade takes either a plain level-up or an XML upgrade object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hydraulic_Empire
{
    class BombLauncher : Tower
    {
        /// <summary>
        /// Blast radius given to each Bomb. Update recomputes it every frame from baseDamageRange
        /// and level.
        /// </summary>
        float damageRange;
        float baseDamageRange;//base range explosion radius, unaffected by upgrades
        public BombLauncher(Vector3 p, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["BombLauncherAlways"], p, new Vector3(2.5f, 2.5f, 3), new Vector3(0, 0, 0), new Vector3(1f), PASSPROJECTILE, PASSEFFECT)
        {
            //texture
            string quality = "";
            string id = "BombLauncher";
            string folder = "BombLauncher";
            // Quality 1 loads from the 256 folder and quality 0 from the 128 folder. Any other
            // value loads from the folder itself.
            if (Globals.graphicQuality == 1)
            {
                quality = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                quality = "128\\";
            }
            // The model's first mesh effect must be a SkinnedEffect, or this cast throws.
            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_diffuse");
            AddAddonTex(effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_specular");
            this.id = 2;
            damage = 11.6f;
            // The interval in milliseconds between shots, used to build shotTimer.
            speed = 1850;//ms
            baseDamageRange = 6.5f;
            damageRange = baseDamageRange;
            range = 16.2f;
            shotTimer = new McTimer((int)speed);
            SetPrice();
            totalValue = price;
            baseArmorPiercing = .5f;
            hitsAir = false;
            RunClip("Always", 9999999);

            // The order of parts matters: Update, RotateTower and the clip methods reach the
            // firing part as parts[0] and the turning part as parts[1].
            parts.Add(new TowerPart(GameGlobals.LoadedModels["BombLauncherFiring"],
                                p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_specular");
            parts[parts.Count - 1].RunClip("Firing", 9999999);
            parts[parts.Count - 1].noRot = true;

            parts.Add(new TowerPart(GameGlobals.LoadedModels["BombLauncherTurning"],
                                p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + folder + "\\" + quality + id + "_specular");
            parts[parts.Count - 1].RunClip("Turning", 9999999);
            parts[parts.Count - 1].Animate = true;
            //building
            animate = true;
            StartBuilding();

            // The id is passed as the string "2". TowerMenuPackage matches it against the Tower id
            // attribute in Towers.xml.
            menuPacket = new TowerMenuPackage(this, Convert.ToString(this.id), "Bomb Launcher");
            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\CanonFire");
            name = "Bomb Launcher";
            portrait = new Animated2d(
            Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\BombLauncherPortrait"),
            new Vector2(0, 0),
            new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY),
            new Vector2(192, 185), Color.White);
            LoadUpgrades();
        }
        public override void Update(List<Mob> mobs, int paused)//1 time update function, runs before checkengage
        {
            base.Update(mobs, paused);
            // Each level past the first adds 0.4 to the radius. Level 1 gives 6.5 and level 3
            // gives 7.3.
            damageRange = baseDamageRange + (.4f * (level - 1));
            if (!building && !upgrading)
            {
                // While a shot's animation is pending (shootAni), the firing part animates until
                // its player's Test() turns true. Then the part stops and shootAni clears, so each
                // shot plays the clip once.
                if (parts[0].AnimationPlayer.Test() && shootAni)
                {
                    parts[0].Animate = false;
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
            // With no target, the turning part stops even if RotateTower set it moving earlier.
            if (target == null)
            {
                parts[1].Animate = false;
            }
            animate = true;
        }
        public override void CheckEngage()//checks if current target is still valid if not sets it to null
        {
            // Reads target with no null check, so it must be called only while a target is set. A
            // target is dropped when inactive, dead, beyond range, or flying without being netted.
            if (!target.Active || target.Dead || Globals3d.Distance3d(pos, target.Pos) > range * rangeModifier || (target.Flying && !target.netted))
                target = null;
        }
        public override void CheckRotAndFire(List<Mob> mobs)//fires when the turret is turned close enough to the target
        {
            // Aim passes when the firing part's Z rotation is within 2×maxRot of fullRot. The
            // fullRot − 2π test covers wrap-around. With fullRot 6.2, rotation 0.05 and maxRot
            // 0.1, the plain difference 6.15 fails, but |6.2 − 6.283 − 0.05| ≈ 0.13 < 0.2 passes.
            if (shotTimer.Test() && (Math.Abs(fullRot - parts[0].Rot.Z) < maxRot*2 || Math.Abs(fullRot - Math.PI * 2 - parts[0].Rot.Z) < maxRot * 2))
            {
                StartAttack(mobs);
            }
        }
        public override void FireProjectile(List<Mob> mobs)
        {
            // The bomb starts 0.5 above the tower and carries the current damageRange. It gets
            // PassEffect so it can spawn its own effects.
            Projectile helper = new Bomb(new Vector3(pos.X, pos.Y, pos.Z + .5f), target, TotalDamage, damageRange, 1, PassEffect);
            PassProjectile(helper);
            // Sound plays only when the tower is at least partly in view or alwaysDraw is set. The
            // limiter must also accept "BombFire" for the clip's length, and the volume is half
            // the sound setting.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("BombFire", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * .5f, 0, 0);
                }
            }
        }
        public override void FinishBuilding()
        {
            reverseAnimation = false;
            RunClip("Always", 9999999);
            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", 9999999);
            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);
            // Clips are reset to forward looping before the base class finishes building.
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
            // swaping is cleared only after the base upgrade finish has run.
            swaping = false;
        }
        public override void ProcessUpgrade(TowerUpgrade UPGRADE)
        {
            // level is raised before either branch, so the level-up formula and the level 6 check
            // use the new level.
            level++;
            if (UPGRADE == null)
            {
                // A plain level-up multiplies the stat modifiers. Damage is multiplied by 1.65 +
                // level/5, speed by 0.9, range by 1.1, and armor piercing by 2.
                baseModifier *= 1.65f + (level / 5 * 1f);
                speedModifier *= .9f;
                rangeModifier *= 1.1f;
                armorPiercingModifier *= 2;
                StartUpgrading();
            }
            else
            {
                // Sector improvements are removed before the upgrade changes stats and re-applied
                // afterward. The applied upgrade is also kept in upgrades.
                RemoveImprovements();
                upgrades.Add(UPGRADE);
                upgrades[upgrades.Count - 1].Apply(this);
                ApplyImprovements();
            }
            // Either branch can reach level 6 and unlock the Steam achievement.
            if (level == 6)
            {
                GameGlobals.steamManager.SetAchievement("MAX_TOWER");
            }
        }
        public override void RotateTower()//rotates the tower
        {
            if (target != null)
            {
                // fullRot is the target bearing in the XY plane. CheckRotAndFire compares the
                // firing part's rotation against it.
                fullRot = Globals.RotateTowards(new Vector2(Pos.X, Pos.Y), new Vector2(target.Pos.X, target.Pos.Y));
                // The rotation is saved before turning so the change made this frame can be
                // measured.
                Vector3 difference = parts[0].Rot;

                parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);

                difference = parts[0].Rot - difference;
                // A positive change plays the turning clip reversed, a negative one forward, and
                // none stops it.
                if (difference.Z > 0)
                {
                    parts[1].Animate = true;
                    parts[1].reverseAnimation = true;
                    // Clip speed grows with the fraction of the maximum turn made this frame. With
                    // maxRot 0.05 at 60 FPS, a full 0.05 turn gives 1 × 7 / ((2π/0.05)/60) ≈ 3.34.
                    parts[1].AnimationSpeed = (float)Math.Abs(difference.Z / maxRot) * (7f / (((MathHelper.TwoPi) / maxRot) / Globals.currentFPS));
                }
                else if (difference.Z < 0)
                {
                    parts[1].Animate = true;
                    parts[1].reverseAnimation = false;
                    parts[1].AnimationSpeed = (float)Math.Abs(difference.Z / maxRot) * (7f / (((MathHelper.TwoPi) / maxRot) / Globals.currentFPS));
                }
                else
                {
                    parts[1].Animate = false;
                }

            }
            else
                parts[1].Animate = false;
        }
        public override void StartBuilding()
        {
            // Building plays the "Upgrade" clip backward on all three models.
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
            // Upgrading plays the same clip forward.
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
            // Only levels 3 and 5 swap the firing model. The reversed "Upgrade" clip then plays on
            // every model.
            if (level == 3)
                parts[0].MyModel = GameGlobals.LoadedModels["BombLauncherFiringUpgrade1"];
            else if (level == 5)
                parts[0].MyModel = GameGlobals.LoadedModels["BombLauncherFiringUpgrade2"];
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);
            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);
            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);
            base.SwapModelOnUpgrade();
        }
        public override void StartAttack(List<Mob> mobs)
        {
            // The firing clip restarts before the base attack runs.
            parts[0].RunClip("Firing", 9999999);
            base.StartAttack(mobs);
        }
        public override bool TargetHelper(Mob MOB)
        {
            // Ground mobs are always valid, and flying ones only when netted. This is the same
            // rule CheckEngage uses to drop a target.
            if (!MOB.Flying || MOB.netted)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Left empty: RotateTower drives the turning animation.
        /// </summary>
        public override void TurningAnimation()
        {
        }

    }
}
