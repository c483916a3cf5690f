/*
 * A mob that turns corpses into new mobs. Whenever recycleTimer passes, it claims a dead mob
 * within range and plays EatCorpse. When that animation fires, it adds the type's valueIn to
 * currentCorpseValue and learns the type. Once it holds at least 50 value and knows a type, it
 * picks an affordable learned type and plays SpawnMob. When that fires, it builds the mob by
 * reflection at its Junk bone and hands it to ReturnMob. When either clip finishes it walks again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Recycler : Mob
    {
        /// <summary>
        /// Type names this recycler has eaten and can rebuild, kept without duplicates. While it is
        /// empty, no spawning happens.
        /// </summary>
        private List<string> corpses = new List<string>();
        /// <summary>
        /// Value gained per eaten corpse, keyed by the namespace-qualified class name that
        /// target.ToString() must return. Types missing here count as 10.
        /// </summary>
        public Dictionary<string,int> valueIn =  new Dictionary<string,int>();
        /// <summary>
        /// Cost to rebuild a type; a spawn starts only when the chosen type's cost is strictly
        /// below currentCorpseValue.
        /// </summary>
        public Dictionary<string,int> valueOut =  new Dictionary<string,int>();
        public Mob tinkerSlot;
        public Mob swarmieLeftSlot;
        public Mob swarmieRightSlot;
        public Tinker tinkerTarget;
        public int corpsesEaten;
        /// <summary>
        /// Stored corpse value. It rises with each corpse eaten and drops by the valueOut cost of
        /// each mob spawned.
        /// </summary>
        public int currentCorpseValue;
        /// <summary>
        /// Index into corpses for the pending spawn. It is re-rolled only while SpawnMob isn't
        /// playing, so the choice stays fixed until the spawn happens.
        /// </summary>
        public int slotHolder;
        /// <summary>
        /// Maximum 3D distance at which TargetCorpse will claim a dead mob.
        /// </summary>
        public float range;
        public Vector2 timeRange;
        public Vector2 requiredCorpsesRange;
        public McTimer spawnTimer;
        public McTimer recycleTimer;
        public Mob target;

        public Recycler(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\Recycler\\Recycler"), POS, new Vector3(2.1f, 2.1f, 2.5f),
                new Vector3(0, 0, 0), new Vector3(1, 1, 1), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 7;
            speedBase = 3.25f;
            // Per-frame speed; for example, 3.25 / 60 ≈ 0.054 at 60 frames per second.
            speed = speedBase / Globals.currentFPS;
            baseHealth = 120f;
            // Health compounds by level: level 1 gives 120·difficultyBonus, and each further level
            // multiplies by (1 + mobLevelScaleing).
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow(1 + GameGlobals.mobLevelScaleing, level - 1);
            health = maxHealth;
            // Armour grows linearly with level, from 1.8 at level 1 to 2.14 at level 5.
            armorValue = 1.8f + .085f*(level-1);
            exp = 12 * difficultyBonus;
            baseScrap = 3f * (float)Math.Pow(1 + GameGlobals.mobBountyScaleing, level - 1);
            range = 2.5f;
            corpsesEaten = 0;
            requiredCorpsesRange = new Vector2(4f, 5f);
            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);
            animationSpeed = .9f;
            valueIn.Add("Hydraulic_Empire.Tinker", 10);
            valueIn.Add("Hydraulic_Empire.Grunt", 25);
            valueIn.Add("Hydraulic_Empire.Zoom", 15);
            valueIn.Add("Hydraulic_Empire.Swarmie", 5);
            valueIn.Add("Hydraulic_Empire.SwarmMother", 23);
            valueIn.Add("Hydraulic_Empire.SwarmFactory", 5);
            valueIn.Add("Hydraulic_Empire.Shifter", 45);
            valueIn.Add("Hydraulic_Empire.ShifterPlatform", 45);
            valueIn.Add("Hydraulic_Empire.Recycler", 40);
            valueIn.Add("Hydraulic_Empire.Crippler", 40);
            valueIn.Add("Hydraulic_Empire.Enabler", 45);
            valueOut.Add("Hydraulic_Empire.Tinker", 25);
            valueOut.Add("Hydraulic_Empire.Grunt", 45);
            valueOut.Add("Hydraulic_Empire.Zoom", 30);
            valueOut.Add("Hydraulic_Empire.Swarmie", 10);
            valueOut.Add("Hydraulic_Empire.SwarmMother", 40);
            valueOut.Add("Hydraulic_Empire.SwarmFactory", 20);
            valueOut.Add("Hydraulic_Empire.Shifter", 47);
            valueOut.Add("Hydraulic_Empire.Recycler", 50);
            valueOut.Add("Hydraulic_Empire.Crippler", 70);
            valueOut.Add("Hydraulic_Empire.Enabler", 60);

            currentCorpseValue = 0;
            az = new McTimer(200);
            timeRange = new Vector2(1700, 3300);
            spawnTimer = new McTimer(5400 + Globals.rand.Next((int) timeRange.X, (int) timeRange.Y));
            // Searching for and eating corpses is only checked on frames when this 200 timer
            // passes.
            recycleTimer = new McTimer(200);

            #region SetTex
            // Set The Body Texture.
            string path = "";
            string fileBase = "Recycler";
            string dir = "Recycler";
            // Quality 1 loads from the 256 subfolder and quality 0 from 128; otherwise paths look
            // like "sourceimages\\Bots\\Recycler\\Recycler_diffuse".
            if (Globals.graphicQuality == 1)
                path = "256\\";
            else if (Globals.graphicQuality == 0)
                path = "128\\";

            SkinnedEffect skinnedEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            skinnedEffect.Texture =
              Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + dir + "\\" + path + fileBase + "_diffuse");
            AddAddonTex(skinnedEffect.Texture, "base");
            normalTexture =
                      Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + dir + "\\" + path + fileBase + "_normal");
            specularTexture =
                      Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + dir + "\\" + path + fileBase + "_specular");
            #endregion

            name = "Recycler";
            // If the portrait texture fails to load, the exception is swallowed and portrait keeps
            // whatever value it had.
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\RecyclerPortrait"),
                    new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch { }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);

            animate = true;

            // Remove The Dead Swarmy's Links.
            if (swarmieLeftSlot != null)
                if (swarmieLeftSlot.Dead == true)
                {
                    // Clearing dead swarmies here means the eating bonus below only counts
                    // attached swarmies that are still alive.
                    swarmieLeftSlot = null;
                }
            if (swarmieRightSlot != null)
                if (swarmieRightSlot.Dead == true)
                {
                    swarmieRightSlot = null;
                }

            // Try To Recycle A Mob.
            recycleTimer.UpdateTimer(Globals.gameTime);
            // Eating is skipped while dead or while SpawnMob plays, so a meal never cuts into a
            // spawn.
            if(recycleTimer.Test() && !dead && currentClipName != "SpawnMob"){
                // Look For A Corpse.
                if (target == null)
                    TargetCorpse(mobs);
                // The first pass starts the 542 EatCorpse clip and stops walking; later passes
                // wait for the animation's Fire point before the corpse is consumed.
                if (target != null){
                    // Move To And And Eat Target.
                    if (currentClipName != "EatCorpse") {
                        RunClip("EatCorpse", 542);
                        animationSpeed = 1;
                        dontWalk = true;
                    }
                    // If Eating, Stop For A Second.
                    else if (currentClipName == "EatCorpse" && animationPlayer.Fire())
                    {
                        // Each living swarmie slot adds 10%. A Grunt (25) with both slots gives
                        // ceil(25·1.2) = 30; with one slot, ceil(27.5) = 28.
                        float multiplier = 1;
                        if (swarmieLeftSlot != null)
                            multiplier += .1f;
                        if (swarmieRightSlot != null)
                            multiplier += .1f;

                        try
                        {
                            currentCorpseValue += (int)Math.Ceiling(valueIn[target.ToString()]*multiplier);
                        }
                        catch {
                            // A type with no valueIn entry throws on lookup and is valued at 10
                            // instead.
                            currentCorpseValue += (int)(10);
                        }
                        corpsesEaten++;

                        // Learn What It Can Recycle.
                        bool found = false;
                        // This linear search keeps corpses free of duplicates.
                        for (int i = 0; i < corpses.Count; i++)
                        {
                            if (target.ToString() == corpses[i])
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // LeadZeppelin and CopperChopper still add value when eaten, but they
                            // are never learned, so they are never rebuilt.
                            if (target.ToString() != "Hydraulic_Empire.LeadZeppelin" && target.ToString() != "Hydraulic_Empire.CopperChopper")
                            {
                                if (target.ToString() != "Hydraulic_Empire.ShifterPlatform")
                                {
                                    corpses.Add(target.ToString());
                                }
                                else {
                                    // ShifterPlatform is learned as Shifter, which has a valueOut
                                    // entry; ShifterPlatform has none.
                                    corpses.Add("Hydraulic_Empire.Shifter");
                                }
                            }
                        }
                        // Deactivating the corpse and clearing target lets the next recycle pass
                        // search for a new one.
                        target.Active = false;
                        target = null;
                    }
                }
            }
            
            // Spawn Mob Sequence.
            if (currentCorpseValue >= 50 && !Dead && corpses.Count > 0)
            {
                // Find A Random Corpse That Isn't Too Expensive.
                if (currentClipName != "SpawnMob")
                    slotHolder = Globals.rand.Next(1, corpses.Count + 1) - 1;
                // Spawning needs at least 50 stored value and one learned type. Next(1, Count+1) −
                // 1 gives an index from 0 to Count−1, re-rolled each frame until an affordable
                // type comes up. For example, with 52 stored, Grunt (45) or Recycler (50) start
                // SpawnMob, while a Crippler (70) roll waits for another roll.
                if (currentClipName != "SpawnMob" && valueOut[corpses[slotHolder]] < currentCorpseValue){
                    RunClip("SpawnMob", 1200);
                    animationSpeed = 1;
                    dontWalk = true;
                }
            }
            if (currentClipName == "SpawnMob" && animationPlayer.Fire())
            {
                // With throwOnError true, an unresolved name throws. The type needs a constructor
                // taking a position, two ints and four PassObjects, and it receives this
                // recycler's level and difficulty.
                Type mobClass = Type.GetType(corpses[slotHolder], true);
                // The new mob appears at the "Junk" bone: the origin is transformed by that bone's
                // absolute transform, scaled component by component by Scale, and offset from Pos.
                Mob newMob =
                    (Mob)Activator.CreateInstance(mobClass,
                        Pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Junk") ) * Scale, level,
                        difficulty, ReturnScrap, ReturnEffect, ReturnProjectile, ReturnMob);

                // Grid info is copied before ReturnMob hands the mob on. The cost is then
                // deducted; for example, 52 − 45 leaves 7 after a Grunt.
                CopyAllGridInfo(newMob, grid);
                ReturnMob(newMob);
                currentCorpseValue -= valueOut[corpses[slotHolder]];
            }

            // Return To Moving.
            if ((currentClipName == "SpawnMob" || currentClipName == "EatCorpse") && animationPlayer.Test() && !Dead) { RunClip("Walk", 9999999); animationSpeed = .7f; dontWalk = false;  }
        }
        
        /// <summary>
        /// Claims the first dead mob within range whose beingEaten flag is unset, then sets the
        /// flag so later searches skip it. If no mob qualifies, target stays null.
        /// </summary>
        public void TargetCorpse(List<Mob> mobs)
        {
            for (int i = 0; i < mobs.Count; i++)
            {
                if (mobs[i].Dead && Globals3d.Distance3d(Pos, mobs[i].Pos) <= range && !mobs[i].beingEaten)
                {
                    target = mobs[i];
                    target.beingEaten = true;
                    return;
                }
            }
        }
    }
}
