/*
 * SkinnedModelProcessor: builds a skinned model the game's Skinned3dMap can animate. It finds the one
 * skeleton, folds every transform outside it into the root bone and the meshes (vertices end up in
 * model space, every non-bone node gets identity), moves meshes out of the skeleton, and puts the
 * skeleton alone under a node "Rig" at the end of the tree, so model bone Rig.Index + 1 + i is skin
 * bone i and no model bone follows the skeleton. It checks the skeleton (named, unique, at most 72
 * bones), binds meshes without weights to their bone (else the root bone), turns weights into 4
 * blend indices/weights, gives every mesh a textured SkinnedMaterialContent (loads as SkinnedEffect)
 * and stores an Object3d.SkinningData (bind pose, inverse bind pose, parents, every clip with its
 * keyframes sorted by time) in Model.Tag; SkinningDataWriter writes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Object3d;

namespace ContentPipeline
{
    /// <summary>
    /// Process has to run its steps in this order: it finds the skeleton, rearranges the tree and
    /// only then flattens the bones and indexes their names, and it binds unweighted meshes before
    /// base.Process. The boneIndices field filled here is state shared with ProcessVertexChannel
    /// and BuildSkinningData, so both rely on Process having set it first; base.Process calls back
    /// into ProcessVertexChannel and ConvertMaterial. After base.Process, the model bones that
    /// follow Rig are checked name by name against the flattened skeleton, and then the skinning
    /// data is built from the rearranged tree.
    /// </summary>
    [ContentProcessor(DisplayName = "Skinned Model - Hydraulic Empire")]
    public class SkinnedModelProcessor : ModelProcessor
    {
        /// <summary>
        /// Tying the limit to SkinnedEffect's own constant keeps the bone-count check in Process
        /// equal to what the effect can take.
        /// </summary>
        public const int MaxBones = SkinnedEffect.MaxBones;
        /// <summary>
        /// Maps each skeleton bone name to its position in the flattened order. Process refills it
        /// on every run; ProcessVertexChannel reads it for blend indices and BuildSkinningData
        /// reads it for keyframe bones.
        /// </summary>
        Dictionary<string, int> boneIndices;

        /// <summary>Texture for materials that have none, relative to the source file.</summary>
        [DefaultValue(null)]
        public string Texture { get; set; }

        [DefaultValue(typeof(TextureProcessorOutputFormat), "Color")]
        public override TextureProcessorOutputFormat TextureFormat { get; set; } = TextureProcessorOutputFormat.Color;

        /// <summary>
        /// The setter discards what it is given, so SkinnedEffect stays the default whatever the
        /// build parameter says.
        /// </summary>
        public override MaterialProcessorDefaultEffect DefaultEffect
        {
            get { return MaterialProcessorDefaultEffect.SkinnedEffect; }
            set { }
        }

        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            BoneContent skeleton = FindSkeleton(input);
            // Arrange may return a new root when the skeleton was the input root, so input is
            // reassigned and used from here on.
            input = Arrange(input, skeleton, context);
            // The order FlattenSkeleton gives becomes the bone numbering used by blend indices,
            // the parent list and keyframes.
            IList<BoneContent> bones = MeshHelper.FlattenSkeleton(skeleton);
            if (bones.Count > MaxBones)
                throw new InvalidContentException($"The skeleton has {bones.Count} bones; SkinnedEffect takes at most {MaxBones}.", skeleton.Identity);
            boneIndices = new Dictionary<string, int>();
            // TryAdd fails on a second bone with an already-seen name, so two bones both named
            // "Hand" make the later one throw instead of sharing an index.
            for (int i = 0; i < bones.Count; i++)
                if (string.IsNullOrEmpty(bones[i].Name) || !boneIndices.TryAdd(bones[i].Name, i))
                    throw new InvalidContentException($"Skeleton bone {i} has an empty or repeated name \"{bones[i].Name}\".", bones[i].Identity);

            ModelContentHelper.PrepareGeometry(input);
            // Meshes that Arrange moved out of the skeleton already carry weights, so this only
            // binds meshes that were outside it, to the root bone.
            foreach (MeshContent mesh in ModelContentHelper.Descendants(input).OfType<MeshContent>())
                BindUnweighted(mesh, skeleton.Name, context);

            ModelContent model = base.Process(input, context);

            // If Rig is model bone 7 and the skeleton has 20 bones, model bones 8 to 27 must carry
            // the names of bones 0 to 19, and the model must end at bone 27.
            int startBone = model.Bones.First(b => b.Name == "Rig").Index + 1;
            if (model.Bones.Count - startBone != bones.Count || Enumerable.Range(0, bones.Count).Any(i => model.Bones[startBone + i].Name != bones[i].Name))
                throw new InvalidContentException("Model bones after \"Rig\" do not match the skeleton.", input.Identity);
            model.Tag = BuildSkinningData(input, bones, context);
            return model;
        }

        static BoneContent FindSkeleton(NodeContent input)
        {
            // A root bone is a BoneContent whose parent is not a bone; any other bone belongs to
            // some root's skeleton.
            List<BoneContent> roots = ModelContentHelper.Descendants(input).OfType<BoneContent>().Where(b => !(b.Parent is BoneContent)).ToList();
            if (roots.Count != 1)
                throw new InvalidContentException(roots.Count == 0 ? "No skeleton (BoneContent) in the model."
                    : "A skinned model needs one skeleton; root bones: " + string.Join(", ", roots.Select(r => r.Name)), input.Identity);
            return roots[0];
        }

        static NodeContent Arrange(NodeContent root, BoneContent skeleton, ContentProcessorContext context)
        {
            // The root bone's keyframes are relative to its parent, whose transform Flatten folds into the root bone.
            Matrix above = skeleton.Parent == null ? Matrix.Identity : skeleton.Parent.AbsoluteTransform;
            // Distinct makes sure a clip reached through several nodes is multiplied by the parent
            // transform only once.
            if (above != Matrix.Identity)
                foreach (AnimationContent animation in ModelContentHelper.Descendants(root).SelectMany(n => n.Animations.Values).Distinct())
                    if (animation.Channels.TryGetValue(skeleton.Name, out AnimationChannel channel))
                        foreach (AnimationKeyframe key in channel)
                            key.Transform *= above;
            // A skeleton at the root gets a new parent, so it can later be detached and placed
            // under Rig beside the meshes.
            if (skeleton == root)
            {
                root = new NodeContent { Name = "Root", Identity = skeleton.Identity };
                root.Children.Add(skeleton);
            }
            Flatten(root, Matrix.Identity, skeleton);
            // ToList takes a snapshot first, because the loop moves meshes out of the tree it
            // walks.
            foreach (MeshContent mesh in ModelContentHelper.Descendants(skeleton).OfType<MeshContent>().ToList())
            {
                // Climbs to the nearest bone ancestor; the loop ends because every mesh found here
                // sits inside the skeleton.
                NodeContent bone = mesh.Parent;
                while (!(bone is BoneContent))
                    bone = bone.Parent;
                BindUnweighted(mesh, bone.Name, context);
                // The absolute transform is baked while the mesh is still attached, since
                // detaching it would lose the bone transforms above it.
                Bake(mesh, mesh.AbsoluteTransform);
                mesh.Parent.Children.Remove(mesh);
                // Inserting at index 0 keeps the moved meshes ahead of the Rig node that is
                // appended last.
                root.Children.Insert(0, mesh);
            }
            // With the meshes gone, any non-bone still inside the skeleton would become a model
            // bone between skin bones and break the index mapping.
            NodeContent stray = ModelContentHelper.Descendants(skeleton).FirstOrDefault(n => !(n is BoneContent));
            if (stray != null)
                throw new InvalidContentException($"Node \"{stray.Name}\" inside the skeleton is not a bone.", stray.Identity);

            NodeContent oldParent = skeleton.Parent;
            oldParent.Children.Remove(skeleton);
            // An old Rig that this detaching left empty is dropped, unless it is the top of the
            // tree.
            if (oldParent.Name == "Rig" && oldParent.Children.Count == 0 && oldParent.Parent != null)
                oldParent.Parent.Children.Remove(oldParent);
            // This runs after the skeleton is detached and before the new Rig is added, so only
            // other nodes are renamed and Process finds exactly one Rig.
            foreach (NodeContent other in ModelContentHelper.Descendants(root).Where(n => n.Name == "Rig"))
            {
                context.Logger.Log(LogLevel.Warning, "Renamed node \"Rig\" to \"Rig_\": the Rig node must sit directly above the skeleton.");
                other.Name = "Rig_";
            }
            NodeContent rig = new NodeContent { Name = "Rig", Identity = skeleton.Identity };
            rig.Children.Add(skeleton);
            // Appended last so that Rig and the skeleton are the final model bones.
            root.Children.Add(rig);
            return root;
        }

        /// <summary>Geometry without vertex weights follows one bone.</summary>
        static void BindUnweighted(MeshContent mesh, string bone, ContentProcessorContext context)
        {
            foreach (GeometryContent geometry in mesh.Geometry)
                if (!geometry.Vertices.Channels.Any(c => c.Name.StartsWith(VertexChannelNames.Weights())))
                {
                    context.Logger.Log(LogLevel.Warning, $"Mesh \"{mesh.Name}\" has no vertex weights: bound to bone \"{bone}\".");
                    // Every vertex gets one weight of 1 on the given bone, so it moves rigidly
                    // with that bone.
                    geometry.Vertices.Channels.Add(VertexChannelNames.Weights(0), Enumerable.Range(0, geometry.Vertices.VertexCount)
                        .Select(_ => new BoneWeightCollection { new BoneWeight(bone, 1f) }));
                }
        }

        /// <summary>Outside the skeleton every transform becomes identity: meshes take their absolute transform, the root bone everything above it.</summary>
        static void Flatten(NodeContent node, Matrix parentAbsolute, BoneContent skeleton)
        {
            // Local times parent absolute, the row-vector order XNA uses, gives this node's
            // model-space transform.
            Matrix absolute = node.Transform * parentAbsolute;
            if (node == skeleton)
            {
                // The root bone takes in every transform above it and returns without recursing,
                // so bone transforms below it stay local.
                node.Transform = absolute;
                return;
            }
            if (node is MeshContent mesh)
                Bake(mesh, absolute);
            // Every other node outside the skeleton, meshes included, ends with identity once its
            // transform has been passed down or baked.
            node.Transform = Matrix.Identity;
            foreach (NodeContent child in node.Children)
                Flatten(child, absolute, skeleton);
        }

        static void Bake(MeshContent mesh, Matrix transform)
        {
            // Set even when the bake is skipped, so the mesh never keeps a transform of its own.
            mesh.Transform = Matrix.Identity;
            if (transform == Matrix.Identity)
                return;
            for (int i = 0; i < mesh.Positions.Count; i++)
                mesh.Positions[i] = Vector3.Transform(mesh.Positions[i], transform);
            // The inverse transpose keeps normals perpendicular under non-uniform scale; the
            // results are normalized because scale changes their length.
            Matrix normalTransform = Matrix.Transpose(Matrix.Invert(transform));
            foreach (GeometryContent geometry in mesh.Geometry)
                foreach (VertexChannel channel in geometry.Vertices.Channels)
                    if (channel is VertexChannel<Vector3> vectors && VertexChannelNames.DecodeBaseName(channel.Name) is "Normal" or "Tangent" or "Binormal")
                        for (int i = 0; i < vectors.Count; i++)
                            vectors[i] = Vector3.Normalize(Vector3.TransformNormal(vectors[i], normalTransform));
            // A negative determinant mirrors the geometry and reverses triangle winding, so the
            // winding is swapped back to keep front faces facing out.
            if (transform.Determinant() < 0)
                MeshHelper.SwapWindingOrder(mesh);
        }

        protected override MaterialContent ConvertMaterial(MaterialContent material, ContentProcessorContext context)
        {
            SkinnedMaterialContent skinned = ModelContentHelper.Convert<SkinnedMaterialContent>(material, Texture, context);
            // Four matches the four blend slots ProcessVertexChannel writes per vertex.
            skinned.WeightsPerVertex = 4;
            return context.Convert<MaterialContent, MaterialContent>(skinned, ModelContentHelper.MaterialProcessor(this, MaterialProcessorDefaultEffect.SkinnedEffect));
        }

        /// <summary>Bone weights become 4 blend indices (skeleton order) and 4 blend weights per vertex.</summary>
        protected override void ProcessVertexChannel(GeometryContent geometry, int vertexChannelIndex, ContentProcessorContext context)
        {
            VertexChannelCollection channels = geometry.Vertices.Channels;
            VertexChannel channel = channels[vertexChannelIndex];
            if (!channel.Name.StartsWith(VertexChannelNames.Weights()))
            {
                base.ProcessVertexChannel(geometry, vertexChannelIndex, context);
                return;
            }
            if (!(channel is VertexChannel<BoneWeightCollection> weights))
                throw new InvalidContentException($"Vertex channel \"{channel.Name}\" holds {channel.ElementType.Name}, not BoneWeightCollection.", geometry.Parent?.Identity);
            Byte4[] indices = new Byte4[weights.Count];
            Vector4[] values = new Vector4[weights.Count];
            for (int v = 0; v < weights.Count; v++)
            {
                float[] index = new float[4], weight = new float[4];
                // NormalizeWeights keeps at most four influences and rescales them to sum to 1.
                // Slots left over stay at index 0 with weight 0, so weights 0.75 and 0.25 on bones
                // 3 and 9 give indices (3,9,0,0) and weights (0.75,0.25,0,0).
                weights[v].NormalizeWeights(4);
                for (int k = 0; k < weights[v].Count; k++)
                {
                    if (!boneIndices.TryGetValue(weights[v][k].BoneName, out int bone))
                        throw new InvalidContentException($"A vertex weight names bone \"{weights[v][k].BoneName}\", which is not in the skeleton.", geometry.Parent?.Identity);
                    index[k] = bone;
                    weight[k] = weights[v][k].Weight;
                }
                indices[v] = new Byte4(index[0], index[1], index[2], index[3]);
                values[v] = new Vector4(weight[0], weight[1], weight[2], weight[3]);
            }
            int usageIndex = VertexChannelNames.DecodeUsageIndex(channel.Name);
            // Inserting both channels after the weights channel and then removing it leaves
            // BlendIndices at vertexChannelIndex and BlendWeight right after it.
            channels.Insert(vertexChannelIndex + 1, VertexChannelNames.EncodeName(VertexElementUsage.BlendIndices, usageIndex), indices);
            channels.Insert(vertexChannelIndex + 2, VertexChannelNames.EncodeName(VertexElementUsage.BlendWeight, usageIndex), values);
            channels.RemoveAt(vertexChannelIndex);
        }

        SkinningData BuildSkinningData(NodeContent root, IList<BoneContent> bones, ContentProcessorContext context)
        {
            // The bind pose holds local bone transforms. Because Flatten made everything above the
            // root bone identity, AbsoluteTransform on the next line is in model space.
            List<Matrix> bindPose = bones.Select(b => b.Transform).ToList();
            List<Matrix> inverseBindPose = bones.Select(b => Matrix.Invert(b.AbsoluteTransform)).ToList();
            // Gives each bone's parent index in the flattened list, or -1 for the root bone.
            List<int> hierarchy = bones.Select(b => b.Parent is BoneContent parent ? bones.IndexOf(parent) : -1).ToList();
            Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            foreach (KeyValuePair<string, AnimationContent> animation in ModelContentHelper.Descendants(root).SelectMany(n => n.Animations))
            {
                List<Keyframe> keyframes = new List<Keyframe>();
                foreach (KeyValuePair<string, AnimationChannel> channel in animation.Value.Channels)
                {
                    if (boneIndices.TryGetValue(channel.Key, out int bone))
                        keyframes.AddRange(channel.Value.Select(k => new Keyframe(bone, k.Time, k.Transform)));
                    else
                        context.Logger.Log(LogLevel.Warning, $"Clip \"{animation.Key}\" animates \"{channel.Key}\", which is not a skeleton bone: ignored.");
                }
                // OrderBy is stable, so keyframes with equal times stay in channel order.
                keyframes = keyframes.OrderBy(k => k.Time).ToList();   // stable sort
                TimeSpan duration = animation.Value.Duration;
                // A clip whose keyframes run past its stated duration is lengthened to reach the
                // last keyframe.
                if (keyframes.Count > 0 && keyframes[keyframes.Count - 1].Time > duration)
                    duration = keyframes[keyframes.Count - 1].Time;
                if (duration <= TimeSpan.Zero || keyframes.Count == 0)
                    context.Logger.Log(LogLevel.Warning, $"Clip \"{animation.Key}\" has no duration or no keyframes.");
                if (!clips.TryAdd(animation.Key, new AnimationClip(duration, keyframes)))
                    context.Logger.Log(LogLevel.Warning, $"Clip \"{animation.Key}\" is defined twice: the first is kept.");
            }
            context.Logger.Log(LogLevel.Info, $"Skinned model: {bones.Count} bones, {clips.Count} clips ({string.Join(", ", clips.Keys)}).");
            return new SkinningData(clips, bindPose, inverseBindPose, hierarchy);
        }
    }
}
