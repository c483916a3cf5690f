/*
 * SkinningDataWriter: writes the Object3d.SkinningData a SkinnedModelProcessor puts in Model.Tag, in
 * the order Object3d.SkinningDataReader reads it: bind pose, inverse bind pose (count + matrices),
 * parent per bone (count + Int32), then the clips (count; per clip name, duration ticks, keyframe
 * count and per keyframe bone, time ticks, transform).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Object3d;

namespace ContentPipeline
{
    [ContentTypeWriter]
    public class SkinningDataWriter : ContentTypeWriter<SkinningData>
    {
        protected override void Write(ContentWriter output, SkinningData value)
        {
            WriteMatrices(output, value.BindPose);
            WriteMatrices(output, value.InverseBindPose);
            output.Write(value.SkeletonHierarchy.Count);
            foreach (int parent in value.SkeletonHierarchy)
                output.Write(parent);
            output.Write(value.AnimationClips.Count);
            foreach (KeyValuePair<string, AnimationClip> clip in value.AnimationClips)
            {
                output.Write(clip.Key);
                output.Write(clip.Value.Duration.Ticks);
                output.Write(clip.Value.Keyframes.Count);
                foreach (Keyframe keyframe in clip.Value.Keyframes)
                {
                    output.Write(keyframe.Bone);
                    output.Write(keyframe.Time.Ticks);
                    output.Write(keyframe.Transform);
                }
            }
        }

        static void WriteMatrices(ContentWriter output, List<Matrix> matrices)
        {
            output.Write(matrices.Count);
            foreach (Matrix matrix in matrices)
                output.Write(matrix);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "Object3d.SkinningDataReader, Object3d";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "Object3d.SkinningData, Object3d";
        }
    }
}
