/*
 * Defines a flying enemy that drifts at a height and sinks toward the ground while netted. When it
 * dies it debuffs nearby towers. The constructor sets stats scaled by difficulty and level, starts
 * the Walk clip, loads quality-dependent textures and loads its portrait and sounds. Each Update
 * changes the height first and then hands off to the Mob update. DeathAction spawns explosion
 * effects and applies ZeppelinDebuff. DeathSound and RunDeathAnimation adjust the shared death
 * handling.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class LeadZeppelin :Mob
    {
        /// <summary>
        /// Radius, in world units, around the point 9 units below the zeppelin. Towers inside it
        /// get debuffed on death.
        /// </summary>
        float debuffRange;

        public LeadZeppelin(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT,
            PassObject RETURNPROJECTILE, PassObject RETURNMOB) : 
        base(Globals.content.Load<Model>("assets\\Bots\\LeadZeppelin\\LeadZeppelin"), POS, 
        new Vector3(2.2f, 2.2f, 2.2f), new Vector3(0, 0, 0), new Vector3(1, 1, 1), WAVE, DIFFICULTY, RETURNSCRAP, 
        RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 3;
            onFire = false;
            flying = true;
            speedBase = 3.4f;
            // Per-frame speed comes from dividing by the current frame rate. For example, 3.4 at
            // 60 fps gives about 0.057 per frame.
            speed = (speedBase) / Globals.currentFPS;
            baseHealth = 55;
            // Health grows by a compound factor per level above 1. With difficultyBonus 1 at level
            // 1 the factor is 1, so maxHealth is 55.
            maxHealth = baseHealth *difficultyBonus * (float)Math.Pow(1f+GameGlobals.mobLevelScaleing,(level-1));
            health = maxHealth;
            // Armor rises linearly by 0.035 per level. Level 1 gives 0.75 and level 5 gives 0.89.
            armorValue = 0.75f + 0.035f * ((float)(level - 1));
            exp = 3*difficultyBonus;
            baseScrap = 2.25f * (float)Math.Pow(1f+GameGlobals.mobLevelScaleing,(level-1));

            //LOAD CLIPS
            clip = skinningData.AnimationClips["Walk"];

            animationPlayer.StartClip(clip);

            // Bot textures use smaller folders than the props: 256 for quality 1 and 128 for
            // quality 0.
            string qualitySpot = "";
            string type = "Zeppelin";
            string typeDir = "Zeppelin";
            //ADD TEXTURES TO MESHES IN MODEL
            if (Globals.graphicQuality == 1f)
            {
                qualitySpot = "256\\";
            }
            else if (Globals.graphicQuality == 0f)
            {

                qualitySpot = "128\\";
            }
            // Skinned models need a SkinnedEffect on the first mesh's first effect, otherwise this
            // cast throws.
            SkinnedEffect diffuse = ((SkinnedEffect)myModel.Meshes[0].Effects[0]);


            diffuse.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + typeDir + "\\" + qualitySpot + type + "_diffuse");
            AddAddonTex(diffuse.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + typeDir + "\\" + qualitySpot + type + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + typeDir + "\\" + qualitySpot + type + "_specular");


            debuffRange = 9;

            //GENERIC INFO
            name = "Lead Zeppelin";
            // If the portrait fails to load, the error is swallowed and portrait keeps whatever
            // value it had before.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\LeadZeppelinPortrait"), new Vector2(0, 0), new Vector2((float)150 * GameGlobals.scaleX, (float)150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch
            {
            }
            
            sound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\LeadZepplinMove");
            deathSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\LeadZepplinDeath");
            
        }



        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            // While netted, the zeppelin sinks 0.4 per update until Z is at most 0.4. For example,
            // Z 0.5 becomes 0.1 and then stops.
            if (netted && pos.Z > 0.4f)
            {
                Pos = new Vector3(pos.X, pos.Y, pos.Z - 0.4f);
            }
            // When not netted, it climbs 0.2 per update while below 9.8. For example, Z 9.7
            // becomes 9.9 and then stops climbing.
            if (!netted && pos.Z < 9.8f)
            {
                Pos = new Vector3(pos.X, pos.Y, pos.Z + 0.2f);
                if (Pos.Z > 10)
                {
                    Pos = new Vector3(pos.X, pos.Y, 10);
                }
               
            }
            // The move sound plays only when the limiter accepts the ZeppelinMove key for the
            // clip's length. Each accepted play is counted in soundSpawns.
            if (Globals.soundLimiter.AddSoundIfNoOther("ZeppelinMove", (int)sound.Duration.TotalMilliseconds))
            {//uses one spot
                GameGlobals.soundSpawns += 1;
                sound.Play(Globals.volumeSound * 0.095f, 0, 0);
            }
            // Height is changed before the base update, so the base logic sees the new position in
            // the same frame.
            base.Update(grid, mobs, towers);
        }

        public override void DeathAction(List<GridObject> towers)
        {

            // Explosions spawn 9 below the zeppelin while airborne, and at its own position when
            // netted, since it is already near the ground.
            float yOffset = 9;
            if(netted)
            {
                yOffset = 0f;
            }
            ReturnEffect((new Hydraulic_Empire.ZeppelinExplosion(new Vector3(Pos.X, Pos.Y, Pos.Z - yOffset), 1f)));
            ReturnEffect((new Hydraulic_Empire.ZeppelinExplosionFire(new Vector3(Pos.X, Pos.Y, Pos.Z - yOffset), 1f)));
            float d;
            for (int i = 0; i < towers.Count; i++)
            {
                d = Globals3d.Distance3d(pos-new Vector3(0, 0, 9), towers[i].Pos);//its impossible to net something that isnt on the ground so do 9 and 9 checks instead of 18
               
                if (debuffRange >= d)
                {
                    // Every tower in range is cast to Tower, so a GridObject in the list that is
                    // not a Tower throws here.
                    Tower temp = ((Tower)towers[i]);
                    // The debuff is added only when CheckForBuff reports none, so repeated deaths
                    // nearby do not stack copies on one tower.
                    if (!temp.CheckForBuff("ZeppelinDebuff", true))
                    {
                        temp.AddBuff(new Hydraulic_Empire.ZeppelinDebuff(temp));
                    }
                }
            }
            // The zeppelin is marked inactive only after the effects and debuffs are issued.
            active = false;
        }
        public override void DeathSound()
        {
            // Plays the death sound only if the limiter accepts the ZeppelinDeath key. This uses
            // AddSound, unlike AddSoundIfNoOther in Update.
            if (Globals.soundLimiter.AddSound("ZeppelinDeath", (int)deathSound.Duration.TotalMilliseconds))
            {
                GameGlobals.soundSpawns += 1;
                deathSound.Play(Globals.volumeSound * 0.35f, 0, 0);
            }
        }
        public override void RunDeathAnimation()//Play animation on death
        {
            base.RunDeathAnimation();
            // Runs after the base call, so this 1.5 speed replaces any animation speed the base
            // death animation sets.
            animationSpeed = 1.5f; //LowerZepp
        }
    }
}
