/*
 * A stationary ground tower that attaches an acid debuff to a mob instead of firing projectiles.
 * The constructor chooses texture folders by graphics quality, sets the tower's stats, puts it
 * into building mode and loads its upgrades. Each cycle, FindTarget picks a living, in-range,
 * non-flying mob that does not already have the debuff. When the shot timer elapses,
 * CheckRotAndFire calls StartAttack, which adds an AcidDebuff, may play a rate-limited sound, then
 * clears the target and restarts the timer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class AcidTrap : Tower
    {
        public AcidTrap(Vector3 p, PassObject PASSPROJECTILE, PassObject PASSEFFECT)
            : base(GameGlobals.LoadedModels["AcidTrap"], p, new Vector3(2.5f, 2.5f, 3), new Vector3(0, 0, 0), new Vector3(1, 1, 1), PASSPROJECTILE, PASSEFFECT)
        {
            // Quality 1 reads from the 256 subfolder and quality 0 from the 128 subfolder; any
            // other value reads from the tower folder itself, for example
            // sourceimages\Towers\AcidTrap\AcidTrap_diffuse.
            string qSufix = "";
            string floor = "AcidTrap";
            string fsound = "AcidTrap";
            if (Globals.graphicQuality == 1)
            {
                qSufix = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                qSufix = "128\\";
            }
            // The cast assumes the first mesh uses a SkinnedEffect; if it does not, the cast
            // throws an InvalidCastException.
            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + fsound + "\\" + qSufix + floor + "_diffuse");
            AddAddonTex(effect.Texture, "base");
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + fsound + "\\" + qSufix + floor + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Towers\\" + fsound + "\\" + qSufix + floor + "_specular");

            id = 6;
            damage = 4.9f;
            speed = 200f;
            // The timer period comes from speed at this point, so 200f gives McTimer(200); a later
            // change to speed does not change this timer.
            shotTimer = new McTimer((int)speed);
            SetPrice();
            // This must follow SetPrice, because totalValue starts at the price that SetPrice
            // computes.
            totalValue = price;
            impassible = false;
            range = 2.75f;
            RunClip("Always", 9999999);
            attackAniTimer = new McTimer(900);
            menuPacket = new TowerMenuPackage(this, Convert.ToString(id), "Acid Trap");
            
            //Start the tower in building mode
            StartBuilding();

            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Towers\\AcidTrap");

            name = "Acid Trap";
            portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\AcidTrapPortrait"),
                new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            
            LoadUpgrades();
        }
        public override void CheckRotAndFire(List<Mob> mobs)
        {
            // Only the timer controls attacks; there is no aiming step, because RotateTower does
            // nothing for this tower.
            if (shotTimer.Test())
            {
                StartAttack(mobs);
            }
        }
        public override void FindTarget(List<Mob> mobs)
        {
            bool available = true;
            Unit tempTarget = null;
            // The scan runs in list order and stops at the first mob that qualifies, so tempTarget
            // is still null at every TravelDist test and the first qualifying mob is chosen.
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead)
                {
                    if (tempTarget == null || mobs[i].TravelDist > tempTarget.TravelDist)
                    {
                        // Range scales with rangeModifier: with range 2.75 and a modifier of 1.2,
                        // mobs up to 3.3 units away qualify.
                        if (Globals3d.Distance3d(pos, mobs[i].Pos) <= (range * rangeModifier))
                        {
                            if (!mobs[i].Flying)
                            {
                                available = true;
                                // This compares the exact runtime type name, so only Tinker itself
                                // is checked, not subclasses; a Tinker whose assignment is not
                                // null is skipped.
                                if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Tinker")
                                {
                                    Tinker test = (Tinker)mobs[i];
                                    if (test.assignment != null)
                                    {
                                        available = false;
                                    }
                                }
                                // Mobs that already carry AcidDebuff are passed over, so each
                                // attack goes to a mob without the debuff.
                                if (mobs[i].CheckForBuff("AcidDebuff"))
                                {
                                    available = false;
                                }
                                if (available)
                                {
                                    tempTarget = mobs[i];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // If no mob qualifies, target becomes null.
            target = tempTarget;
        }
        public override void FireProjectile(List<Mob> mobs)
        {
            // Damage goes straight to target; no projectile object is created.
            target.TakeDamage((TotalDamage), 0.0f, 0);
        }

        public override void FinishBuilding()
        {
            base.FinishBuilding();
        }
        public override void FinishUpgrade()
        {            
            base.FinishUpgrade();
        }
        public override void RotateTower()
        {
        }
        public override void StartAttack(List<Mob> mobs)
        {
            // This expects FindTarget to have set target. The debuff never stacks: a target that
            // already has AcidDebuff gets nothing, but the timer still resets below.
            if (!target.CheckForBuff("AcidDebuff"))
            {
                target.AddBuff(new AcidDebuff(target, level, TotalDamage));
                // The limiter is keyed by "AcidPuddle" and the clip length in milliseconds. Only
                // when it accepts the sound is the spawn counted and the clip played at half the
                // sound volume.
                if (Globals.soundLimiter.AddSound("AcidPuddle", (int)sound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    sound.Play(Globals.volumeSound*.5f, 0, 0);
                }
            }
            // Clearing target means FindTarget must choose a new target before the next attack.
            target = null;
            shotTimer.Reset();
        }
        public override void StartBuilding()
        {
            base.StartBuilding();

        }
        public override void StartUpgrading()
        {
            // Any upgrade state ends at once; no upgrade phase is started.
            upgrading = false;
        }
        public override void SwapModelOnUpgrade()
        {
            base.SwapModelOnUpgrade();
        }

        public override bool TargetHelper(Mob MOB)
        {
            // Ground mobs qualify, and so do flying mobs that are netted.
            if (!MOB.Flying || MOB.netted)
            {
                return true;
            }
            return false;
        }
        public override void TurningAnimation()
        {
        }
    }
}
