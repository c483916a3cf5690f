/*
 * Drives a small repair mob that looks for a damaged Grunt, Zoom or Recycler, or any
 * ShifterPlatform, within reach and ahead of it on the path. It claims that host's single tinker
 * slot, or one of a platform's three seats. It then jumps onto a bone of the host along a timed
 * arc and rides it, copying the bone's rotation. Except on platforms, it also heals the host on a
 * fixed interval. When the host dies or deactivates, the tinker drops off and walks on, or counts
 * as leaked with it. When the tinker dies, it frees its slot or seat. Catching fire overrides the
 * whole cycle with a flame animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class Tinker : Mob
    {
        /// <summary>
        /// Target search runs on 200 ms ticks, and healing on 500 ms ticks. The jump lasts 555 ms,
        /// the span over which the arc is interpolated.
        /// </summary>
        McTimer targetTimer = new McTimer(200);
        McTimer healTimer = new McTimer(500);
        /// <summary>
        /// Becomes true once the jump timer completes; from then on the tinker is snapped to the
        /// host bone every frame and may heal.
        /// </summary>
        public bool jumpFinished = false;
        McTimer jumpTimer = new McTimer(555);
        public int assignmentType = 0;//1 Grunt 2 Zoom 3 Recycler 4 platform
        public string assignmentBone;
        protected Vector3 jumpStartPos;
        /// <summary>
        /// Fraction of the host's maximum health restored per heal tick: 1.15% every 500 ms, about
        /// 2.3% per second.
        /// </summary>
        public float healValue = .0115f;
        public Tinker(Vector3 POS, int WAVE, int DIFFICULTY, PassObject RETURNSCRAP, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, PassObject RETURNMOB)
            : base(Globals.content.Load<Model>("assets\\Bots\\Tinker\\Tinker"), POS, new Vector3(1.6f, 1.6f, 2f), Vector3.Zero, new Vector3(1), WAVE, DIFFICULTY, RETURNSCRAP, RETURNEFFECT, RETURNPROJECTILE, RETURNMOB)
        {
            id = 1;
            onFire = false;
            speedBase = 4.2f;
            speed = speedBase / Globals.currentFPS;
            baseHealth = 41.0f;
            maxHealth = baseHealth * difficultyBonus * (float)Math.Pow((1 + GameGlobals.mobLevelScaleing), (level - 1));
            health = maxHealth;
            armorValue = .1f + (.025f * (level - 1));
            exp = 1.5f * difficultyBonus;
            assignmentType = 0;
            // Scrap scales with mobLevelScaleing per level, e.g. level 2 gives 2 * (1 +
            // mobLevelScaleing).
            baseScrap = 2.0f * (float)Math.Pow((1.0F + GameGlobals.mobLevelScaleing), (level - 1));
            clip = skinningData.AnimationClips["Walk"];
            animationPlayer.StartClip(clip);
            string size = "";
            string type = "Tinker";
            string team = "Tinker";
            if (Globals.graphicQuality == 1f)
            {
                size = "256\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                size = "128\\";
            }
            // Steam effect attached to the model's Steam2 bone.
            smokeStacks.Add(new SteamStack(new Vector3(0.0f, 0.0f, 0.0f), "Steam2", ReturnEffect));
            SkinnedEffect effect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + team + "\\" + size + type + "_diffuse");
            AddAddonTex(effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + team + "\\" + size + type + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + team + "\\" + size + type + "_specular");
            name = "Tinker";
            try
            {
                portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\TinkerPortrait"), new Vector2(0, 0), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(192, 185), Color.White);
            }
            catch
            {
            }
        }
        public override void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers)
        {
            // The search timer keeps ticking even while the tinker is assigned, on fire or dead;
            // only the search itself is gated.
            targetTimer.UpdateTimer(Globals.gameTime);
            if (!onFire && !dead && targetTimer.Test())
            {
                // Only an unassigned tinker searches, so it never switches hosts while riding.
                if (assignment == null)
                {
                    for (int i = 0; i < mobs.Count; i++)
                    {
                        // Type checks use the exact runtime type name, so subclasses of these mobs
                        // do not match. A candidate must be within 6 units on the XY plane and
                        // alive. It must also be at least as close to the finish as this tinker.
                        // Units other than platforms must also be damaged.
                        if ((mobs[i].GetType().ToString() == "Hydraulic_Empire.Grunt" ||
                             mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom" ||
                             mobs[i].GetType().ToString() == "Hydraulic_Empire.Recycler" ||
                             mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform") &&
                            Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < 6 &&
                            (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform" || mobs[i].Health != mobs[i].MaxHealth) &&
                            !mobs[i].Dead && this.distanceToFinish >= mobs[i].DistanceToFinish)
                        {
                            Grunt assigneeG = null;
                            Zoom assigneeZ = null;
                            Recycler assigneeR = null;
                            ShifterPlatform assigneeSP = null;
                            if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Grunt")
                                assigneeG = (Grunt)mobs[i];
                            else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom")
                                assigneeZ = (Zoom)mobs[i];
                            else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                                assigneeSP = (ShifterPlatform)mobs[i];
                            else
                                assigneeR = (Recycler)mobs[i];
                            // A host with its slot taken, or a platform with 3 seats filled, is
                            // skipped and the loop goes on to the next mob.
                            if (((mobs[i].GetType().ToString() == "Hydraulic_Empire.Grunt" && assigneeG.tinkerSlot == null) ||
                                 (mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom" && assigneeZ.tinkerSlot == null) ||
                                 (mobs[i].GetType().ToString() == "Hydraulic_Empire.Recycler" && assigneeR.tinkerSlot == null) ||
                                (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform" && assigneeSP.seats.Count < 3)))
                            {
                                if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Grunt")
                                {
                                    assigneeG.tinkerSlot = this;
                                    assignment = assigneeG;
                                    assignmentType = 1;
                                    assignmentBone = "UpperBack";
                                }
                                else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.Zoom")
                                {
                                    assigneeZ.tinkerSlot = this;
                                    assignment = assigneeZ;
                                    assignmentType = 2;
                                    assignmentBone = "UpperBack";
                                }
                                else if (mobs[i].GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                                {
                                    assigneeSP.seats.Add(this);
                                    assignment = assigneeSP;
                                    assignmentType = 4;
                                    List<string> positions = new List<string>();
                                    positions.Add("C");
                                    positions.Add("B");
                                    positions.Add("A");
                                    // The seat bone follows the seat count after adding: the first
                                    // rider gets SeatC, the second SeatB and the third SeatA.
                                    assignmentBone = "Seat" + positions[assigneeSP.seats.Count - 1];
                                }
                                else
                                {
                                    assigneeR.tinkerSlot = this;
                                    assignment = assigneeR;
                                    assignmentType = 3;
                                    assignmentBone = "UpperBack";
                                }
                                // Stopping the walk and restarting both timers here means the arc
                                // and healing both start from zero at the moment of assignment.
                                dontWalk = true;
                                healTimer.Reset();
                                jumpTimer.Reset();
                                // A Grunt host gets the GruntJump clip; Zoom, Recycler and
                                // platform hosts all use ZoomJump.
                                if(assigneeG != null)
                                {
                                    if (currentClipName != "GruntJump")
                                    {
                                        RunClip("GruntJump", 9999999);
                                    }
                                }
                                else if (assigneeZ != null)
                                {
                                    if (currentClipName != "ZoomJump")
                                    {
                                        RunClip("ZoomJump", 9999999);
                                    }
                                }
                                else
                                {
                                    if (currentClipName != "ZoomJump")
                                    {
                                        RunClip("ZoomJump", 9999999);
                                    }
                                }
                                jumpFinished = false;
                                // The start point is copied so the arc is computed from a fixed
                                // origin while pos is overwritten each frame.
                                jumpStartPos = new Vector3(pos.X, pos.Y, pos.Z);
                                // The first qualifying mob in list order wins, not the nearest.
                                break;
                            }
                        }
                    }
                }
                // Reset on every completed tick, whether or not a host was found.
                targetTimer.Reset();
            }
            // While on fire, no host search happens. The tinker plays FlameJump once, then
            // switches to FlameRun after that clip ends.
            if (onFire && !dead)
            {
                if (currentClipName != "FlameJump" && currentClipName != "FlameRun")
                {
                    RunClip("FlameJump", 9999999);
                    // A Pelvis steam stack is added only if one is not already present, so
                    // repeated ignitions do not stack effects.
                    bool alreadySmoking = false;
                    for (int i = 0; i < smokeStacks.Count; i++)
                    {
                        if (smokeStacks[i].boneName == "Pelvis")
                        {
                            alreadySmoking = true;
                        }
                    }
                    if (!alreadySmoking)
                    {
                        smokeStacks.Add(new SteamStack(new Vector3(0.0f, 0.0f, 0.0f), "Pelvis", ReturnEffect));
                    }
                }
                if (currentClipName == "FlameJump" && animationPlayer.Test())
                {
                    if (currentClipName != "FlameRun")
                    {
                        RunClip("FlameRun", 9999999);
                    }
                }
            }
            // Base update runs after targeting and fire handling but before the riding logic, so
            // the jump position and bone snap below override any movement it applies.
            base.Update(grid, mobs, towers);
            if (dontWalk && !dead)
            {
                // dontWalk is only set true here together with an assignment, and this block
                // dereferences assignment, so it must be non-null whenever dontWalk is true.
                rot = assignment.Rot;
                jumpTimer.UpdateTimer(Globals.gameTime);
                if (!jumpTimer.Test() && !jumpFinished)
                {
                    // The landing point is recomputed every frame from the host's current bone, so
                    // the arc tracks a moving host.
                    Vector3 assignmentPos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                    float runPointSec = 1.33f;
                    float heightDifference = assignmentPos.Z - jumpStartPos.Z;
                    // x runs from 0 to about 3.0 over the 555 ms jump, peaking z at x = 2, around
                    // 369 ms. With a height difference of 2, z goes from -1.34 to 2.66 at the peak
                    // and ends near 1.64.
                    float x = (float)jumpTimer.Timer / (jumpTimer.MSec * runPointSec) * 4.0f;
                    float z = -(float)Math.Pow(x - 2.0f, 2) + (heightDifference * runPointSec);
                    float range = (float)jumpTimer.Timer / (float)jumpTimer.MSec;
                    Vector2 diffrence = new Vector2(assignmentPos.X - jumpStartPos.X,assignmentPos.Y - jumpStartPos.Y);
                    // Horizontal position is a straight lerp from the start to the bone by the
                    // ratio Timer/MSec, and the parabola z is added to the start height.
                    pos = new Vector3(jumpStartPos.X + (diffrence.X * range), jumpStartPos.Y + (diffrence.Y * range), jumpStartPos.Z + z);
                }
                else
                {
                    // Once the timer is done, jumpFinished latches so later frames skip the arc
                    // even if the timer is reset.
                    jumpFinished = true;
                    pos = assignment.Pos + Vector3.Transform(Vector3.Zero, assignment.GetAbsoluteTransformAll(assignmentBone)) * assignment.Scale;
                    if (assignment.GetType().ToString() == "Hydraulic_Empire.Grunt")
                    {
                        if (currentClipName != "GruntHit")
                        {
                            RunClip("GruntHit", 9999999);
                        }
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.Zoom")
                    {
                        if (currentClipName != "ZoomHit")
                        {
                            RunClip("ZoomHit", 9999999);
                        }
                    }
                    else if (assignmentType == 4)
                    {
                        if (currentClipName != "Standing")
                        {
                            RunClip("Standing", 9999999);
                        }
                    }
                    else
                    {
                        if (currentClipName != "ZoomHit")
                        {
                            RunClip("ZoomHit", 9999999);
                        }
                    }
                }
            }
            // Riding logic only runs after landing; a dead tinker skips it and is handled below.
            if (assignment != null && jumpFinished && !dead)
            {
                if (!assignment.Dead && assignment.Active)
                {
                    rot = Vector3.Zero;
                    Vector3 scale;
                    Vector3 translate;
                    Quaternion rotation;
                    // Only the rotation of the bone's absolute transform is kept, as
                    // rotMatrixAdditions, so the tinker turns with the bone while rot stays zero.
                    Matrix world2 = assignment.GetAbsoluteTransformAll(assignmentBone);
                    world2.Decompose(out scale, out rotation, out translate);
                    rotMatrixAdditions = Matrix.CreateFromQuaternion(rotation);
                    // Platform riders never heal their host.
                    if (assignmentType != 4)
                    {
                        healTimer.UpdateTimer(Globals.gameTime);
                        if (healTimer.Test())
                        {
                            // Copying the host's path each heal tick keeps the tinker's route
                            // current for when it later drops off.
                            pathNodes = assignment.PathNodes;
                            // For example, a host with 200 max health gains 2.3 health each 500 ms
                            // tick.
                            assignment.Health += (assignment.MaxHealth * healValue);
                            healTimer.Reset();
                        }
                    }
                }
                else
                {
                    // A host that leaked takes its rider with it.
                    if (assignment.leaked == true)
                    {
                        leaked = true;
                    }
                    else
                    {
                        rotMatrixAdditions = Matrix.Identity;
                        worldMat = Matrix.Identity;
                        // Otherwise the tinker takes over the host's grid state and position,
                        // clears its rotation overrides and assignment, and resumes walking.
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
            // On death the host's slot is cleared, or the tinker's platform seat removed, so
            // another tinker can claim it.
            if (dead)
            {
                if (assignment != null)
                {
                    if (assignment.GetType().ToString() == "Hydraulic_Empire.Zoom")
                    {
                        Zoom assignee = (Zoom)assignment;
                        assignee.tinkerSlot = null;
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.Grunt")
                    {
                        Grunt assignee = (Grunt)assignment;
                        assignee.tinkerSlot = null;
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.Recycler")
                    {
                        Recycler assignee = (Recycler)assignment;
                        assignee.tinkerSlot = null;
                    }
                    else if (assignment.GetType().ToString() == "Hydraulic_Empire.ShifterPlatform")
                    {
                        ShifterPlatform assignee = (ShifterPlatform)assignment;
                        assignee.seats.Remove(this);
                    }
                    // The body is set to Z = 0.01 so it drops from the host's bone to ground
                    // level.
                    pos = new Vector3(pos.X, pos.Y, .01f);
                    assignment.RemoveBuff("SwarmieZoomBuff");
                    assignment = null;
                }
            }
        }
    }
}
