/*
 * Defines an enemy mob that walks its path and breathes fire on a nearby Tinker mob. Level and
 * difficultyBonus scale its health, armor, exp and scrap. Each Update, once the shotTimer cooldown
 * and the az throttle both test true and no target is held, it scans the mob list for an eligible
 * Tinker that is ahead of it. When it finds one it sets tinkerTarget and dontWalk, stands still
 * and plays FireBreath, and sends a GruntFire projectile when the clip fires. When the clip ends
 * it clears the target, restarts the cooldown and goes back to Walk.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using System;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    internal class Grunt : Mob
    {
        public Mob tinkerSlot;

        /// <summary>
        /// The Tinker chosen by the scan in Update; it is set together with dontWalk and cleared
        /// when the FireBreath clip ends.
        /// </summary>
        public Tinker tinkerTarget;

        /// <summary>
        /// Cooldown between fire-breath attacks; the scan only runs while it tests true, and it
        /// restarts when a FireBreath clip finishes.
        /// </summary>
        public McTimer shotTimer;

        public Grunt(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB) : base(Globals.content.Load<Model>("assets\\Bots\\Grunt\\Grunt"), POS, new Vector3(2.2f, 2.2f, 3.1f), new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            base.id = 2;

            speedBase = 3.0f;
            // Speed is stored per frame, so at 60 FPS, 3.0 / 60 gives 0.05 units each update.
            speed = speedBase / Globals.currentFPS;

            baseHealth = 130.0f;
            // Health grows geometrically with level: at level 1 the power term is 1, so maxHealth
            // is 130 times difficultyBonus, and each further level multiplies it by 1 plus
            // mobLevelScaleing.
            maxHealth = (baseHealth * difficultyBonus) * (float)Math.Pow((1.0f + GameGlobals.mobLevelScaleing), (float)(level - 1));
            health = maxHealth;

            // Armor grows by 0.13 for each level above 1, so level 3 gives 1.6 + 0.26 = 1.86.
            armorValue = (1.6f + (0.13f * (level - 1)));
            exp = (8.0f * difficultyBonus);
            baseScrap = (8.0f * (float)Math.Pow(1.0f + GameGlobals.mobBountyScaleing, level - 1));

            clip = base.skinningData.AnimationClips["Walk"];
            base.animationPlayer.StartClip(clip);
            animationSpeed = 0.9f;

            smokeStacks.Add(new SteamStack(new Vector3(pos.X, pos.Y, pos.Z), "Steam2", RETURNEFFECT));
            smokeStacks.Add(new SteamStack(new Vector3(pos.X, pos.Y, pos.Z), "Steam3", RETURNEFFECT));

            // Throttles the Tinker scan, which resets it after every pass.
            az = new McTimer(200);

            shotTimer = new McTimer(5000, true);

            string appendText = "";
            string generalText = "GruntTexture";
            string forlderText = "Grunt";

            // A graphicQuality of 1 loads from the 256 subfolder, 0 from the 128 subfolder, and
            // any other value from the Grunt folder itself.
            if (Globals.graphicQuality == 1.0f)
            {
                appendText = "256\\";
            }
            else if (Globals.graphicQuality == 0.0f)
            {
                appendText = "128\\";
            }

            SkinnedEffect skinnedEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            skinnedEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + forlderText + "\\" + appendText + generalText + "_diffuse");

            base.AddAddonTex(skinnedEffect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + forlderText + "\\" + appendText + generalText + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + forlderText + "\\" + appendText + generalText + "_specular");

            name = "Grunt";
            // If the portrait fails to load, the error is swallowed so that construction still
            // completes.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\GruntPortrait"), new Vector2(0.0f, 0.0f), new Vector2(150f * GameGlobals.scaleX, 150f * GameGlobals.scaleY), new Vector2(192f, 185f), Color.White);
            }
            catch
            {
            }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);

            if (!dead)
            {
                shotTimer.UpdateTimer(Globals.gameTime);

                az.UpdateTimer(Globals.gameTime);
                if (shotTimer.Test())
                {
                    // A scan needs the cooldown over, the throttle elapsed and no current target.
                    if (az.Test() && tinkerTarget == null)
                    {
                        for (int i = 0; i < mobs.Count; i++)
                        {
                            if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Tinker")
                            {
                                // A Tinker qualifies only within 12 units in XY and at least 1
                                // unit closer to the finish: a Grunt at 20 and a Tinker at 18.5
                                // pass, because 19 > 18.5.
                                if (Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < 12 && distanceToFinish - 1 > mobs[i].DistanceToFinish)
                                {
                                    Tinker tinker = (Tinker)mobs[i];
                                    tinker.CheckForBuff("GruntFireDebuff");
                                    if (!tinker.OnFire && tinker.assignment == null && !tinker.Dead && tinker.Active)
                                    {
                                        tinkerTarget = tinker;
                                        dontWalk = true;
                                        // The first Tinker that passes every check becomes the
                                        // target, and the scan stops there.
                                        break;
                                    }
                                }
                            }
                        }
                        az.Reset();
                    }
                }

                // While dontWalk is set the Grunt stands still; FireBreath starts only if it is
                // not already the current clip.
                if (dontWalk && !dead)
                {
                    if (currentClipName != "FireBreath")
                    {
                        RunClip("FireBreath", 1000);
                        animationSpeed = 1.0f;
                    }

                    if (base.animationPlayer.Fire())
                    {
                        // The projectile starts at the Head bone's origin, taken through its
                        // absolute transform, scaled, and offset from Pos.
                        ReturnProjectile(new GruntFire(this.Pos + (Vector3.Transform(Vector3.Zero, base.GetAbsoluteTransformAll("Head")) * base.Scale), tinkerTarget, 0.0f, 1.0f, ReturnEffect));
                    }

                    // When the clip finishes, the cooldown restarts, the target is released and
                    // the Walk clip resumes.
                    if (base.animationPlayer.Test())
                    {
                        shotTimer.Reset();

                        changeRot = true;
                        tinkerTarget = null;
                        dontWalk = false;
                        animate = false;

                        RunClip("Walk", 9999999);
                        animationSpeed = 0.9f;
                    }
                    else
                    {
                        // Until then the Grunt turns toward its target by a step of 0.18 each
                        // update.
                        rot = Globals3d.GraduallyTurnTowards(this, tinkerTarget.Pos, 0.18f);
                        animate = true;
                    }
                }

            }
        }
    }
}
