/*
 * PlaceholderModelImporter: reads a placeholder model description (.phm, text) and builds the node
 * tree a model importer would give: a root node holding a textured box mesh (normals, UVs, clockwise
 * front faces) and, when bones are listed, a node "Rig" holding the skeleton, the mesh weighted wholly
 * to its root bone and one animation per clip, in which the root bone swells and turns a little.
 * Lines ('#' starts a comment; numbers use '.'):
 *   texture <file>                          diffuse texture, relative to the .phm file
 *   box <sizeX> <sizeY> <sizeZ>              the box, centred on the origin (default 1 1 1)
 *   bone <name> <parent or -> <x> <y> <z>    a bone and its bind offset from its parent; '-' = root
 *   clip <name> <milliseconds>               an animation clip
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;

namespace ContentPipeline
{
    [ContentImporter(".phm", DisplayName = "Placeholder Model Importer - Hydraulic Empire", DefaultProcessor = "StaticModelProcessor")]
    public class PlaceholderModelImporter : ContentImporter<NodeContent>
    {
        const int KeyframeStepMs = 50;

        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            ContentIdentity identity = new ContentIdentity(filename, nameof(PlaceholderModelImporter));
            string name = Path.GetFileNameWithoutExtension(filename);
            BasicMaterialContent material = new BasicMaterialContent { Name = name + "Material", Identity = identity, DiffuseColor = Vector3.One };
            Vector3 size = Vector3.One;
            Dictionary<string, BoneContent> bones = new Dictionary<string, BoneContent>();
            BoneContent skeleton = null;
            List<(string Name, int Ms)> clips = new List<(string, int)>();
            string[] lines = File.ReadAllLines(filename);
            for (int n = 0; n < lines.Length; n++)
            {
                string[] f = lines[n].Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                    continue;
                try
                {
                    switch (f[0] + "/" + f.Length)
                    {
                        case "texture/2":
                            material.Texture = new ExternalReference<TextureContent>(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filename)), f[1]));
                            break;
                        case "box/4":
                            size = new Vector3(Number(f[1]), Number(f[2]), Number(f[3]));
                            break;
                        case "bone/6":
                            BoneContent bone = new BoneContent { Name = f[1], Identity = identity, Transform = Matrix.CreateTranslation(Number(f[3]), Number(f[4]), Number(f[5])) };
                            if (f[2] != "-")
                                (bones.TryGetValue(f[2], out BoneContent parent) ? parent : throw new InvalidDataException("parent bone not listed above")).Children.Add(bone);
                            else if (skeleton == null)
                                skeleton = bone;
                            else
                                throw new InvalidDataException("a second root bone");
                            bones.Add(f[1], bone);
                            break;
                        case "clip/3":
                            clips.Add((f[1], int.Parse(f[2], CultureInfo.InvariantCulture)));
                            break;
                        default:
                            throw new InvalidDataException("unknown line");
                    }
                }
                catch (Exception e) when (e is InvalidDataException || e is FormatException || e is ArgumentException)
                {
                    throw new InvalidContentException($"Line {n + 1} \"{lines[n].Trim()}\": {e.Message}", new ContentIdentity(filename, nameof(PlaceholderModelImporter), (n + 1).ToString()), e);
                }
            }
            if (clips.Count > 0 && skeleton == null)
                throw new InvalidContentException("Clips need bones.", identity);

            NodeContent root = new NodeContent { Name = name, Identity = identity };
            root.Children.Add(BuildBox(name + "Mesh", size, material, skeleton?.Name, identity));
            if (skeleton != null)
            {
                NodeContent rig = new NodeContent { Name = "Rig", Identity = identity };
                rig.Children.Add(skeleton);
                root.Children.Add(rig);
                foreach ((string clipName, int ms) in clips)
                    skeleton.Animations.Add(clipName, BuildClip(clipName, ms, skeleton, identity));
            }
            return root;
        }

        static float Number(string text)
        {
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static MeshContent BuildBox(string name, Vector3 size, MaterialContent material, string weightBone, ContentIdentity identity)
        {
            MeshBuilder builder = MeshBuilder.StartMesh(name);
            int uvChannel = builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));
            int normalChannel = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal(0));
            int weightChannel = weightBone == null ? -1 : builder.CreateVertexChannel<BoneWeightCollection>(VertexChannelNames.Weights(0));
            builder.SetMaterial(material);
            // Per face: axes u, v with u x v = outward normal; corners listed clockwise seen from outside.
            // MeshBuilder wants every position created before the first triangle vertex.
            Vector3[] normals = { Vector3.UnitX, -Vector3.UnitX, Vector3.UnitY, -Vector3.UnitY, Vector3.UnitZ, -Vector3.UnitZ };
            int[,] corners = { { -1, -1 }, { 1, 1 }, { 1, -1 }, { -1, -1 }, { -1, 1 }, { 1, 1 } };
            int[] positions = new int[36];
            for (int i = 0; i < 36; i++)
            {
                Vector3 normal = normals[i / 6], u = new Vector3(normal.Y, normal.Z, normal.X), v = Vector3.Cross(normal, u);
                positions[i] = builder.CreatePosition((normal + corners[i % 6, 0] * u + corners[i % 6, 1] * v) * 0.5f * size);
            }
            for (int i = 0; i < 36; i++)
            {
                int a = corners[i % 6, 0], b = corners[i % 6, 1];
                builder.SetVertexChannelData(uvChannel, new Vector2((a + 1) * 0.5f, (1 - b) * 0.5f));
                builder.SetVertexChannelData(normalChannel, normals[i / 6]);
                if (weightBone != null)
                    builder.SetVertexChannelData(weightChannel, new BoneWeightCollection { new BoneWeight(weightBone, 1f) });
                builder.AddTriangleVertex(positions[i]);
            }
            MeshContent mesh = builder.FinishMesh();
            mesh.Identity = identity;
            return mesh;
        }

        /// <summary>Over one play the root bone swells by up to 12% and turns up to 15 degrees about Z and back.</summary>
        static AnimationContent BuildClip(string name, int ms, BoneContent rootBone, ContentIdentity identity)
        {
            AnimationContent animation = new AnimationContent { Name = name, Identity = identity, Duration = TimeSpan.FromMilliseconds(ms) };
            AnimationChannel channel = new AnimationChannel();
            for (int t = 0; t <= ms; t += KeyframeStepMs)
            {
                float phase = ms > 0 ? t / (float)ms : 0;
                Matrix pose = Matrix.CreateScale(1 + 0.12f * MathF.Sin(MathF.PI * phase))
                    * Matrix.CreateRotationZ(MathHelper.ToRadians(15) * MathF.Sin(MathHelper.TwoPi * phase));
                channel.Add(new AnimationKeyframe(TimeSpan.FromMilliseconds(t), pose * rootBone.Transform));
            }
            animation.Channels.Add(rootBone.Name, channel);
            return animation;
        }
    }
}
