/*
 * A mob that walks until it finds a nearby ally to turn into something else, then takes itself out
 * of play. Every 300 ms, while it has no grunt target, it scans for mobs within 6 flat units. The
 * first Grunt without ShifterGruntBuff becomes gruntTarget, and an EndingThread then runs
 * SpawnArmor, which launches a ShifterArmor projectile at that grunt. A Tinker or Swarmie met
 * first instead triggers SpawnPlatform, which hands a new ShifterPlatform to the game through
 * ReturnMob. Both paths release a smoke cloud and set active to false.
 */
using System;
using System.Collections.Generic;

using Object3d;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;


using System.Xml.Serialization;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class Shifter : Mob
    {
        //Special Variables
        public Grunt gruntTarget;
        /// <summary>
        /// Created once a grunt is targeted and never cleared in this class, so Update starts at
        /// most one armor thread per Shifter.
        /// </summary>
        public EndingThread armorThread;    //delay between targeting and spawning the armor

        public Shifter(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(
            Globals.content.Load<Model>("assets\\Bots\\Shifter\\Shifter"),  
            POS,            //pos
            new Vector3(2.1f, 2.1f, 2.4f),      //scale
            new Vector3(0, 0, 0),               //rotation
            new Vector3(1.0f),
            WAVE,
            DIFFICULTY,
            RETURNSCRAP,
            RETURNEFFECT,
            RETURNPROJECTILE,
            RETURNMOB)  {

            id = 8;

            speedBase = 5.5f;
            speed = speedBase / Globals.currentFPS;
            baseHealth = 70;
            // Health grows geometrically with level: 70 × difficultyBonus × (1 +
            // mobLevelScaleing)^(level − 1); e.g. a scaling of 0.1 at level 3 gives 70 × bonus ×
            // 1.21.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow((1.0f + GameGlobals.mobLevelScaleing), level - 1);
            health = maxHealth;
            // Armor starts at 0.5 and adds 0.04 per level above 1, e.g. 0.58 at level 3.
            armorValue = 0.5f + 0.04f * (level - 1);
            exp = 6.0f * difficultyBonus;
            baseScrap = 7.0f * difficultyBonus * (float)Math.Pow((1.0f + GameGlobals.mobLevelScaleing), level - 1);
            
            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);

            smokeStacks.Add(new ThrustStack(new Vector3(pos.X, pos.Y, pos.Z), "Exhaust", RETURNEFFECT));
            smokeStacks.Add(new ThrustStack(new Vector3(pos.X, pos.Y, pos.Z), "ExhaustFarRight", RETURNEFFECT));
            smokeStacks.Add(new ThrustStack(new Vector3(pos.X, pos.Y, pos.Z), "ExhaustFarLeft", RETURNEFFECT));

            // az limits the target scan to once per 300 ms.
            az = new McTimer(300);

            gruntTarget = null;
            
            string qualString = "";
            string bTex = "Shifter";
            string bStyleString = "Shifter";
            
            // Texture folder: "256\\" at quality 1.0, "128\\" at 0.0, and no subfolder for any
            // other value.
            if (Globals.graphicQuality == 1.0f)         //Very High quality
            {
                qualString = "256\\";
            }
            else if (Globals.graphicQuality == 0.0f)     //Low quality
            {
                qualString = "128\\";
            }
            
            //setup all the modeled effects
            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];

            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + bStyleString + "\\" + qualString + bTex + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + bStyleString + "\\" + qualString + bTex + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + bStyleString + "\\" + qualString + bTex + "_specular");

            name = "Shifter";

            // A portrait that fails to load is ignored, and this constructor leaves portrait
            // unset.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\ShifterPortrait"),
                    new Vector2(0, 0),
                    new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY),
                    new Vector2(192, 185),
                    Color.White);
            }
            catch { }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);
            
            if (!dead)  //just look for targets way
            {
                // The scan stops once a grunt is held; gruntTarget is never reset in this class.
                if (gruntTarget == null)
                {
                    az.UpdateTimer(Globals.gameTime);
                    if (az.Test())
                    {
                        for (int i = 0; i < mobs.Count; i++)
                        {
                            // Types are matched by full name string, so only exact Grunt instances
                            // count, not subclasses.
                            if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Grunt" && 
                                !mobs[i].Dead && Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < 6.0f)
                            {
                                if (!mobs[i].CheckForBuff("ShifterGruntBuff"))
                                {
                                    gruntTarget = (Grunt)mobs[i];
                                    break;
                                }
                            }
                            // This test runs for every mob not taken as a grunt target, so a
                            // Tinker or Swarmie in range turns the Shifter into a platform at once
                            // and ends the scan.
                            if ((mobs[i].GetType().ToString() == "Hydraulic_Empire.Tinker" || mobs[i].GetType().ToString() == "Hydraulic_Empire.Swarmie") &&
                                !mobs[i].Dead && Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < 6.0f)
                            {
                                SpawnPlatform(mobs[i], grid);
                                break;
                            }
                        }
                        az.Reset();
                    }
                }
                if (gruntTarget != null)
                {
                    if (armorThread == null)
                    {
                        // The null check keeps this to a single EndingThread even though Update
                        // runs every frame while gruntTarget is set.
                        armorThread = new EndingThread(new PassObject(SpawnArmor), true, null);
                    }
                }
            }
        }
        
        public void SpawnArmor(object INFO)
        {
            // Fires armor at the current gruntTarget from this position, then puts smoke 1 unit
            // above and takes this Shifter out of play.
            ReturnProjectile(new ShifterArmor(pos, gruntTarget, 0, 1.0f, ReturnEffect, this));
            ReturnEffect(new SmokeCloud(new Vector3(Pos.X, Pos.Y, Pos.Z + 1.0f), ReturnEffect));
            active = false;
        }

        public void SpawnPlatform(object INFO, HexGrid grid)
        {
            Mob newMob = new ShifterPlatform(new Vector3(pos.X, pos.Y, pos.Z),
                level,
                difficulty,
                ReturnScrap,
                ReturnEffect,
                ReturnProjectile,
                ReturnMob);

            // The new platform receives this mob's grid information before it is handed to
            // ReturnMob.
            CopyAllGridInfo(newMob, grid);

            ReturnMob(newMob);
            ReturnEffect(new SmokeCloud(new Vector3(Pos.X, Pos.Y, Pos.Z + 1.0f), ReturnEffect));
            // Deactivating the Shifter leaves the platform in its place.
            active = false; 
        }
    }
}
