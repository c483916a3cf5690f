/*
 * A lightning tower built from a base model that loops its "Always" clip, plus two TowerPart
 * children. parts[0] plays "Firing" and aims at the target, and parts[1] plays "Turning".
 * Building, upgrading and model swaps replay "Upgrade" on all three models: reversed for building
 * and swaps, forward for upgrades. The Finish methods restore the looping clips afterwards. Firing
 * happens in two steps. CheckRotAndFire restarts the firing clip once the shot timer is ready and
 * the aim is close enough. A later Fire() signal from parts[0]'s animation then spawns the bolt
 * through PassProjectile. Every method indexes parts[0] and parts[1], so the order in which the
 * constructor adds them matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class TeslaTower : Tower
    {
        private float aoeRange;

        public TeslaTower(Vector3 p,
            PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["TeslaTowerAlways"], p,
            new Vector3(2.5f, 2.5f, 3f), new Vector3(0, 0, 0), new Vector3(1),
            PASSPROJECTILE, PASSEFFECT)
        {
            string texQuality = "";
            string name = "TeslaTower";
            string nameTwo = "TeslaTower";
            // Quality 1 reads textures from the "256" folder and quality 0 from "128". Other
            // values use the full-size folder. For example, quality 1 gives
            // "sourceimages\\Towers\\TeslaTower\\256\\TeslaTower_diffuse".
            if (Globals.graphicQuality == 1)
            {
                texQuality = "256\\";

            }
            else if (Globals.graphicQuality == 0)
            {
                texQuality = "128\\";
            }
            SkinnedEffect main = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            main.Texture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_diffuse");
            AddAddonTex(main.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_specular");

            id = 9;
            damage = 9.25f;
            speed = 1375;
            // The shot timer length equals speed, so shots are spaced by the same 1375 that also
            // sets the firing clip length.
            shotTimer = new McTimer((int)(speed));
            SetPrice();
            // Reads price, so it must follow SetPrice.
            totalValue = price;
            aoeRange = 8;
            ArmorPierce = 1.75f;

            // parts[0] is the firing model, sharing the base's dims, rotation and scale.
            parts.Add(new TowerPart(GameGlobals.LoadedModels["TeslaTowerFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), rot, scale));
            parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_specular");
            // The firing clip is given half the shot interval and played at double speed.
            parts[parts.Count - 1].RunClip("Firing", (int)speed / 2);
            parts[parts.Count - 1].AnimationSpeed = 2f;
            parts[parts.Count - 1].noRot = true;

            // parts[1] is the turning model.
            parts.Add(new TowerPart(GameGlobals.LoadedModels["TeslaTowerTurning"], p, new Vector3(dims.X, dims.Y, dims.Z), rot, scale));
            parts[parts.Count - 1].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_normal");
            parts[parts.Count - 1].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + nameTwo + "\\" + texQuality + name + "_specular");
            parts[parts.Count - 1].RunClip("Turning", 9999999);
            parts[parts.Count - 1].noRot = true;

            RunClip("Always", 9999999);

            attackAniTimer = new McTimer(900);

            // Reuses name as the display name only after every texture path that needed
            // "TeslaTower" has been built.
            name = "Tesla Tower";
            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), name);
            // Runs last in construction because it indexes parts[0] and parts[1]. The tower
            // therefore starts in the reversed "Upgrade" clip.
            StartBuilding();

            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\Tesla");

            portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\TeslaTowerPortrait"), new Vector2(0, 0), new Vector2(150*GameGlobals.scaleX, 150*GameGlobals.scaleY), new Vector2(192, 185), Color.White);

            LoadUpgrades();
        }



        /// <summary>
        /// After the base update, drives parts[0] only while idle-ready (not building or
        /// upgrading). It animates while shootAni is set and stops and clears shootAni once its
        /// AnimationPlayer.Test() returns true. While upgrading it always animates. The base model
        /// animates every frame, and parts[1] animates only during building or upgrading.
        /// </summary>
        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);



            if (!building && !upgrading)
            {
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

            animate = true;

            if (upgrading || building)
            {
                parts[1].Animate = true;
            }
            // Zeroes parts[0]'s X rotation each frame, keeping only the Y and Z turn.
            parts[0].Rot = new Vector3(0, parts[0].Rot.Y, parts[0].Rot.Z);
        }

        public override void CheckRotAndFire(List<Mob> mobs)
        {
            // Accepts the aim if Rot.Z is within 2·maxRot of fullRot, either directly or after
            // subtracting 2π. For example, fullRot 6.2 against Rot.Z 0 gives 6.2 directly but
            // about 0.083 wrapped, so it passes whenever 2·maxRot exceeds 0.083.
            if (shotTimer.Test() && (System.Math.Abs(fullRot - parts[0].Rot.Z) < maxRot*2 || (System.Math.Abs(fullRot - System.Math.PI * 2 - parts[0].Rot.Z)) < maxRot*2))
            {
                StartAttack(mobs);
            }
            else if (parts[0].AnimationPlayer.Fire())
            {
                FireProjectile(mobs);
            }
        }

        public override void FireProjectile(List<Mob> mobs)
        {
            // The bolt starts at the origin of parts[0]'s "Barrel" bone, scaled and offset by
            // parts[0].Pos. The last argument uses integer division: level 1 or 2 gives 1, 3 or 4
            // gives 2, and 5 gives 3.
            Projectile p = new TeslaBolt(parts[0].Pos + Vector3.Transform(Vector3.Zero, parts[0].GetAbsoluteTransformAll("Barrel")) * parts[0].Scale,
                new Vector3(parts[0].Rot.X, parts[0].Rot.Y, parts[0].Rot.Z), target, TotalDamage, 1, ArmorPierce,
                PassEffect, PassProjectile, 1 + System.Math.Max((level - 1) / 2, 0));
            PassProjectile(p);

            // The sound is considered only if the bounding box touches the view frustum or
            // alwaysDraw is set.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                // The limiter, keyed "TeslaShock" with the clip's length in milliseconds, decides
                // whether to play. Accepted plays are counted and played at 65% of the sound
                // volume.
                if (Globals.soundLimiter.AddSound("TeslaShock", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * .65f, 0, 0);
                }
            }
        }

        /// <summary>
        /// Restores the forward looping clips, with parts[0] back at double speed, before the base
        /// finishes building.
        /// </summary>
        public override void FinishBuilding()
        {
            reverseAnimation = false;

            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", (int)speed / 2);
            parts[0].AnimationSpeed = 2f;

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);
            base.FinishBuilding();
        }

        public override void FinishUpgrade()
        {
            reverseAnimation = false;

            RunClip("Always", 9999999);

            parts[0].reverseAnimation = false;
            parts[0].RunClip("Firing", (int)speed / 2);
            parts[0].AnimationSpeed = 2;

            parts[1].reverseAnimation = false;
            parts[1].RunClip("Turning", 9999999);
            base.FinishUpgrade();

            // Cleared only after the base upgrade has finished.
            swaping = false;
        }

        public override void RotateTower()
        {

            // fullRot is the heading in the XY plane that CheckRotAndFire compares against.
            fullRot = Globals.RotateTowards(new Vector2(this.Pos.X, Pos.Y), new Vector2(target.Pos.X, target.Pos.Y));

            // Both parts turn by at most maxRot per call.
            parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);

            parts[1].Rot = Globals3d.GraduallyTurnTowards(parts[1], target.Pos, maxRot);
        }

        public override void StartAttack(List<Mob> mobs)
        {
            // Restarts the firing clip so its Fire() signal can later spawn the bolt.
            parts[0].RunClip("Firing", (int)speed / 2);
            base.StartAttack(mobs);
        }

        /// <summary>
        /// Plays "Upgrade" reversed on all three models. parts[0] drops to speed 1 because the
        /// firing clip had left it at 2.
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

        /// <summary>
        /// Same as StartBuilding but plays forward.
        /// </summary>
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
            // Only levels 3 and 5 change the firing model. Other levels keep it but still replay
            // the reversed "Upgrade" clip.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["TeslaTowerFiringUpgrade1"];
            }
            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["TeslaTowerFiringUpgrade2"];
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

        public override bool TargetHelper(Mob MOB)
        {
            // Accepts every mob as a target.
            return true;
        }

        /// <summary>
        /// Empty override, so calls do nothing for this tower.
        /// </summary>
        public override void TurningAnimation()
        {
            
        }

    }
}
