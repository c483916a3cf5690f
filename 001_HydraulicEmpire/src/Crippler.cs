/*
 * Drives a slow, armoured mob that walks the path and periodically stops to fire one of three
 * tower debuffs: shut-down, speed or damage. Each debuff has its own cooldown timer. While any
 * debuff is ready and no tower is chosen, a 200 ms search timer picks the nearest clean tower in
 * range. The `casting` code locks the Debuff animation to one debuff at a time. When the clip's
 * fire point is reached, the matching projectile spawns from the Barrel bone. When the clip ends,
 * the cast's cooldown and target are cleared and walking resumes.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Crippler : Mob
    {
        /// <summary>
        /// Which debuff owns the current Debuff animation: 0 none, 1 shut-down, 2 speed, 3 damage;
        /// a block may only proceed when this is 0 or its own code.
        /// </summary>
        int casting;
        /// <summary>
        /// Maximum 3D distance at which GetTarget will accept a tower.
        /// </summary>
        float range;
        public Mob tinkerSlot;
        public McTimer shutDownTimer;
        public McTimer speedDebuffTimer;
        public McTimer damageDebuffTimer;
        public McTimer targetTimer;
        /// <summary>
        /// Stays set from the search until a cast completes, so every ready debuff aims at the same
        /// tower until one finishes.
        /// </summary>
        public Tower towerTarget;
        public Crippler(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\Crippler\\Crippler"), POS, new Vector3(1.8f, 1.8f, 3.6f), Vector3.Zero, new Vector3(1.3f), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 9;
            speedBase = 4.1f;
            speed = speedBase / Globals.currentFPS;
            baseHealth = 162.0f;
            // Health grows geometrically per level, e.g. level 3 gives 162 * difficultyBonus * (1
            // + mobLevelScaleing)^2.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow((1 + GameGlobals.mobLevelScaleing), (level - 1));
            health = maxHealth;
            // Armour grows linearly, e.g. level 11 gives 2.25 + 0.082 * 10 = 3.07.
            armorValue = 2.25f + (.082f * (level - 1));
            exp = 15f * difficultyBonus;
            casting = 0;
            baseScrap = 11.0f * (float)Math.Pow((1.0F + GameGlobals.mobBountyScaleing), (level - 1));
            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);
            animationSpeed = .7f;
            range = 20.5f;
            targetTimer = new McTimer(200);
            string size = "";
            string type = "Crippler";
            string team = "Crippler";
            // Quality 1 loads textures from the 256 folder and quality 0 from the 128 folder; any
            // other value leaves size empty and loads from the team folder itself.
            if (Globals.graphicQuality == 1f)
            {
                size = "256\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                size = "128\\";
            }
            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + team + "\\" + size + type + "_diffuse");
            AddAddonTex(effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + team + "\\" + size + type + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + team + "\\" + size + type + "_specular");
            name = "Crippler";
            // A portrait that fails to load is ignored, leaving portrait as the base class set it.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\CripplerPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch
            {
            }
            // Cooldowns in milliseconds per debuff; Update tests them to decide which casts are
            // ready.
            shutDownTimer = new McTimer(8100, true);
            speedDebuffTimer = new McTimer(6000, true);
            damageDebuffTimer = new McTimer(6500, true);
            targetTimer = new McTimer(200);
        }
        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            // Base movement and animation run first, so the cast logic below can override rot,
            // dontWalk and the clip for this frame.
            base.Update(grid, mobs, towers);
            if (!dead)
            {
                shutDownTimer.UpdateTimer(Globals.gameTime);
                speedDebuffTimer.UpdateTimer(Globals.gameTime);
                damageDebuffTimer.UpdateTimer(Globals.gameTime);
                // The target search is throttled to once per 200 ms tick and only runs while
                // something can actually be cast.
                if ((shutDownTimer.Test() || speedDebuffTimer.Test() || damageDebuffTimer.Test()) && towerTarget == null)
                {
                    targetTimer.UpdateTimer(Globals.gameTime);
                    if (targetTimer.Test())
                    {
                        GetTarget(towers);
                        targetTimer.Reset();
                    }
                }
                // Blocks are checked in the order shut-down, speed, damage; the first ready one
                // sets casting, which then blocks the other two until its clip ends.
                if (shutDownTimer.Test() && (casting == 0 || casting == 1) && towerTarget != null)
                {
                    rot = Globals3d.GraduallyTurnTowards(this, towerTarget.Pos, .18f);
                    if (currentClipName != "Debuff")
                    {
                        // Starting the clip only when it is not already playing keeps later frames
                        // of the same cast from restarting it.
                        RunClip("Debuff", 500);
                        dontWalk = true;
                        casting = 1;
                    }
                    // The projectile leaves from the Barrel bone: its model-space origin is
                    // transformed by the bone matrix, scaled, and offset by the mob position.
                    if (currentClipName == "Debuff" && animationPlayer.Fire())
                    {
                        ReturnProjectile(new ShutDownProjectile(pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Barrel")) * scale, towerTarget, 1, ReturnEffect));
                    }
                    // On clip end the cast is released: casting returns to 0, the target is
                    // dropped and only this debuff's cooldown restarts.
                    if (currentClipName == "Debuff" && animationPlayer.Test())
                    {
                        casting = 0;
                        towerTarget = null;
                        shutDownTimer.Reset();
                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                            dontWalk = false;
                        }
                    }
                    animate = true;
                }
                // Same sequence as the shut-down cast, using casting code 2 and the speed
                // cooldown.
                if (speedDebuffTimer.Test() && (casting == 0 || casting == 2) && towerTarget != null)
                {
                    rot = Globals3d.GraduallyTurnTowards(this, towerTarget.Pos, .18f);
                    if (currentClipName != "Debuff")
                    {
                        RunClip("Debuff", 500);
                        dontWalk = true;
                        casting = 2;
                    }
                    if (currentClipName == "Debuff" && animationPlayer.Fire())
                    {
                        ReturnProjectile(new SpeedDebuffProjectile(pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Barrel")) * scale, towerTarget, 1, ReturnEffect));
                    }
                    if (currentClipName == "Debuff" && animationPlayer.Test())
                    {
                        casting = 0;
                        towerTarget = null;
                        speedDebuffTimer.Reset();
                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                            dontWalk = false;
                        }
                    }
                    animate = true;
                }
                // Same sequence again, using casting code 3 and the damage cooldown.
                if (damageDebuffTimer.Test() && (casting == 0 || casting == 3) && towerTarget != null)
                {
                    rot = Globals3d.GraduallyTurnTowards(this, towerTarget.Pos, .18f);
                    if (currentClipName != "Debuff")
                    {
                        RunClip("Debuff", 500);
                        dontWalk = true;
                        casting = 3;
                    }
                    if (currentClipName == "Debuff" && animationPlayer.Fire())
                    {
                        ReturnProjectile(new DamageDebuffProjectile(pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Barrel")) * scale, towerTarget, 1, ReturnEffect));
                    }
                    if (currentClipName == "Debuff" && animationPlayer.Test())
                    {
                        casting = 0;
                        towerTarget = null;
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
        /// Chooses the closest tower within range that carries none of the three Crippler debuffs;
        /// if none qualifies, towerTarget is left as it was.
        /// </summary>
        public void GetTarget(List<GridObject> towers)
        {
            float smallestDistance = 99999;
            for (int i = 0; i < towers.Count; i++)
            {
                // Every entry in towers must be a Tower, or this cast throws.
                Tower target = (Tower)towers[i];
                float distance = Globals3d.Distance3d(pos, towers[i].Pos);
                // The 99999 start means range is the real limit. For example, clean towers at 10
                // and 15 pick the one at 10; a tower at 25 or any already debuffed tower is
                // skipped.
                if (distance < range && distance < smallestDistance && !target.CheckForBuff("ShutDownDebuff", false) && !target.CheckForBuff("CripplerDamageDebuff", false) && !target.CheckForBuff("CripplerSpeedDebuff", false))
                {
                    towerTarget = (Tower)towers[i];
                    smallestDistance = distance;
                }
            }
        }
    }
}
