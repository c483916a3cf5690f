/*
 * A small mob that jumps onto a larger ally and rides it. Every 200 ms, while it has no
 * assignment, it looks within 6 units for a live Zoom, Recycler or ShifterPlatform at least as
 * close to the finish as itself. It claims a free slot there (the Zoom's tinkerSlot, a Recycler's
 * left or right slot, or one of three platform seats) and starts a 555 ms jump toward the matching
 * bone. After landing it follows that bone and buffs a Zoom or Recycler with SwarmieZoomBuff. If
 * the carrier dies or goes inactive it goes back to walking; if the Swarmie dies it frees its
 * slot. The link is shared state: this Swarmie is written into the carrier's slot fields and read
 * back from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
    class Swarmie : Mob
    {
        /// <summary>
        /// Set once the jump timer has run out; from then on the Swarmie is placed on the carrier's
        /// bone every frame instead of flying.
        /// </summary>
        public bool jumpFinished;
        /// <summary>
        /// Kind of carrier: 1 Zoom, 2 Recycler, 4 ShifterPlatform; only 4 skips the buff after
        /// landing.
        /// </summary>
        public int assignmentType;
        /// <summary>
        /// Name of the carrier's bone that this Swarmie jumps to and rides on.
        /// </summary>
        public String assignmentBone;
        
        /// <summary>
        /// Position when the jump began; the fixed origin of the arc.
        /// </summary>
        protected Vector3 jumpStartPos;
        
        /// <summary>
        /// Spaces the searches for a carrier 200 ms apart.
        /// </summary>
        private McTimer targetTimer = new McTimer(200);
        /// <summary>
        /// Jump length: the flight lasts until this 555 ms timer tests true.
        /// </summary>
        private McTimer jumpTimer = new McTimer(555);

        public Swarmie(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(
            Globals.content.Load<Model>("assets\\Bots\\swarmie\\Swarmie"),
            POS,            //pos
            new Vector3(1.5f, 1.5f, 2.0f),      //scale
            new Vector3(0, 0, 0),               //rotation
            new Vector3(1.0f),
            WAVE,
            DIFFICULTY,
            RETURNSCRAP,
            RETURNEFFECT,
            RETURNPROJECTILE,
            RETURNMOB) 
        {
            id = 5;

            speedBase = 4.35f;
            speed = speedBase / Globals.currentFPS;
            baseHealth = 27;
            // The level scaling rate is divided by 1.15, so health grows more slowly per level
            // than with the plain rate.
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow((1.0f + GameGlobals.mobLevelScaleing / 1.15f), level - 1);
            health = maxHealth;
            armorValue = 0.0f + 0.0f * (level - 1);
            exp = 0.3f * difficultyBonus;
            // The scaled bounty factor divided by 1.2 is held at no less than 1, so scrap never
            // falls below 1.05; e.g. at level 1, 1 / 1.2 = 0.83 is raised to 1.
            baseScrap = 1.05f * Math.Max((float)Math.Pow((1.0f + GameGlobals.mobBountyScaleing), level - 1) / 1.2f, 1);
            
            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);

            string qualString = "";
            string bTex = "SwarmMother";
            string bStyleString = "SwarmMother";
            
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

            name = "Swarmie";

            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\SwarmiePortrait"),
                    new Vector2(0, 0),
                    new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY),
                    new Vector2(192, 185),
                    Color.White);
            }
            catch { }
        }

        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            // The search timer advances even while dead, but the search runs only while alive.
            targetTimer.UpdateTimer(Globals.gameTime);
            if (!dead)      //assignment finding
            {
                if (targetTimer.Test()) //look for jump targets
                {
                    // The search runs only without a carrier, so a Swarmie holds at most one slot
                    // at a time.
                    if (assignment == null)
                    {
                        for (int i = 0; i < mobs.Count; i++)      
                        {
                            // distanceToFinish >= the target's value means the carrier is no
                            // farther from the finish than this Swarmie; the first candidate in
                            // list order with a free slot wins.
                            if ((mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom" || 
                                mobs[i].GetType().ToString() == "Hydraulic_Empire.Recycler" || 
                                mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform") &&
                                Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < 6.0f &&
                                !mobs[i].Dead &&        //don't get the dead
                                distanceToFinish >= mobs[i].DistanceToFinish)   //get some ahead of the zoom if able
                            {
                                Zoom jumpZoomTarget = null;
                                Recycler jumpRecyclerTarget = null;
                                ShifterPlatform jumpSPTarget = null;

                                if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom")
                                {
                                    jumpZoomTarget = (Zoom)mobs[i];
                                }
                                else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                                {
                                    jumpSPTarget = (ShifterPlatform)mobs[i];
                                }
                                else
                                {
                                    jumpRecyclerTarget = (Recycler)mobs[i];
                                }

                                // A slot is free when the Zoom's tinkerSlot is empty, either side
                                // of a Recycler is empty, or a platform has fewer than 3 seats
                                // taken.
                                if ((mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom" && jumpZoomTarget.tinkerSlot == null) ||
                                    (mobs[i].GetType().ToString() == "Hydraulic_Empire.Recycler" && jumpRecyclerTarget.swarmieLeftSlot == null) ||
                                    (mobs[i].GetType().ToString() == "Hydraulic_Empire.Recycler" && jumpRecyclerTarget.swarmieRightSlot == null) ||
                                    (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform" && jumpSPTarget.seats.Count < 3))
                                {
                                    if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom")
                                    {
                                        jumpZoomTarget.tinkerSlot = this;
                                        assignment = jumpZoomTarget;
                                        assignmentType = 1;
                                        assignmentBone = "UpperBack";
                                    }
                                    else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                                    {
                                        // The seat bone comes from the seat count after adding:
                                        // the first rider gets SeatC, the second SeatB, the third
                                        // SeatA.
                                        jumpSPTarget.seats.Add(this);
                                        assignment = jumpSPTarget;
                                        assignmentType = 4;
                                        List<string> bones = new List<string>();
                                        bones.Add("C");
                                        bones.Add("B");
                                        bones.Add("A");
                                        assignmentBone = "Seat" + bones[jumpSPTarget.seats.Count - 1];
                                    }
                                    else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Recycler")
                                    {
                                        // The left side is filled first; the right only when the
                                        // left is already taken.
                                        if (jumpRecyclerTarget.swarmieLeftSlot == null)
                                        {
                                            jumpRecyclerTarget.swarmieLeftSlot = this;
                                            assignment = jumpRecyclerTarget;
                                            assignmentBone = "UpperBackLeft";
                                        }
                                        else
                                        {
                                            jumpRecyclerTarget.swarmieRightSlot = this;
                                            assignment = jumpRecyclerTarget;
                                            assignmentBone = "UpperBackRight";
                                        }
                                        assignmentType = 2;
                                    }
                                    // From here on dontWalk marks the Swarmie as attached and
                                    // drives the jump and ride handling below.
                                    dontWalk = true;

                                    ba.Reset();
                                    jumpTimer.Reset();
                                    // The Jump clip starts only if it isn't already playing, so a
                                    // running clip is not restarted.
                                    if (currentClipName != "Jump")
                                    {
                                        RunClip("Jump", 9999999);
                                    }
                                    jumpFinished = false;
                                    // Copied, not shared, so later changes to pos during the jump
                                    // leave the arc's origin fixed.
                                    jumpStartPos = new Vector3(pos.X, pos.Y, pos.Z);
                                    
                                    // Only one carrier is claimed per search.
                                    break;
                                }
                            }
                        }
                    }

                    targetTimer.Reset();
                }
            }
            
            base.Update(grid, mobs, towers);

            if (dontWalk && !dead)    //basically a targeting flag
            {
                // Matches the carrier's facing while flying; after landing rot is zeroed below and
                // the bone's rotation is used instead.
                rot = new Vector3(assignment.Rot.X, assignment.Rot.Y, assignment.Rot.Z);
                
                jumpTimer.UpdateTimer(Globals.gameTime);
                if (!jumpTimer.Test() && !jumpFinished)
                {
                    Vector3 jumpEndPos = new Vector3();

                    Zoom jumpZoomTarget = null;
                    Recycler jumpRecyclerTarget = null;

                    if (assignment.GetType().ToString() == "Hydraulic_Empire.Zoom")
                    {
                        // The end point is the bone's origin in world space: the bone transform
                        // applied to zero, scaled by the carrier's scale, plus the carrier's
                        // position; it is recomputed each frame so it follows a moving carrier.
                        jumpEndPos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                        jumpZoomTarget = (Zoom)assignment;
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.Recycler")
                    {
                        jumpRecyclerTarget = (Recycler)assignment;
                        if (jumpRecyclerTarget.swarmieLeftSlot == this)
                        {
                            jumpEndPos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                        }
                        if (jumpRecyclerTarget.swarmieRightSlot == this)
                        {
                            jumpEndPos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                        }
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                    {
                        jumpEndPos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                    }

                    float speed = 1.33f;
                    float dHeight = jumpEndPos.Z - jumpStartPos.Z;
                    // percentJumpTime runs from 0 to 4 / 1.33 ≈ 3.0 over the jump, so zOffset =
                    // −(p − 2)² + 1.33·dHeight peaks at p = 2 (about 369 ms in) at 1.33·dHeight
                    // and ends at 1.33·dHeight − 1.
                    float percentJumpTime = (float)jumpTimer.Timer / (jumpTimer.MSec * speed) * 4;
                    float zOffset = -(float)Math.Pow(percentJumpTime - 2, 2) + (dHeight * speed);
                    
                    // Horizontal travel is linear in the plain time fraction 0..1 and ignores the
                    // arc's speed factor.
                    float tempPercentTime = (float)jumpTimer.Timer / jumpTimer.MSec;
                    Vector2 linearMove = new Vector2(jumpEndPos.X - jumpStartPos.X, jumpEndPos.Y - jumpStartPos.Y);
                    pos = new Vector3(jumpStartPos.X + (linearMove.X * tempPercentTime), 
                        jumpStartPos.Y + (linearMove.Y * tempPercentTime), 
                        jumpStartPos.Z + zOffset);
                }
                else        //finished the jump (need to get the correct position, hence the possible redundancy of the "snap" method
                {
                    // After the timer runs out the position is snapped to the bone every frame, so
                    // the Swarmie rides along with the carrier.
                    Zoom jumpZoomTarget = null;
                    Recycler jumpRecyclerTarget = null;

                    jumpFinished = true;

                    pos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                    if (assignment.GetType().ToString() == "Hydraulic_Empire.Zoom")
                    {
                        pos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                        jumpZoomTarget = (Zoom)assignment;
                        
                        if (currentClipName != "OnMob")
                        {
                            RunClip("OnMob", 9999999);
                        }
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.Recycler")
                    {
                        jumpRecyclerTarget = (Recycler)assignment;
                        if (jumpRecyclerTarget.swarmieLeftSlot == this)
                        {
                            pos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                        }
                        if (jumpRecyclerTarget.swarmieRightSlot == this)
                        {
                            pos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                        }

                        if (currentClipName != "OnMob")
                        {
                            RunClip("OnMob", 9999999);
                        }
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                    {
                        // Platform riders stand instead of clinging and get no buff.
                        if (currentClipName != "Standing")
                        {
                            RunClip("Standing", 9999999);
                        }
                    }

                    // A Zoom or Recycler gets a single SwarmieZoomBuff; the check keeps a second
                    // rider from adding another.
                    if (assignmentType != 4)
                    {
                        if (currentClipName != "OnMob")
                        {
                            RunClip("OnMob", 9999999);
                        }

                        if (!assignment.CheckForBuff("SwarmieZoomBuff"))
                        {
                            assignment.AddBuff(new SwarmieZoomBuff(assignment, 1.0f));
                        }
                    }
                }
            }

            if (assignment != null)
            {
                if (jumpFinished && !dead)
                {
                    // On a live, active carrier the bone's rotation is extracted, with scale and
                    // translation thrown away, and applied as an extra rotation matrix while base
                    // rot is zero.
                    if (!assignment.Dead && assignment.Active)
                    {
                        rot = Vector3.Zero;
                        Vector3 tempMatScaleIgnore = Vector3.Zero;
                        Vector3 tempMatTransIgnore;
                        Quaternion tempMatRotQuart;
                        assignment.GetAbsoluteTransformAll(assignmentBone).Decompose(out tempMatScaleIgnore, out tempMatRotQuart, out tempMatTransIgnore);
                        rotMatrixAdditions = Matrix.CreateFromQuaternion(tempMatRotQuart);
                    }
                    else if (assignment.leaked)
                    {
                        // A carrier that leaked takes its rider with it.
                        leaked = true;
                    }
                    else
                    {
                        //clean that shit:
                        assignment.RemoveBuff("SwarmieZoomBuff");

                        // Carrier dead or inactive: its buff is removed, the extra rotation is
                        // cleared, the carrier's grid information is copied to this Swarmie, and
                        // it is set down at the carrier's position to walk again.
                        rotMatrixAdditions = Matrix.Identity;
                        worldMat = Matrix.Identity;

                        assignment.CopyAllGridInfo(this, grid);

                        pos = new Vector3(assignment.Pos.X, assignment.Pos.Y, assignment.Pos.Z);

                        assignment = null;
                        dontWalk = false;

                        if (currentClipName != "Walk")
                        {
                            RunClip("Walk", 9999999);
                        }
                    }
                }
            }

            if (dead && assignment != null)
            {
                // On death the slot this Swarmie held is cleared, so another Swarmie can claim it.
                if (assignment.GetType().ToString() == "Hydraulic_Empire.Zoom")
                {
                    Zoom tempZoom = (Zoom)assignment;
                    tempZoom.tinkerSlot = null;
                }
                else if (assignment.GetType().ToString() == "Hydraulic_Empire.Recycler")
                {
                    Recycler tempRec = (Recycler)assignment;
                    if (tempRec.swarmieLeftSlot == this)
                    {
                        tempRec.swarmieLeftSlot = null;
                    }
                    if (tempRec.swarmieRightSlot == this)
                    {
                        tempRec.swarmieRightSlot = null;
                    }
                }
                else if (assignment.GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                {
                    ShifterPlatform tempSP = (ShifterPlatform)assignment;
                    tempSP.seats.Remove(this);
                }
                
                // The body is set down at z 0.01, the carrier's buff removed and the assignment
                // dropped, so this block runs only once.
                pos = new Vector3(pos.X, pos.Y, 0.01f);
                assignment.RemoveBuff("SwarmieZoomBuff");
                assignment = null;
            }
        }
    }
}
