/*
 * Defines a support mob that walks the map and stops now and then to buff a nearby ally. The
 * constructor sets stats that scale with level, and loads textures whose resolution depends on
 * graphics quality. Each Update ticks three buff cooldowns. While any cooldown is ready, it
 * retargets through GetTarget on a short timer. It runs at most one cast at a time, with the
 * casting field naming which buff owns the Buff clip and mobTarget shared by all three. A cast
 * turns toward the target and fires its projectile when the clip signals. It then clears the
 * target, resets only its own cooldown and resumes walking.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Microsoft.Xna.Framework.Content;

namespace Hydraulic_Empire
{
    class Enabler : Mob
    {

        /// <summary>
        /// Which cast owns the Buff clip: 0 idle, 1 shutDownTimer, 2 speedDebuffTimer, 3
        /// damageDebuffTimer. Each cast branch accepts only 0 or its own value, so a started cast
        /// locks the other two out until it ends.
        /// </summary>
        int casting;
        /// <summary>
        /// Strict upper bound on GetTarget's distance test, so a mob exactly 20.5 away is not
        /// picked.
        /// </summary>
        float range;

        public McTimer shutDownTimer;
        public McTimer speedDebuffTimer;
        public McTimer damageDebuffTimer;
        public McTimer targetTimer;

        /// <summary>
        /// Written by GetTarget and read by all three cast branches; set back to null when a cast
        /// ends or the target dies.
        /// </summary>
        public Mob mobTarget;

        public Enabler(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, 
                        PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\Enabler\\Enabler"), POS, new Vector3(1.8f, 1.8f, 3.6f), new Vector3(0, 0, 0), new Vector3(1.30f), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 9;

            speedBase = 4.1f;
            // Converts the per-second base into a per-update step, e.g. at 60 the mob moves 4.1 /
            // 60 ≈ 0.068 each update.
            speed = speedBase / Object2d.Globals.currentFPS;
            baseHealth = 162;
            // Compounds per level from level 1: with a scale of 0.1, level 3 gives 162 × 1.1² =
            // 196.02, times difficultyBonus.
            maxHealth = baseHealth * difficultyBonus * (float)(Math.Pow(1 + GameGlobals.mobLevelScaleing, level - 1));
            health = maxHealth;
            // Grows linearly, e.g. level 5 gives 2.25 + 0.082 × 4 = 2.578.
            armorValue = 2.25f + (0.082f * (level - 1));
            exp = 15 * difficultyBonus;

            casting = 0;

            // Same compounding as health: 11 at level 1, then 11 × (1 + mobBountyScaleing)^(level
            // − 1).
            baseScrap = (11 * ((float)(Math.Pow((1 + GameGlobals.mobBountyScaleing), level - 1))));

            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);
            animationSpeed = 0.7f;
            range = 20.5f;
            targetTimer = new McTimer(200);

            // Quality 1 yields a path like sourceimages\Bots\Enabler\256\Enabler_diffuse. Any
            // other quality than 0 or 1 leaves res empty, so the path has no resolution folder.
            string res = "";
            string type = "Enabler";
            string type2 = "Enabler";
            if (Globals.graphicQuality == 1)
            {
                res = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                res = "128\\";
            }

            // The hard cast throws if the model's first effect is not a SkinnedEffect; the diffuse
            // is also registered as the "base" addon texture.
            SkinnedEffect bootsEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            bootsEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + type2 + "\\" + res + type + "_diffuse");
            this.AddAddonTex(bootsEffect.Texture, "base");
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + type2 + "\\" + res + type + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + type2 + "\\" + res + type + "_specular");

            name = "Enabler";
            // A failed portrait load is swallowed, leaving portrait unassigned by this
            // constructor.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\EnablerPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch { }

            // Each cooldown is reset only when its own cast completes, so the three buffs recharge
            // independently.
            shutDownTimer = new McTimer(8100, true);
            speedDebuffTimer = new McTimer(6000, true);
            damageDebuffTimer = new McTimer(6500, true);
            targetTimer = new McTimer(200);
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);

            if (!dead)
            {
                shutDownTimer.UpdateTimer(Globals.gameTime);
                speedDebuffTimer.UpdateTimer(Globals.gameTime);
                damageDebuffTimer.UpdateTimer(Globals.gameTime);

                // When the target dies mid-cast, walking resumes and casting returns to 0. The
                // cooldown is not reset, so the next valid target can be buffed right away.
                if (mobTarget != null && mobTarget.Dead)
                {
                    if (currentClipName != "Walk")
                    {
                        RunClip("Walk", 9999999);
                        dontWalk = false;
                    }
                    mobTarget = null;
                    casting = 0;
                }

                // Retargeting runs only while some cooldown is ready, and at most once per
                // targetTimer period. For the health cast it also needs no current target.
                // GetTarget assigns only on a match, so the old target stays when no candidate
                // qualifies.
                if (shutDownTimer.Test() || speedDebuffTimer.Test() || (damageDebuffTimer.Test() && mobTarget == null))
                {
                    targetTimer.UpdateTimer(Globals.gameTime);
                    if (targetTimer.Test())
                    {
                        GetTarget(mobs);
                        targetTimer.Reset();
                    }
                }
                // Heal-over-time cast: turns 0.18 toward the target each update, starts the Buff
                // clip once and stops walking while it plays.
                if (shutDownTimer.Test() && (casting == 0 || casting == 1) && mobTarget != null)
                {
                    rot = Globals3d.GraduallyTurnTowards(this, mobTarget.Pos, 0.18f);
                    if (currentClipName != "Buff")
                    {
                        RunClip("Buff", 500);
                        dontWalk = true;
                        casting = 1;
                    }

                    // Spawns the projectile at the Barrel bone's absolute position scaled by Scale
                    // and offset from Pos, on updates where animationPlayer.Fire reports.
                    if (currentClipName == "Buff" && animationPlayer.Fire())
                    {
                        ReturnProjectile(new EnablerHotProjectile(Pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Barrel")) * Scale, mobTarget, level, ReturnEffect));
                    }

                    // Ending here clears mobTarget, so the later branches in this same Update skip
                    // until a new target is found.
                    if (currentClipName == "Buff" && animationPlayer.Test())
                    {
                        casting = 0;
                        mobTarget = null;
                        shutDownTimer.Reset();
                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                            dontWalk = false;
                        }
                        
                    }
                    animate = true;
                }

                // Speed cast, same sequence as above, owning casting value 2.
                if (speedDebuffTimer.Test() && (casting == 0 || casting == 2) && mobTarget != null)
                {
                    rot = Globals3d.GraduallyTurnTowards(this, mobTarget.Pos, 0.18f);
                    if (currentClipName != "Buff")
                    {
                        RunClip("Buff", 500);
                        dontWalk = true;
                        casting = 2;
                    }
                    if (currentClipName == "Buff" && animationPlayer.Fire())
                    {
                        ReturnProjectile(new EnablerSpeedProjectile(Pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Barrel")) * Scale, mobTarget, level, ReturnEffect));
                    }

                    if (currentClipName == "Buff" && animationPlayer.Test())
                    {
                        casting = 0;
                        mobTarget = null;
                        speedDebuffTimer.Reset();
                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                            dontWalk = false;
                        }
                        
                    }
                    animate = true;
                }

                // Health cast, same sequence, owning casting value 3; it passes this.Level to its
                // projectile.
                if (damageDebuffTimer.Test() && (casting == 0 || casting == 3) && mobTarget != null)
                {
                    rot = Globals3d.GraduallyTurnTowards(this, mobTarget.Pos, 0.18f);
                    if (currentClipName != "Buff")
                    {
                        RunClip("Buff", 500);
                        dontWalk = true;
                        casting = 3;
                    }
                    if (currentClipName == "Buff" && animationPlayer.Fire())
                    {
                        ReturnProjectile(new EnablerHealthProjectile(Pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Barrel")) * Scale, mobTarget, this.Level, ReturnEffect));
                    }

                    if (currentClipName == "Buff" && animationPlayer.Test())
                    {
                        casting = 0;
                        mobTarget = null;
                        damageDebuffTimer.Reset();
                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                            dontWalk = false;
                        }
                        
                    }
                    animate = true;
                }
            }
        }

        /// <summary>
        /// Linear scan that keeps the nearest qualifying mob. The candidate must be alive, within
        /// range, not this Enabler, and without EnablerSpeedBuff or EnablerHotBuff. closestDist
        /// starts at 99999, so any mob inside range beats it.
        /// </summary>
        public void GetTarget(List<Mob> mobs)
        {
            float closestDist = 99999;
            for (int i = 0; i < mobs.Count; i++)
            {
                Mob mob = mobs[i];
                float dist = Globals3d.Distance3d(pos, mobs[i].Pos);
                // The distance is computed before the self check, so the Enabler's own zero
                // distance is measured but then rejected.
                if (!mobs[i].Dead && dist < range && dist < closestDist && !mob.CheckForBuff("EnablerSpeedBuff") && !mob.CheckForBuff("EnablerHotBuff") && mobs[i] != this)
                {
                    mobTarget = mobs[i];
                    closestDist = dist;
                }
            }
        }
    }
}
