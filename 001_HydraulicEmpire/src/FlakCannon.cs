/*
 * Defines an anti-air tower that damages its target directly instead of launching a projectile.
 * The body plays its own clip, parts[0] is the tilting firing head, and parts[1] is the turning
 * base. Every method indexes these parts in that order. RotateTower turns both parts toward the
 * target and records fullRot. CheckRotAndFire starts an attack when the shot timer is ready and
 * the head is aimed, and calls FireProjectile when the head's clip signals Fire. Building plays
 * the Upgrade clips in reverse, upgrading plays them forward, and the Finish methods restore the
 * Always, Firing and Turning clips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class FlakCannon : Tower
    {
        float aoeRange;

        public FlakCannon(Vector3 p, Object2d.PassObject PASSPROJECTILE, Object2d.PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["FlakCannonAlways"], p, new Vector3(2.5f, 2.5f, 3.0f), new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1f), PASSPROJECTILE, PASSEFFECT)
        {
            string path = "";
            string type = "FlakCannon";
            string model = "FlakCannon";
            // Texture folder by quality: 1 picks the 256 set and 0 the 128 set. Any other value
            // leaves path empty, so the textures load straight from the model folder, e.g.
            // sourceimages\Towers\FlakCannon\256\FlakCannon_diffuse.
            if (Globals.graphicQuality == 1)
            {
                path = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                path = "128\\";
            }
            
            // The first mesh must use a SkinnedEffect or this cast throws; its diffuse texture is
            // replaced and also kept as the "base" add-on texture.
            SkinnedEffect skinnedffect = (SkinnedEffect)MyModel.Meshes[0].Effects[0];
            skinnedffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_diffuse");
            AddAddonTex(skinnedffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_specular");

            id = 4;
            damage = 5.7f;

            // speed is the shot interval in milliseconds, and half of it, 250, is also the length
            // passed to the head's Firing clip.
            speed = 500;
            shotTimer = new Object2d.McTimer((int)speed);

            SetPrice();
            totalValue = price;

            aoeRange = 9.0f;

            ArmorPierce = 1.5f;

            //Firing Head
            //The turning head with an attached clip//
            parts.Add(new TowerPart(GameGlobals.LoadedModels["FlakCannonFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            // The part just added is parts[0], the firing head. Its Firing clip runs at speed / 2
            // with AnimationSpeed 2, and later calls assume this setup.
            parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_specular");
            parts[parts.Count - 1].RunClip("Firing", ((int)speed / 2));
            parts[parts.Count - 1].AnimationSpeed = 2.0f;
            parts[parts.Count - 1].noRot = true;

            //Base//
            //The spinning base of the tower//
            parts.Add(new TowerPart(GameGlobals.LoadedModels["FlakCannonTurning"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            // This second part is parts[1], the base, textured with the same normal and specular
            // maps.
            parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + model + "\\" + path + type + "_specular");
            parts[parts.Count - 1].RunClip("Turning", 9999999);
            parts[parts.Count - 1].noRot = true;

            RunClip("Always", 9999999);

            attackAniTimer = new Object2d.McTimer(900);

            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), "Flak Cannon");

            // A new tower starts in the building state, which plays the Upgrade clips in reverse
            // until FinishBuilding.
            StartBuilding();

            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\FlakCannonFiring");

            name = "Flak Cannon";
            portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\FlakCannonPortrait"),
                               new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);

            LoadUpgrades();
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);

            //Update Animations//
            if (!building && !upgrading)
            {
                // While idle, the head animates only for a pending shot. Once its clip reports
                // Test with shootAni set, animation stops and shootAni clears. Until then it
                // plays, and with no shot pending it is held still.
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
            else
            {
                // During building the head's Animate flag is left unchanged here; during upgrading
                // it plays.
                if (upgrading)
                {
                    parts[0].Animate = true;
                }
            }
            animate = true;
            if (upgrading || building)
            {
                // The base is switched on to animate only while building or upgrading.
                parts[1].Animate = true;
            }

            if (!building && !upgrading)
            {
                // The idle head tilts by PI / 7 radians on X, about 25.7 degrees; during building
                // or upgrading the tilt is zero.
                parts[0].Rot = new Vector3((float)System.Math.PI / 7.0f, parts[0].Rot.Y, parts[0].Rot.Z);
            }
            else
            {
                parts[0].Rot = new Vector3(0, parts[0].Rot.Y, parts[0].Rot.Z);
            }
        }

        public override void CheckRotAndFire(List<Mob> mobs)
        {
            // The second comparison handles wrap-around. With fullRot 6.2 and head Rot.Z 0.05 the
            // direct gap is 6.15, but 6.2 - 2π - 0.05 is about -0.13, so the attack starts if
            // maxRot is at least about 0.067.
            if (shotTimer.Test() && (System.Math.Abs(fullRot - parts[0].Rot.Z) < maxRot * 2 || System.Math.Abs(fullRot - (2 * System.Math.PI) - parts[0].Rot.Z) < maxRot * 2))
            {
                StartAttack(mobs);
            }
            else if(parts[0].AnimationPlayer.Fire())
            {
                // Damage is applied when the head's restarted Firing clip signals Fire, not when
                // StartAttack runs.
                FireProjectile(mobs);
            }
        }

        public override void FireProjectile(List<Mob> mobs)
        {
            int particleNum = 3;

            // Transforming the origin by the target's Hit bone transform gives that bone's offset,
            // which is scaled by the target's scale and added to its position.
            Vector3 particleSpawnpoint = target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale;

            for (int i = 0; i < particleNum; i ++)
            {
                // Each of the three bursts is jittered per axis by (Next(1,100) - 50) / 40,
                // between -1.225 and 1.225. It is also shifted by -Dims.Y on Y and +Dims.Z on Z.
                PassEffect(new FlakExplosion(particleSpawnpoint + new Vector3(0 + (float)(Globals.rand.Next(1, 100) - 50) / 40, -target.Dims.Y + (float)(Globals.rand.Next(1, 100) - 50) / 40, target.Dims.Z + (float)(Globals.rand.Next(1, 100) - 50) / 40)));
            }

            // The sound plays only when the tower's bounding box is at least partly inside the
            // view frustum, or alwaysDraw is set, and the limiter accepts it.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("FlakCannonFiring", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * 0.75f, 0, 0);
                }
            }

            // The main target takes TotalDamage with baseArmorPiercing; the splash below uses the
            // plain damage field with no armor piercing.
            target.TakeDamage(TotalDamage, baseArmorPiercing, 0);

            float deltaX = 0;

            for (int i = 0; i < mobs.Count; i ++)
            {
                if (mobs[i] != target)
                {
                    deltaX = Globals.GetDistance(new Vector2(target.Pos.X, target.Pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));

                    // Splash reaches only other flying mobs within aoeRange of the target in the
                    // XY plane. It falls linearly from 0.9 to 0.2 of damage: at 4.5 units,
                    // percentage is 0.5 and the hit is (0.35 + 0.2) * 5.7 = 3.135.
                    if (deltaX < aoeRange && mobs[i].Flying)
                    {
                        float percentage = 1.0f - deltaX / aoeRange;
                        float damageDealt = (percentage * 0.7f + 0.2f) * damage;
                        mobs[i].TakeDamage(damageDealt, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Clears reverse playback on the body and both parts and restarts their working clips
        /// before the base class finishes building. The head gets the same speed / 2 Firing length
        /// and AnimationSpeed 2 as in the constructor.
        /// </summary>
        public override void FinishBuilding()
        {

            //Animation Stuffs//
            reverseAnimation = false;
            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", ((int)speed / 2));
            parts[0].AnimationSpeed = 2.0f;

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);
            base.FinishBuilding();
        }
        /// <summary>
        /// Same clip reset as FinishBuilding, with swaping cleared only after the base upgrade has
        /// finished.
        /// </summary>
        public override void FinishUpgrade()
        {
            reverseAnimation = false;
            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", ((int)speed / 2));
            parts[0].AnimationSpeed = 2.0f;


            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);

            base.FinishUpgrade();
            swaping = false;
        }

        public override void RotateTower()
        {
            // fullRot is the heading from tower to target in the XY plane, which CheckRotAndFire
            // compares with the head's Z rotation.
            fullRot = Globals.RotateTowards(new Vector2(pos.X, pos.Y), new Vector2(target.Pos.X, target.Pos.Y));

            // Head and base each turn toward the target through GraduallyTurnTowards with the same
            // maxRot step.
            parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);
            parts[1].Rot = Globals3d.GraduallyTurnTowards(parts[1], target.Pos, maxRot);
        }
        public override void StartAttack(List<Mob> mobs)
        {
            // Restarting the Firing clip here means the Fire signal checked in CheckRotAndFire
            // comes from this new shot.
            parts[0].RunClip("Firing", ((int)speed / 2));
            base.StartAttack(mobs);
        }
        /// <summary>
        /// Building plays each Upgrade clip in reverse at AnimationSpeed 1, while StartUpgrading
        /// plays the same clips forward.
        /// </summary>
        public override void StartBuilding()
        {
           reverseAnimation = true;
           RunClip("Upgrade", 9999999);

           parts[0].reverseAnimation = true;
           parts[0].RunClip("Upgrade", 9999999);
           parts[0].AnimationSpeed = 1f;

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
            parts[0].AnimationSpeed = 1f;

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Upgrade", 9999999);

            base.StartUpgrading();
        }

        public override void SwapModelOnUpgrade()
        {
            // The head model changes only on reaching level 3 or 5; in every case the Upgrade
            // clips then play in reverse.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["FlakCannonUpgrade1"];
            }
            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["FlakCannonUpgrade2"];
            }
            reverseAnimation = true;
            RunClip("Upgrade", 9999999);

            parts[0].reverseAnimation = true;
            parts[0].RunClip("Upgrade", 9999999);
            parts[0].AnimationSpeed = 1f;


            parts[1].reverseAnimation = true;
            parts[1].RunClip("Upgrade", 9999999);
            base.SwapModelOnUpgrade();
        }

        /// <summary>
        /// Only flying mobs can be targeted, matching the splash rule in FireProjectile.
        /// </summary>
        public override bool TargetHelper(Mob MOB)
        {
            if (MOB.Flying)
                return true;

            return false;
        }

        /// <summary>
        /// Left empty; aiming is done in RotateTower.
        /// </summary>
        public override void TurningAnimation()
        {

        }

    }
}
