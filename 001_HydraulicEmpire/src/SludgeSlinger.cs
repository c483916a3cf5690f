/*
 * Runs an artillery tower that hits ground mobs and netted flyers, built from a body model and two
 * animated parts that share one texture set chosen by graphics quality: the barrel at parts[0] and
 * the turner at parts[1]. Each frame RotateTower turns the barrel toward the target and drives the
 * turner's clip. CheckRotAndFire waits for the shot timer and a small aiming error before calling
 * StartAttack, and FireProjectile launches a SludgeProjectile from the barrel bone. Build and
 * upgrade steps play the Upgrade clip reversed or forward on all three models, then restore the
 * looping clips.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Hydraulic_Empire
{
    class SludgeSlinger : Tower
    {
        /// <summary>
        /// Splash radius handed to every SludgeProjectile, separate from the targeting range.
        /// </summary>
        float damageRange;

        public SludgeSlinger(Vector3 p, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["SludgeSlingerAlways"], p, new Vector3(2.5f, 2.5f, 3f), new Vector3(0, 0, 0), new Vector3(1), PASSPROJECTILE, PASSEFFECT)
        {
            String quality = "";
            String pF = "SludgeSlinger";

            String file = "SludgeSlinger";
            // Quality 1.0 loads from the 256 subfolder, 0.0 from the 128 subfolder, and any other
            // value from the tower folder itself, e.g.
            // "sourceimages\Towers\SludgeSlinger\256\SludgeSlinger_diffuse".
            if (Globals.graphicQuality == 1.0f)
            {
                quality = "256\\";
            }
            else if (Globals.graphicQuality == 0.0f)
            {
                quality = "128\\";
            }

            ((SkinnedEffect)((ModelMesh)myModel.Meshes[0]).Effects[0]).Texture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF +"_diffuse");
            AddAddonTex(((SkinnedEffect)((ModelMesh)myModel.Meshes[0]).Effects[0]).Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF + "_specular");

            id = 8;
            damage = 4.2f;
            speed = 1800 + 50;
            damageRange = 6.2f;
            range = 18.2f;

            shotTimer = new McTimer((int)speed);

            // SetPrice runs before totalValue is copied from price, so the starting value equals
            // the build cost.
            SetPrice();
            totalValue = price;

            baseArmorPiercing = 0.5f;

            // Flying mobs are engaged only while netted, through CheckEngage and TargetHelper.
            hitsAir = false;

            RunClip("Always", 9999999);

            //Add parts
            //== Firing component
            parts.Add(new TowerPart(GameGlobals.LoadedModels["SludgeSlingerFiring"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            // The firing part must stay at index 0 and the turner at index 1, because Update,
            // RotateTower, FireProjectile and the clip methods address them by those indexes.
            parts[(parts.Count - 1)].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF + "_normal");
            parts[(parts.Count - 1)].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF + "_specular");
            ((TowerPart)parts[(parts.Count - 1)]).RunClip("Firing", 9999999);
            ((TowerPart)parts[(parts.Count - 1)]).noRot = true;
            //=== Turner
            parts.Add(new TowerPart(GameGlobals.LoadedModels["SludgeSlingerTurning"], p, new Vector3(dims.X, dims.Y, dims.Z), new Vector3(rot.X, rot.Y, rot.Z), scale));
            parts[(parts.Count - 1)].NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF + "_normal");
            parts[(parts.Count - 1)].SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + file + @"\" + quality + pF + "_specular");
            ((TowerPart)parts[(parts.Count - 1)]).RunClip("Turning", 9999999);
            parts[parts.Count - 1].Animate = true;
            animate = true;

            // StartBuilding has to run after both parts exist, because it plays the reversed
            // Upgrade clip on parts[0] and parts[1].
            StartBuilding();

            name = "Sludge Slinger";
            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), name);

            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\CanonFire");

            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\SludgeSlingerPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch
            { }

            LoadUpgrades();
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);

            // Outside building and upgrading, the barrel animates only while shootAni is set; once
            // AnimationPlayer.Test() returns true its animation stops and shootAni is cleared, and
            // with no shot pending it stays still.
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

            if (target == null)
            {
                parts[1].Animate = false;
            }

            animate = true;
        }

        public override void CheckEngage()
        {
            // A target is dropped when it is inactive, dead, farther than range in 3D, or flying
            // without a net; TargetHelper applies the same flying rule.
            if (!target.Active || target.Dead || Globals3d.Distance3d(pos, target.Pos) > range * rangeModifier || (target.Flying && target.netted == false))
            {
                target = null;
            }
        }

        public override void CheckRotAndFire(List<Mob> mobs)
        {
            if (shotTimer.Test())
            {
                // Fires only when the barrel's Z rotation is within 2×maxRot of fullRot. The
                // second test subtracts 2π to cover the wrap past a full turn: for fullRot 6.20
                // and barrel 0.05 the first test sees 6.15, but 6.20 − 6.283 − 0.05 gives about
                // 0.133, which passes once maxRot exceeds about 0.067.
                if (Math.Abs(fullRot - parts[0].Rot.Z) < (maxRot * 2) || Math.Abs(fullRot - 6.283185307179586476925286766559 - parts[0].Rot.Z) < (maxRot * 2))
                {
                    StartAttack(mobs);
                }
            }
        }

        public override void FireProjectile(List<Mob> mobs)
        {
            // The spawn point is the origin of the "Barrel" bone carried through its absolute
            // transform, scaled by the part's scale and added to the part's position, so the shell
            // follows the turned barrel.
            Projectile p = new SludgeProjectile(parts[0].Pos + (Vector3.Transform(Vector3.Zero, ((TowerPart)parts[0]).GetAbsoluteTransformAll("Barrel")) * parts[0].Scale), target, TotalDamage, damageRange, level, PassEffect);
            PassProjectile(p);

            // The sound plays only when the bounding box touches the view frustum or alwaysDraw is
            // set, and only if the limiter accepts another "BombFire" for the clip's length; it
            // plays at half the sound volume.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("BombFire", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound * 0.5f, 0, 0);
                }
            }
        }

        public override void FinishBuilding()
        {
            // Building left the Upgrade clip reversed, so the body and both parts are set back to
            // forward play and their looping clips before base.FinishBuilding.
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

            swaping = false;
        }

        public override void RotateTower()
        {
            if (target != null)
            {
                // fullRot is the heading to the target on the X–Y plane, which CheckRotAndFire
                // compares the barrel against.
                fullRot = Globals.RotateTowards(new Vector2(Pos.X, Pos.Y), new Vector2(target.Pos.X, target.Pos.Y));
                Vector3 origRot = parts[0].Rot;
                parts[0].Rot = Globals3d.GraduallyTurnTowards(parts[0], target.Pos, maxRot);
                origRot = parts[0].Rot - origRot;
                // The barrel turns at most maxRot per call, and the sign of the Z change picks the
                // turner's direction: positive plays the clip backwards, negative plays it
                // forwards, and zero stops it.
                if(origRot.Z > 0)
                {
                    parts[1].Animate = true;
                    parts[1].reverseAnimation = true;
                    // Speed scales with the share of maxRot actually turned: with maxRot 0.05 and
                    // 60 fps, 2π/0.05/60 ≈ 2.09, so a full step gives 7/2.09 ≈ 3.34 and half a
                    // step ≈ 1.67.
                    parts[1].AnimationSpeed = Math.Abs((origRot.Z / maxRot)) * (7f / (6.2831854820251464f / maxRot / Globals.currentFPS));
                }
                else if(origRot.Z < 0)
                {
                    parts[1].Animate = true;
                    parts[1].reverseAnimation = false;
                    parts[1].AnimationSpeed = Math.Abs((origRot.Z / maxRot)) * (7f / (6.2831854820251464f / maxRot / Globals.currentFPS));
                }
                else
                {
                    parts[1].Animate = false;
                }
            }
            else
            {
                parts[1].Animate = false;
            }
        }

        public override void StartBuilding()
        {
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
            // The firing model is swapped only on reaching levels 3 and 5; at other levels only
            // the reversed Upgrade clip is replayed.
            if (level == 3)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["SludgeSlingerFiringUpgrade1"];
            }
            else if (level == 5)
            {
                parts[0].MyModel = GameGlobals.LoadedModels["SludgeSlingerFiringUpgrade2"];
            }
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
            // The Firing clip is restarted on the barrel before base.StartAttack, so the animation
            // goes with each shot.
            parts[0].RunClip("Firing", 9999999);

            base.StartAttack(mobs);
        }

        public override bool TargetHelper(Mob MOB)
        {
            if (MOB.Flying && !MOB.netted)
            {
                return false;
            }

            return true;
        }

        public override void TurningAnimation()
        { }
    }
}
