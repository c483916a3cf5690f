/*
 * Shared by the model processors: walks a node tree, readies geometry for the stock ModelProcessor
 * (a material, normals and texture coordinates on every geometry) and turns any imported material
 * into the material class a built-in effect needs, always with a diffuse texture: the source's own
 * (if the file exists), else the processor's Texture parameter (relative to the source file), else a generated blank tile.
 * ModelMaterialProcessor builds those textures; one outside the content project (or the generated
 * one) is built as "ModelTextures/<file name>", so it lands inside the output folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace ContentPipeline
{
    public static class ModelContentHelper
    {
        /// <summary>A material processor with a model processor's texture settings.</summary>
        public static MaterialProcessor MaterialProcessor(ModelProcessor model, MaterialProcessorDefaultEffect effect)
        {
            return new ModelMaterialProcessor
            {
                ColorKeyColor = model.ColorKeyColor,
                ColorKeyEnabled = model.ColorKeyEnabled,
                GenerateMipmaps = model.GenerateMipmaps,
                PremultiplyTextureAlpha = model.PremultiplyTextureAlpha,
                ResizeTexturesToPowerOfTwo = model.ResizeTexturesToPowerOfTwo,
                TextureFormat = model.TextureFormat,
                DefaultEffect = effect,
            };
        }

        public static IEnumerable<NodeContent> Descendants(NodeContent node)
        {
            yield return node;
            foreach (NodeContent child in node.Children)
                foreach (NodeContent n in Descendants(child))
                    yield return n;
        }

        public static void PrepareGeometry(NodeContent root)
        {
            BasicMaterialContent noMaterial = new BasicMaterialContent { Name = "Default" };
            foreach (MeshContent mesh in Descendants(root).OfType<MeshContent>())
                foreach (GeometryContent geometry in mesh.Geometry)
                {
                    VertexChannelCollection channels = geometry.Vertices.Channels;
                    if (geometry.Material == null)
                        geometry.Material = noMaterial;
                    if (!channels.Contains(VertexChannelNames.Normal(0)))
                        MeshHelper.CalculateNormals(geometry, false);
                    if (!channels.Contains(VertexChannelNames.TextureCoordinate(0)))
                        channels.Add(VertexChannelNames.TextureCoordinate(0), new Vector2[geometry.Vertices.VertexCount]);
                }
        }

        /// <summary>A material of class T carrying the source's colours and one diffuse texture.</summary>
        public static T Convert<T>(MaterialContent source, string textureParameter, ContentProcessorContext context)
            where T : MaterialContent, new()
        {
            T material = new T { Name = source.Name, Identity = source.Identity };
            foreach (KeyValuePair<string, object> pair in source.OpaqueData)
            {
                bool keep = pair.Key switch
                {
                    "DiffuseColor" or "EmissiveColor" or "SpecularColor" => pair.Value is Vector3,
                    "SpecularPower" or "Alpha" => pair.Value is float,
                    "VertexColorEnabled" => pair.Value is bool,
                    _ => false,
                };
                if (keep)
                    material.OpaqueData[pair.Key] = pair.Value;
            }
            ExternalReference<TextureContent> texture;
            if (!source.Textures.TryGetValue("Texture", out texture))
                texture = source.Textures.FirstOrDefault(t => t.Key.IndexOf("Diffuse", StringComparison.OrdinalIgnoreCase) >= 0).Value;
            if (texture != null && !File.Exists(texture.Filename))
            {
                context.Logger.Log(LogLevel.Warning, $"Texture {texture.Filename} of material \"{source.Name}\" is missing: replaced.");
                texture = null;
            }
            material.Textures["Texture"] = texture ?? FallbackTexture(textureParameter, source.Identity ?? context.SourceIdentity, context);
            return material;
        }

        /// <summary>The Texture parameter resolved against the source file, else a generated blank tile.</summary>
        public static ExternalReference<TextureContent> FallbackTexture(string textureParameter, ContentIdentity source, ContentProcessorContext context)
        {
            if (!string.IsNullOrEmpty(textureParameter))
            {
                string baseDir = Path.GetDirectoryName(source?.SourceFilename ?? context.SourceIdentity.SourceFilename);
                return new ExternalReference<TextureContent>(Path.GetFullPath(Path.Combine(baseDir ?? "", textureParameter)));
            }
            context.Logger.Log(LogLevel.Info, $"No texture in {source?.SourceFilename}: using a generated blank texture.");
            return new ExternalReference<TextureContent>(BlankTexture(context));
        }

        /// <summary>Writes (once) a 16x16 light tile with a darker border as a .tga in the intermediate folder.</summary>
        public static string BlankTexture(ContentProcessorContext context)
        {
            string path = Path.Combine(context.IntermediateDirectory, "GeneratedBlankTexture.tga");
            if (File.Exists(path))
                return path;
            const int size = 16;
            byte[] tga = new byte[18 + size * size * 4];
            tga[2] = 2;                                  // uncompressed true colour
            tga[12] = size; tga[14] = size; tga[16] = 32;
            tga[17] = 0x28;                              // 8 alpha bits, top-left origin
            for (int i = 0; i < size * size; i++)
            {
                int x = i % size, y = i / size;
                byte c = (byte)(x == 0 || y == 0 || x == size - 1 || y == size - 1 ? 120 : 220);
                tga[18 + i * 4] = c; tga[19 + i * 4] = c; tga[20 + i * 4] = c; tga[21 + i * 4] = 255;
            }
            Directory.CreateDirectory(context.IntermediateDirectory);
            string temp = path + "." + Guid.NewGuid().ToString("N");
            File.WriteAllBytes(temp, tga);
            File.Move(temp, path, true);
            return path;
        }
    }

    [ContentProcessor(DisplayName = "Model Material - Hydraulic Empire")]   // Convert() finds processors by name
    public class ModelMaterialProcessor : MaterialProcessor
    {
        protected override ExternalReference<TextureContent> BuildTexture(string textureName, ExternalReference<TextureContent> texture, ContentProcessorContext context)
        {
            string file = Path.GetFullPath(texture.Filename);
            string fromProject = Path.GetRelativePath(context.ProjectDirectory, file);
            bool generated = Path.GetDirectoryName(file) == Path.GetFullPath(context.IntermediateDirectory).TrimEnd(Path.DirectorySeparatorChar);
            if (!generated && !fromProject.StartsWith("..") && !Path.IsPathRooted(fromProject))
                return base.BuildTexture(textureName, texture, context);
            TextureProcessor processor = new TextureProcessor
            {
                ColorKeyColor = ColorKeyColor,
                ColorKeyEnabled = ColorKeyEnabled,
                GenerateMipmaps = GenerateMipmaps,
                PremultiplyAlpha = PremultiplyTextureAlpha,
                ResizeToPowerOfTwo = ResizeTexturesToPowerOfTwo,
                TextureFormat = TextureFormat,
            };
            return context.BuildAsset<TextureContent, TextureContent>(texture, new TextureImporter(), processor, "ModelTextures/" + Path.GetFileNameWithoutExtension(file));
        }
    }
}
