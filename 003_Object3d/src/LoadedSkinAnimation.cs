/*
 * A skin animation driven by timed bone rotations read from an XML file, instead of the procedural
 * motion of its base class. The base constructor stores the bind pose first, and LoadAnimation
 * needs it to size the per-bone accumulators. Each RunAnimation call advances a timer. Every
 * loaded bit whose range holds the current time multiplies its rotation onto that bone's running
 * total, so an active bit adds its rotation again on each call. When the timer runs out, the
 * animation restarts and counts a cycle, unless dontReset is set; in that case it reports itself
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Xml.Linq;

using Object2d;

namespace Object3d
{
    public class LoadedSkinAnimation : SkinAnimation
    {
        protected List<AnimationBit> bits = new List<AnimationBit>();
        protected bool dontReset;
        protected int length;
        protected int fps;
        protected McTimer timer;
        /// <summary>
        /// Per-bone rotation built up since the last start, indexed like the bind pose. It is reset
        /// to identity on load and on every StartAnimation.
        /// </summary>
        protected Matrix[] sumOfTransforms;

        public LoadedSkinAnimation(Matrix[] bindPos, string FILE) : base(bindPos)
        {
            LoadAnimation(FILE);
        }

        /// <summary>
        /// LoadAnimation runs first, so a null STARTEVENT clears any eventSet that a nonzero
        /// eventTime in the file turned on.
        /// </summary>
        public LoadedSkinAnimation(Matrix[] bindPos, string FILE, ButtonClick STARTEVENT)
            : base(bindPos)
        {
            LoadAnimation(FILE);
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

        /// <summary>
        /// FILE is given without its extension. Only the first Animation element supplies the
        /// timing values, and its time, cycles, eventTime, dontReset and fps children must all be
        /// present, because reading Value from a missing element throws. Every AnimationBit found
        /// under the Animation elements adds one bone rotation with a start, an end, a bone name
        /// and Rot x, y and z.
        /// </summary>
        public void LoadAnimation(string FILE)
        {
            XDocument doc = XDocument.Load(FILE + ".xml");
            List<XElement> Args = doc.Descendants("Animation").Select(t => t).ToList();
            if (Args.Count > 0)
            {
                length = Convert.ToInt32(Args[0].Element("time").Value, Globals.culture);
                timer = new McTimer(length);
                cycles = Convert.ToInt32(Args[0].Element("cycles").Value, Globals.culture);
                eventLocation = Convert.ToInt32(Args[0].Element("eventTime").Value, Globals.culture);
                if (eventLocation != 0)
                {
                    eventSet = true;
                }
                // Only the exact text 1 turns dontReset on.
                if (Args[0].Element("dontReset").Value == "1")
                {
                    dontReset = true;
                }
                else
                {
                    dontReset = false;
                }
                fps = Convert.ToInt32(Args[0].Element("fps").Value, Globals.culture);

                List<XElement> BitsT = Args.Descendants("AnimationBit").Select(t => t).ToList();
                for (int r = 0; r < BitsT.Count; r++)
                {
                    bits.Add(new AnimationBit(
                        Convert.ToInt32(BitsT[r].Element("start").Value, Globals.culture),
                        Convert.ToInt32(BitsT[r].Element("end").Value, Globals.culture),
                        BitsT[r].Element("boneName").Value,
                        new Vector3(
                        (float)Convert.ToDouble(BitsT[r].Element("Rot").Element("x").Value, Globals.culture),
                        (float)Convert.ToDouble(BitsT[r].Element("Rot").Element("y").Value, Globals.culture),
                        (float)Convert.ToDouble(BitsT[r].Element("Rot").Element("z").Value, Globals.culture))));
                }
            }
            sumOfTransforms = new Matrix[startPos.Length];
            for (int i = 0; i < sumOfTransforms.Length; i++)
            {
                sumOfTransforms[i] = Matrix.Identity;
            }
        }

        public override void RunAnimation(ModelBoneCollection bones, AnimationPlayer aniPlayer, Matrix[] bindPos)
        {
            timer.UpdateTimer(Globals.gameTime);

            
            #region Finding Start

            // The first bone index is found once and cached: the bone after Rig, else LowerTorso,
            // else Handle, else 3. Each lookup that throws falls through to the next name.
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
            
            for (int o = 0; o < bits.Count; o++)
            {
                if (bits[o].InRange(timer.Timer))
                {
                    // Bone indices are made relative to startBone so they address the bind pose
                    // and the player's transform array.
                    int s = bones[bits[o].BoneName].Index - startBone;
                    // Rot.Y is passed as yaw, Rot.X as pitch and Rot.Z as roll.
                    sumOfTransforms[s] = Matrix.CreateFromYawPitchRoll((float)Convert.ToDouble(bits[o].Rot.Y, Globals.culture),
                        (float)Convert.ToDouble(bits[o].Rot.X, Globals.culture), (float)Convert.ToDouble(bits[o].Rot.Z, Globals.culture)) * sumOfTransforms[s];
                    aniPlayer.boneTransforms[s] = sumOfTransforms[s] * startPos[s];
                }
            }
            // StartAnimation zeroes currentCycle, so the count is saved first and written back one
            // higher.
            if (timer.Test() && !dontReset)
            {
                timer.Reset();
                int cycle = currentCycle;
                StartAnimation(aniPlayer);
                currentCycle = cycle + 1;
            }

            aniPos = timer.Timer;
        }

        
        /// <summary>
        /// Reports finished only for a non-resetting animation whose timer has run out. A resetting
        /// animation never reports finished here.
        /// </summary>
        public override bool AnimationFinished()
        {
            if (timer.Test() && dontReset)
            {
                return true;
            }
            return false;
        }

        public override bool AnimationStarted()
        {
            if (currentCycle != 0 || aniPos != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// On top of the base reset, restarts the timer and clears the accumulated rotations. Every
        /// entry of aniPlayer.boneTransforms is reset from startPos, so startPos must be at least
        /// as long.
        /// </summary>
        public override void StartAnimation(AnimationPlayer aniPlayer)
        {
            currentCycle = 0;
            aniPos = 0;
            eventLaunched = false;
            timer.Reset();
            for (int r = 0; r < aniPlayer.boneTransforms.Length; r++)
            {
                aniPlayer.boneTransforms[r] = startPos[r];
            }
            sumOfTransforms = new Matrix[startPos.Length];
            for (int i = 0; i < sumOfTransforms.Length; i++)
            {
                sumOfTransforms[i] = Matrix.Identity;
            }
        }
    }
}
