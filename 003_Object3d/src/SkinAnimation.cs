/*
 * Base skeletal animation that writes per-bone matrices into an AnimationPlayer. Update runs only
 * while cycles is 0 or cycles remain. It then either eases aniPos back toward rest, or calls
 * RunAnimation and marks the event launched once aniPos reaches eventLocation. The default
 * RunAnimation is a procedural walk: aniPos advances by a fixed step, wraps at cycleLength and
 * counts a cycle, and the hips, knees, shoulders and neck are posed from its sine. Subclasses
 * override RunAnimation, AnimationFinished, AnimationStarted and StartAnimation to supply other
 * motion.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Object2d;

namespace Object3d
{
    public class SkinAnimation
    {
        protected int cycles;//0 for infinite
        protected int currentCycle; //once this starts reaching a cycle, animation completed
        protected int startBone;//for animating bones, unique and autoset for each model, not needed if hand animated
        protected float cycleLength;
        protected float eventLocation;
        protected double aniPos;
        protected bool returnToResting;
        protected bool eventSet;
        protected bool eventLaunched;

        protected ButtonClick startEvent;
        /// <summary>
        /// Bind-pose matrices copied into the player on start. Only the first constructor sets
        /// them, which is why StartAnimation checks for null.
        /// </summary>
        protected Matrix[] startPos;

        #region Constructors

        /// <summary>
        /// Defaults to unlimited cycles, each 2π long, the period of the sine the walk uses.
        /// </summary>
        public SkinAnimation(Matrix[] bindPos)
        {
            returnToResting = false;
            eventSet = false;
            aniPos = 0;
            cycles = 0;
            cycleLength = MathHelper.TwoPi;
            startPos = bindPos;
        }

        /// <summary>
        /// Does not set startPos, so StartAnimation leaves bone transforms untouched for animations
        /// built this way.
        /// </summary>
        public SkinAnimation(int CYCLES, float CYCLELENGTH, float EVENTLOCATION, ButtonClick STARTEVENT)
        {
            aniPos = 0;
            cycles = CYCLES;
            cycleLength = CYCLELENGTH;
            eventLocation = EVENTLOCATION;
            eventLaunched = false;
            if (STARTEVENT != null)
            {
                eventSet = true;
                startEvent = STARTEVENT;
            }
            else
            {
                eventSet = false;
            }
            
        }

        #endregion Constructors

        #region Accessors and Mutators

        public bool EventSet
        {
            get { return eventSet; }
            set { eventSet = value; }
        }

        public bool EventLaunched
        {
            get { return eventLaunched; }
            set { eventLaunched = value; }
        }

        public float EventLocation
        {
            get { return eventLocation; }
            set { eventLocation = value; }
        }

        public ButtonClick StartEvent
        {
            get { return startEvent; }
        }
        #endregion Accessors and Mutators

        public virtual void Update(ModelBoneCollection bones, AnimationPlayer aniPlayer, Matrix[] bindPos)
        {
            if (cycles == 0 || cycles > currentCycle)
            {
                if (returnToResting)
                {
                    ReturnToResting();
                }
                else
                {
                    RunAnimation(bones, aniPlayer, bindPos);
                    // The event is marked at most once per cycle, because eventLaunched is cleared
                    // when aniPos wraps.
                    if (eventSet && aniPos >= eventLocation && !eventLaunched)
                    {
                        eventLaunched = true;
                    }
                }
            }
        }

        public virtual void RunAnimation(ModelBoneCollection bones, AnimationPlayer aniPlayer, Matrix[] bindPos)
        {
            // With the default 2π cycle, 32 calls bring aniPos to 6.4, which wraps to about 0.12
            // and counts one cycle.
            aniPos = aniPos + 0.2;
            if (aniPos >= cycleLength)
            {
                currentCycle += 1;
                aniPos %= cycleLength;
                eventLaunched = false;
            }
            
            #region Old Animation Code

            #region Finding Start

            if (startBone == 0)
            {
                try
                {
                    startBone = bones["Rig"].Index + 1;
                }
                catch
                {
                    try
                    {
                        startBone = bones["LowerTorso"].Index;
                    }
                    catch
                    {
                        try
                        {
                            startBone = bones["Handle"].Index;
                        }
                        catch
                        {
                            startBone = 3;
                        }
                    }
                }
            }
            #endregion Finding Start

            // The hips swing in opposite phase, and the knees use the absolute sine so they only
            // bend one way. Each shoulder swings against the hip on its own side.
            int s = bones["RightHip"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)(Math.Sin(aniPos)), 0, 0)
            * bindPos[s];


            s = bones["RightKnee"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)Math.Abs((Math.Sin(aniPos))), 0, 0)
            * bindPos[s];

            s = bones["LeftHip"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)(-Math.Sin(aniPos)), 0, 0)
            * bindPos[s];


            s = bones["LeftKnee"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)Math.Abs((Math.Sin(aniPos))), 0, 0)
            * bindPos[s];

            s = bones["RightShoulder"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)(-Math.Sin(aniPos)), 0, 0)
            * bindPos[s];

            // The elbows are held at a fixed quarter turn instead of following aniPos.
            s = bones["RightElbow"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)Math.PI / 2, 0, 0)
            * bindPos[s];

            s = bones["LeftShoulder"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)(Math.Sin(aniPos)), 0, 0)
            * bindPos[s];

            s = bones["LeftElbow"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll((float)Math.PI / 2, 0, 0)
            * bindPos[s];

            // The neck rolls with a sixth of the swing amplitude.
            s = bones["Neck"].Index - startBone;
            aniPlayer.boneTransforms[s] =
            Matrix.CreateFromYawPitchRoll(0,0, (float)Math.Sin(aniPos) / 6)
            * bindPos[s];
            #endregion Old Animation Code
        }

        /// <summary>
        /// Steps aniPos toward 0 by 0.1 per call, and snaps it to 0 once its sine is smaller than
        /// sin 0.2, which happens near any multiple of π. From 1.0 the next value is 0.9; at 3.1
        /// the sine is about 0.04, so it snaps to 0. Only aniPos changes, not the bone transforms.
        /// </summary>
        public virtual void ReturnToResting()
        {
            if (Math.Abs(Math.Sin(aniPos)) < Math.Sin(.2))
            {
                aniPos = 0;
            }
            if (aniPos != 0 && Math.Abs(aniPos) > .1)
            {
                aniPos += (-aniPos / Math.Abs(aniPos)) * .1;
            }
            else
            {
                aniPos = 0;
            }
        }

        /// <summary>
        /// Unlimited animations, with cycles 0, never report finished.
        /// </summary>
        public virtual bool AnimationFinished()
        {
            if (cycles != 0 && cycles <= currentCycle)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True as soon as a cycle has completed or aniPos has moved from zero.
        /// </summary>
        public virtual bool AnimationStarted()
        {
            if (currentCycle != 0 || aniPos != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resets the cycle count, position and event flag, then copies the bind pose into every
        /// player bone.
        /// </summary>
        public virtual void StartAnimation(AnimationPlayer aniPlayer)
        {
            currentCycle = 0;
            aniPos = 0;
            eventLaunched = false;
            for (int r = 0; startPos != null && r < aniPlayer.boneTransforms.Length; r++)
            {
                aniPlayer.boneTransforms[r] = startPos[r];
            }
        }
    }
}
