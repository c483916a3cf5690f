/*
 * A stationary enemy that releases three Swarmie units along its own path, then marks itself dead.
 * The constructor sets zero speed, level- and difficulty-scaled stats, the Walk clip, timers,
 * textures and a portrait. Each Update runs the base Mob update. Once spawnTimer tests true, it
 * opens through the Open and LayingOpen clips and hands a Swarmie to ReturnMob whenever
 * individualTimer fires.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	//Swarm Mother  =======================================
	internal class SwarmFactory : Mob
	{
        public int totalSpawned;
        public McTimer spawnTimer;
        /// <summary>
        /// Advanced only on updates where spawnTimer has tested true and the factory is alive, so
        /// it paces releases after the opening delay.
        /// </summary>
        public McTimer individualTimer;

        public SwarmFactory(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB) : 
            base(Globals.content.Load<Model>("assets\\Bots\\SwarmMother\\SwarmFactory"), POS, new Vector3(1.5f,1.5f,2.0f), new Vector3(0,0,0), new Vector3(1.0f), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 6;
            speedBase = 0.0f;
            speed = speedBase / Globals.currentFPS;

            baseHealth = 50.0f;
            // Health grows geometrically with level: at level 1 the power is 1, so maxHealth is 50
            // times difficultyBonus; at level 3 with a scaling of 0.1 it is 50 × 1.21 = 60.5 times
            // difficultyBonus.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow(1 + GameGlobals.mobLevelScaleing, level - 1);
            health = maxHealth;
            armorValue = 0.5f;
            exp = 5f * difficultyBonus;
            baseScrap = 6.0f * (float)Math.Pow(1 + GameGlobals.mobBountyScaleing, level - 1);

            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);

            az = new McTimer(200);
            spawnTimer = new McTimer(5500);
            individualTimer = new McTimer(566);
            deathTimer = new McTimer(2000);

            dontWalk = true;
            totalSpawned = 0;

            //set up textures
            string tempPath = "";
            string texPath = "Factory";
            string subPath = "SwarmMother";
            // This model uses the smaller 256 and 128 folders; other quality values add no size
            // folder.
            if (Globals.graphicQuality == 1f)
            { tempPath = "256\\"; }
            else if (Globals.graphicQuality == 0f)
            { tempPath = "128\\"; }
            SkinnedEffect skinnedEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            skinnedEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + subPath + "\\" + tempPath + texPath + "_diffuse");
            AddAddonTex(skinnedEffect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + subPath + "\\" + tempPath + texPath + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + subPath + "\\" + tempPath + texPath + "_specular");

            name = "Swarm Factory";
            // Any exception while loading or building the portrait is caught, so construction
            // still completes.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\SwarmFactoryPortrait"),
                    new Vector2(0.0f, 0.0f), new Vector2(150.0f * GameGlobals.scaleX, 150.0f * GameGlobals.scaleY), new Vector2(192.0f,185.0f), Color.White);
            }
            catch { }
        }//end constructor

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);//do base class work

            spawnTimer.UpdateTimer(Globals.gameTime);
            if (spawnTimer.Test() == true && dead == false)
            {
                // Starts Open once; when the Open clip reports finished through
                // animationPlayer.Test, switches to LayingOpen, after which neither branch runs.
                if (currentClipName != "Open" && currentClipName != "LayingOpen")
                { RunClip("Open", 9999999); }
                else if (currentClipName == "Open" && animationPlayer.Test() == true && currentClipName != "LayingOpen")
                { RunClip("LayingOpen", 9999999); }

                individualTimer.UpdateTimer(Globals.gameTime);
                if (individualTimer.Test() == true && dead == false)
                {

                    Mob tempSwarm = new Swarmie(new Vector3(pos.X, pos.Y, pos.Z), level, difficulty, 
                        ReturnScrap, ReturnEffect, ReturnProjectile, ReturnMob);
                    tempSwarm.Rot = new Vector3(rot.X, rot.Y, rot.Z);

                    //set stats
                    tempSwarm.CopyPath(pathNodes, grid);
                    // Copying the move target and distance fields along with the path lets the new
                    // unit continue from the factory's progress instead of the path start.
                    tempSwarm.MoveTo = moveTo;
                    tempSwarm.TravelDist = TravelDist;
                    tempSwarm.DistanceToFinish = distanceToFinish;
                    tempSwarm.CompletedNodes = completedNodes;

                    ReturnMob(tempSwarm);

                    totalSpawned++;
                    // Resetting after each release makes the next one wait a full individual
                    // interval.
                    individualTimer.Reset();
                }

                // The check runs on every update where spawnTimer tests true, so dead is set right
                // after the third release.
                if (totalSpawned >= 3)
                { dead = true; }
            }
        }
	}
}
