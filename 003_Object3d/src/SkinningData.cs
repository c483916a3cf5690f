/*
 * What a skinned model carries in Model.Tag: the skeleton's bind pose and inverse bind pose, each
 * bone's parent index (-1 for the root; a parent always comes before its children) and every
 * animation clip by name. A clip is a duration and its keyframes, sorted by time; a keyframe sets
 * one bone's transform, relative to its parent, at one time. The content pipeline writes them and
 * SkinningDataReader reads them back.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Object3d
{
    public class SkinningData
    {
        public SkinningData(Dictionary<string, AnimationClip> ANIMATIONCLIPS, List<Matrix> BINDPOSE,
            List<Matrix> INVERSEBINDPOSE, List<int> SKELETONHIERARCHY)
        {
            AnimationClips = ANIMATIONCLIPS;
            BindPose = BINDPOSE;
            InverseBindPose = INVERSEBINDPOSE;
            SkeletonHierarchy = SKELETONHIERARCHY;
        }

        public Dictionary<string, AnimationClip> AnimationClips { get; private set; }
        public List<Matrix> BindPose { get; private set; }
        public List<Matrix> InverseBindPose { get; private set; }
        public List<int> SkeletonHierarchy { get; private set; }
    }

    public class AnimationClip
    {
        public AnimationClip(TimeSpan DURATION, List<Keyframe> KEYFRAMES)
        {
            Duration = DURATION;
            Keyframes = KEYFRAMES;
        }

        public TimeSpan Duration { get; private set; }
        public List<Keyframe> Keyframes { get; private set; }
    }

    public class Keyframe
    {
        public Keyframe(int BONE, TimeSpan TIME, Matrix TRANSFORM)
        {
            Bone = BONE;
            Time = TIME;
            Transform = TRANSFORM;
        }

        public int Bone { get; private set; }
        public TimeSpan Time { get; private set; }
        public Matrix Transform { get; private set; }
    }

    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        protected override SkinningData Read(ContentReader input, SkinningData existingInstance)
        {
            List<Matrix> bindPose = ReadMatrices(input);
            List<Matrix> inverseBindPose = ReadMatrices(input);
            List<int> hierarchy = new List<int>();
            for (int count = input.ReadInt32(); count > 0; count--)
            {
                hierarchy.Add(input.ReadInt32());
            }
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            for (int count = input.ReadInt32(); count > 0; count--)
            {
                string name = input.ReadString();
                TimeSpan duration = TimeSpan.FromTicks(input.ReadInt64());
                List<Keyframe> keyframes = new List<Keyframe>();
                for (int k = input.ReadInt32(); k > 0; k--)
                {
                    keyframes.Add(new Keyframe(input.ReadInt32(), TimeSpan.FromTicks(input.ReadInt64()), input.ReadMatrix()));
                }
                clips.Add(name, new AnimationClip(duration, keyframes));
            }
            return new SkinningData(clips, bindPose, inverseBindPose, hierarchy);
        }

        static List<Matrix> ReadMatrices(ContentReader input)
        {
            List<Matrix> list = new List<Matrix>();
            for (int count = input.ReadInt32(); count > 0; count--)
            {
                list.Add(input.ReadMatrix());
            }
            return list;
        }
    }
}
