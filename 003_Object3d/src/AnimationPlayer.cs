/*
 * Plays one AnimationClip of a SkinningData. boneTransforms holds each bone's pose relative to its
 * parent (indexed by skeleton bone, i.e. model bone index - startBone), and the world and skin
 * transforms are built from it. The clip loops. Played in reverse, the pose runs from the clip's end
 * back to its start; either way the time played counts up, so Test() turns true once the whole
 * clip has played (and stays true until the next StartClip), and Fire() answers true once per
 * play when the time played passes fireTime (ms).
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Object3d
{
    public class AnimationPlayer
    {
        protected AnimationClip currentClip;
        protected TimeSpan timePlayed, samplePos;
        protected int currentKeyframe;
        protected bool finished, fired;
        protected SkinningData skinningData;
        protected Matrix[] worldTransforms, skinTransforms;

        public Matrix[] boneTransforms;
        public int fireTime = 9999999;

        public AnimationPlayer(SkinningData SKINNINGDATA)
        {
            skinningData = SKINNINGDATA;
            boneTransforms = new Matrix[skinningData.BindPose.Count];
            worldTransforms = new Matrix[skinningData.BindPose.Count];
            skinTransforms = new Matrix[skinningData.BindPose.Count];
            skinningData.BindPose.CopyTo(boneTransforms, 0);
        }

        public AnimationClip CurrentClip
        {
            get { return currentClip; }
        }

        public void StartClip(AnimationClip clip)
        {
            currentClip = clip;
            timePlayed = TimeSpan.Zero;
            samplePos = TimeSpan.Zero;
            currentKeyframe = 0;
            finished = false;
            fired = false;
            skinningData.BindPose.CopyTo(boneTransforms, 0);
        }

        public void Update(TimeSpan time, bool relativeToCurrentTime, Matrix rootTransform, bool REVERSE)
        {
            UpdateBoneTransforms(time, relativeToCurrentTime, REVERSE);
            UpdateWorldTransforms(rootTransform);
            UpdateSkinTransforms();
        }

        public void UpdateBoneTransforms(TimeSpan time, bool relativeToCurrentTime, bool REVERSE)
        {
            if (currentClip == null)
                throw new InvalidOperationException("AnimationPlayer.Update was called before StartClip");
            if (relativeToCurrentTime)
                time += timePlayed;
            TimeSpan duration = currentClip.Duration;
            if (time >= duration)
            {
                finished = true;
                if (duration > TimeSpan.Zero)
                {
                    time = TimeSpan.FromTicks(time.Ticks % duration.Ticks);
                }
                else
                {
                    time = TimeSpan.Zero;
                }
                fired = false;
            }
            timePlayed = time;

            TimeSpan sample = REVERSE ? duration - time : time;
            if (sample < samplePos)
            {
                currentKeyframe = 0;
                skinningData.BindPose.CopyTo(boneTransforms, 0);
            }
            samplePos = sample;

            IList<Keyframe> keyframes = currentClip.Keyframes;
            while (currentKeyframe < keyframes.Count && keyframes[currentKeyframe].Time <= sample)
            {
                Keyframe keyframe = keyframes[currentKeyframe];
                boneTransforms[keyframe.Bone] = keyframe.Transform;
                currentKeyframe++;
            }
        }

        public void UpdateWorldTransforms(Matrix rootTransform)
        {
            worldTransforms[0] = boneTransforms[0] * rootTransform;
            for (int bone = 1; bone < worldTransforms.Length; bone++)
            {
                int parentBone = skinningData.SkeletonHierarchy[bone];
                worldTransforms[bone] = boneTransforms[bone] * worldTransforms[parentBone];
            }
        }

        public void UpdateSkinTransforms()
        {
            for (int bone = 0; bone < skinTransforms.Length; bone++)
            {
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
            }
        }

        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }

        /// <summary>
        /// True when the clip has played to its end; true as well when no clip was started.
        /// </summary>
        public bool Test()
        {
            return currentClip == null || finished;
        }

        /// <summary>
        /// True once per play of the clip, on the first call after the time played reaches fireTime.
        /// </summary>
        public bool Fire()
        {
            if (currentClip != null && !fired && timePlayed.TotalMilliseconds >= fireTime)
            {
                fired = true;
                return true;
            }
            return false;
        }
    }
}
