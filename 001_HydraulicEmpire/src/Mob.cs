/*
 * Provides the shared behaviour of enemy units on the hex grid: stats set from wave and
 * difficulty, ground pathing between grid nodes, a screen-space health bar, scrap on the killing
 * hit, and a death sequence that subclasses extend through DeathAction and DeathSound. Each Update
 * runs Unit.Update first and then flags the mob as leaked once its path is used up. While alive it
 * keeps smoke stacks on their bones; after death it plays the Death clip, calls DeathAction once
 * and leaves the mob on LayingDead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Hydraulic_Empire
{
    public class Mob : Unit
    {
        public bool leaked;
        public bool beingEaten;
        public int id;

        protected List<SmokeStack> smokeStacks = new List<SmokeStack>();
        protected McTimer az = new McTimer(200);
        protected McTimer ba = new McTimer(500);

        public float baseScrap;
        public float difficultyBonus;
        public float exp;
        public Vector2 healthBarDims;
        protected Animated2d healthBar;
        protected Animated2d healthBarLeft;
        protected Animated2d healthBarRight;
        protected Animated2d healthBarBkg;
        public Animated2d portrait;

        public Mob assignment;

        protected PassObject ReturnScrap;
        protected PassObject ReturnMob;

        public Mob(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(model, p, d, r, s, DIFFICULTY, RETURNEFFECT, RETURNPROJECTILE)
        {
            level = WAVE;
            baseScrap = 2;
            leaked = false;
            exp = 1;
            beingEaten = false;
            ReturnScrap = RETURNSCRAP;
            ReturnMob = RETURNMOB;

            healthBarDims = new Vector2(40, 8);
            healthBar = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\HealthBars\\HealthBarHP"), new Vector2(0, 0), healthBarDims, new Vector2(1, 32), Color.White);
            healthBarLeft = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\HealthBars\\HealthBarLeftEnd"), new Vector2(0, 0), new Vector2(6, 10), new Vector2(16, 32), Color.White);
            healthBarRight = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\HealthBars\\HealthBarRightEnd"), new Vector2(0, 0), new Vector2(6, 10), new Vector2(16, 32), Color.White);
            healthBarBkg = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\HealthBars\\HealthBarBKG"), new Vector2(0, 0), healthBarDims, new Vector2(1, 32), Color.White);

            // Runs after the base constructor has received DIFFICULTY, so subclass constructor
            // bodies can already use difficultyBonus.
            SetDifficulty();
            name = "No Name Yet.";
            portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\NoPortrait"),
                new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(256f, 246f), Color.White);
        }

        /// <summary>
        /// Turns false once the death timer has passed, the mob has leaked, or active is cleared,
        /// as CopperChopper.DeathAction does.
        /// </summary>
        public override bool Active
        {
            get
            {
                if (deathTimer.Test() || leaked || !active)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            base.Update(grid, mobs, towers);
            // A mob with no nodes left that stands at its move target has reached the end. Repath
            // sets MoveTo to pos when no path remains, which triggers this. A mob with dontWalk
            // set never leaks this way.
            if (pathNodes.Count == 0 && moveTo == pos && !dontWalk)
            {
                leaked = true;
            }

            if (!dead)
            {
                for (int i = 0; i < smokeStacks.Count; i++)
                {
                    // Each stack follows its bone: every frame while alive, the bone's world
                    // offset is scaled and added to the mob's position.
                    smokeStacks[i].Update(pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll(smokeStacks[i].boneName)) * scale);
                }
            }
            else
            {
                if (currentClipName != "Death" && currentClipName != "LayingDead")
                {
                    RunDeathAnimation();
                }
                // && binds before ||, so a netted mob does not wait for the Death clip to finish.
                // The LayingDead check makes DeathAction run only once, because the clip switches
                // right after it.
                if (currentClipName == "Death" && animationPlayer.Test() || netted)
                {
                    if (currentClipName != "LayingDead")
                    {
                        DeathAction(towers);
                        RunClip("LayingDead", 9999999);
                    }
                }
            }
        }

        /// <summary>
        /// Hands this mob's route state to MOB so it carries on from the same point; the rotation
        /// is copied as a new vector.
        /// </summary>
        public virtual void CopyAllGridInfo(Mob MOB, HexGrid grid)
        {
            MOB.Rot = new Vector3(rot.X, rot.Y, rot.Z);
            MOB.CopyPath(pathNodes, grid);
            MOB.MoveTo = moveTo;
            MOB.TravelDist = TravelDist;
            MOB.DistanceToFinish = distanceToFinish;
            MOB.CompletedNodes = completedNodes;
        }

        public virtual void DeathAction(List<GridObject> towers)
        {
        }

        public virtual void DeathSound()
        {
        }

        /// <summary>
        /// Rebuilds the path for ground mobs only. The path runs from the current cell to
        /// grid.nodes[completedNodes], the next node not yet reached. A mob off the grid is routed
        /// from the first start cell, and that cell's world position is put first so the mob walks
        /// there.
        /// </summary>
        public override void Repath(HexGrid grid)
        {
            if (!flying)
            {
                bool NEWNODEREQ = false;

                Vector2? NEWLOC = grid.GetGridPos(pos);
                if (NEWLOC == null)
                {
                    NEWLOC = grid.starts[0].gridPos;
                    NEWNODEREQ = true;
                }

                Vector3 TEMPMOVETO = MoveTo;
                if (NEWLOC != null)
                {
                    tempPath.Clear();
                    // Once every node is completed no path is computed, the list stays empty, and
                    // the else branch below runs.
                    if (completedNodes < grid.nodes.Count)
                    {
                        tempPath = grid.GetPath(new Vector2(((Vector2)NEWLOC).X, ((Vector2)NEWLOC).Y),
                            new Vector2(grid.nodes[completedNodes].gridPos.X, grid.nodes[completedNodes].gridPos.Y), 9999999);
                    }
                    pathNodes.Clear();
                    pathNodes = tempPath;
                    if (NEWNODEREQ)
                    {
                        pathNodes.Insert(0, grid.GetWorldPos(new Vector2(((Vector2)NEWLOC).X, ((Vector2)NEWLOC).Y)));
                    }
                    if (pathNodes.Count > 0)
                    {
                        // If the path begins at LastNode, the mob turns back to it only when the
                        // cell of its previous MoveTo is impassable. Otherwise that node is
                        // dropped and MoveTo keeps its old value.
                        if (pathNodes[0] != LastNode)
                        {
                            MoveTo = pathNodes[0];
                        }
                        else
                        {
                            Vector2? Test2 = grid.GetGridPos(TEMPMOVETO);
                            if (Test2 != null)
                            {
                                HexGridLocation LOCATION = grid.GetGridLocation(new Vector2(((Vector2)Test2).X, ((Vector2)Test2).Y));
                                if (!LOCATION.Impassable)
                                {
                                    pathNodes.RemoveAt(0);
                                }
                                else
                                {
                                    MoveTo = pathNodes[0];
                                }
                            }
                            else
                            {
                                Globals.msgList.Add(new Message("location not valid"));
                            }
                        }
                    }
                    else
                    {
                        // With no path left, moveTo equals pos, so the next Update marks the mob
                        // as leaked.
                        MoveTo = pos;
                    }

                    changeRot = true;
                }
                else
                {
                    Globals.msgList.Add(new Message("Failled to path... Find out why!"));
                }
            }
        }

        public virtual void RunDeathAnimation()
        {
            DeathSound();
            RunClip("Death", 9999999);
            animationSpeed = 1;
        }

        /// <summary>
        /// The box is centred on the Hit bone and spans dims both ways in X and Y, but only upward
        /// in Z. With dims of 2.2, Z runs from the bone height to 2.2 above it.
        /// </summary>
        public override void SetBB()
        {
            Vector3 CENTER = pos + Vector3.Transform(Vector3.Zero, GetAbsoluteTransformAll("Hit")) * Scale;

            bb.Max = CENTER + dims;
            bb.Min = CENTER - new Vector3(dims.X, dims.Y, 0);
        }

        /// <summary>
        /// Any difficulty outside 0 to 3 uses 1 + 0.15 × difficulty, so a difficulty of 4 gives
        /// 1.6.
        /// </summary>
        public virtual void SetDifficulty()
        {
            difficultyBonus = 0.93f;
            if (difficulty == 1)
            {
                difficultyBonus = 1.11f;
            }
            else if (difficulty == 2)
            {
                difficultyBonus = 1.26f;
            }
            else if (difficulty == 3)
            {
                difficultyBonus = 1.38f;
            }
            else if (difficulty != 0)
            {
                difficultyBonus = 1.0f + (0.15f * difficulty);
            }
        }

        public override void TakeDamage(float DAMAGE, float ARMORPIERCE, int TYPE)
        {
            // Damage to an already dead mob is ignored. Scrap is paid only on the hit that makes
            // dead true, so a kill never pays twice.
            if (!dead)
            {
                base.TakeDamage(DAMAGE, ARMORPIERCE, TYPE);
                if (dead)
                {
                    ReturnScrap(baseScrap);
                }
            }
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            if (health > 0)
            {
                healthBar.Pos = Object3d.Globals3d.WorldSpaceToScreenSpace(pos) - new Vector2(healthBarDims.X / 2, 0);
                // Fill width is the health fraction of the modified maximum times 40, so 17 of 34
                // health with a modifier of 1 gives a 20-pixel bar.
                healthBar.Dims = new Vector2((health / (maxHealth * maxHealthMod)) * healthBarDims.X, healthBarDims.Y);
                healthBarBkg.Pos = healthBar.Pos;
                healthBarLeft.Pos = healthBar.Pos - new Vector2(healthBarLeft.Dims.X / 2, 0);
                healthBarRight.Pos = healthBar.Pos + new Vector2(healthBarDims.X, 0) + new Vector2(healthBarRight.Dims.X / 2, 0);
                // The fill is drawn last so it sits on top, and the end caps are centred on the
                // bar's two ends.
                healthBarBkg.Draw(new Vector2(0, 10));
                healthBarLeft.Draw(new Vector2(0, 10));
                healthBarRight.Draw(new Vector2(0, 10));
                healthBar.Draw(new Vector2(0, 10));
            }
            base.Draw(SHADOWMAP);
        }
    }
}
