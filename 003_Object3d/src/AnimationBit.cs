/*
 * One step of a LoadedSkinAnimation: from START to END ms into the animation, the bone called
 * BONENAME turns by ROT (radians about X, Y and Z) on every update.
 */
using System;
using Microsoft.Xna.Framework;

namespace Object3d
{
    public class AnimationBit
    {
        protected int start, end;
        protected string boneName;
        protected Vector3 rot;

        public AnimationBit(int START, int END, string BONENAME, Vector3 ROT)
        {
            start = START;
            end = END;
            boneName = BONENAME;
            rot = ROT;
        }

        public string BoneName
        {
            get { return boneName; }
        }

        public Vector3 Rot
        {
            get { return rot; }
        }

        public bool InRange(int TIME)
        {
            return TIME >= start && TIME < end;
        }
    }
}
