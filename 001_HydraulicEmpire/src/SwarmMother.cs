/*
 * Defines a mob that walks and, on a randomised timer, stops to play an egg-laying animation. At
 * the clip's fire point it spawns a SwarmFactory mob at its ButtTip bone and passes the spawn to
 * the ReturnMob callback. When the clip finishes, it resumes walking and rearms the timer with a
 * longer base delay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class SwarmMother : Mob
    {
        /// <summary>
        /// X and Y bound the random extra delay added to each spawn timer period.
        /// </summary>
        public Vector2 timeRange;
        public McTimer spawnTimer;

        public SwarmMother(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\SwarmMother\\SwarmMother"), POS, new Vector3(2.1f, 2.1f, 2.5f),
            new Vector3(0f, 0f, 0f), new Vector3(1f), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 4;
            speedBase = 3f;
            // The per-frame speed is the base speed divided by the current frame rate, so at 60
            // FPS it is 0.05.
            speed = speedBase / Globals.currentFPS;
            baseHealth = 105f;
            // Health grows geometrically with level. At level 1 the power term is 1, so maxHealth
            // is 105 times difficultyBonus.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow(1f + GameGlobals.mobLevelScaleing, level - 1);
            health = maxHealth;
            // Armor adds 0.07 per level above 1, so level 3 gives 1.14.
            armorValue = 1f + (0.07f * (level - 1));
            exp = 8f * difficultyBonus;
            baseScrap = 6f * (float)Math.Pow(1f + GameGlobals.mobBountyScaleing, level - 1);

            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);
            animationSpeed = 0.7f;
            az = new McTimer(200);

            timeRange = new Vector2(1700f, 3300f);
            // Random.Next excludes its upper bound, so the first delay falls between 7100 and
            // 8699.
            spawnTimer = new McTimer(5400 + Globals.rand.Next((int)(timeRange.X), (int)(timeRange.Y)));

            string AdjQuality = "";
            string ReferenceName = "SwarmMother";
            string instanceFolderName = "SwarmMother";
            // These bot textures use one step smaller than the props: 256 for quality 1 and 128
            // for quality 0.
            if (Globals.graphicQuality == 1f) { AdjQuality = "256\\"; }
            else if (Globals.graphicQuality == 0f) { AdjQuality = "128\\"; }

            SkinnedEffect be = (SkinnedEffect)(myModel.Meshes[0].Effects[0]);

            be.Texture =
                 Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + instanceFolderName + "\\" + AdjQuality + ReferenceName + "_diffuse");
            AddAddonTex(be.Texture, "base");
            normalTexture =
                 Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + instanceFolderName + "\\" + AdjQuality + ReferenceName + "_normal");
            specularTexture =
                 Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + instanceFolderName + "\\" + AdjQuality + ReferenceName + "_specular");

            name = "Swarm Mother";
            // If the portrait fails to load, the exception is swallowed and the mob is built
            // without a new portrait.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\SwarmMotherPortrait"),
                    new Vector2(0, 0), new Vector2(150f * GameGlobals.scaleX, 150f * GameGlobals.scaleY), new Vector2(192f, 185f), Color.White);
            }
            catch
            {
            }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            // Base update runs first so death and animation state are current before the spawn
            // logic reads them.
            base.Update(grid, mobs, towers);
            spawnTimer.UpdateTimer(Globals.gameTime);
            // The branches below run only on updates where the timer tests true, and a dead mother
            // never lays.
            if (spawnTimer.Test() && dead == false)
            {
                // The first expired update switches to LayEgg, plays it at full speed and stops
                // walking.
                if (currentClipName != "LayEgg")
                {
                    RunClip("LayEgg", 542);
                    animationSpeed = 1f;
                    dontWalk = true;
                }
                else if (currentClipName == "LayEgg" && animationPlayer.Fire())
                {
                    //SPAWN
                    Mob spawn = new SwarmFactory(Pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("ButtTip")) * Scale, level, difficulty, ReturnScrap, ReturnEffect, ReturnProjectile, ReturnMob);
                    // The spawn point is the ButtTip bone's translation times Scale, offset by
                    // Pos. Grid info is copied to the new mob before ReturnMob hands it over.
                    CopyAllGridInfo(spawn, grid);
                    ReturnMob(spawn);
                }
                else if (currentClipName == "LayEgg" && animationPlayer.Test())
                {
                    // Walking resumes. The next delay is 7300 plus 1700 to 3299, so between 9000
                    // and 10599.
                    RunClip("Walk", 9999999);
                    animationSpeed = 0.7f;
                    dontWalk = false;
                    spawnTimer.Reset(7300 + Globals.rand.Next((int)(timeRange.X), (int)(timeRange.Y)));
                }
            }
        }
    }
}
