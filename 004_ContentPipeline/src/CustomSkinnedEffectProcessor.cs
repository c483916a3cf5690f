/*
 * CustomSkinnedEffectProcessor: for shaders/CustomSkinnedEffect. Whatever the source (a .fx read by
 * EffectImporter, a texture, ...), it outputs a SkinnedMaterialContent, which mgcb writes as a
 * SkinnedEffect, so Content.Load<Effect>("shaders/CustomSkinnedEffect") returns a SkinnedEffect
 * (4 weights per vertex, white diffuse). Its texture: the Texture parameter (relative to the source
 * file), else the source itself when it is a texture, else a generated blank tile.
 */
using System.ComponentModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace ContentPipeline
{
    [ContentProcessor(DisplayName = "Custom Skinned Effect - Hydraulic Empire")]
    public class CustomSkinnedEffectProcessor : ContentProcessor<object, MaterialContent>
    {
        /// <summary>Texture of the effect, relative to the source file.</summary>
        [DefaultValue(null)]
        public string Texture { get; set; }

        public override MaterialContent Process(object input, ContentProcessorContext context)
        {
            SkinnedMaterialContent material = new SkinnedMaterialContent
            {
                Name = "CustomSkinnedEffect",
                WeightsPerVertex = 4,
                DiffuseColor = Vector3.One,
                SpecularColor = Vector3.Zero,
                SpecularPower = 16,
                Alpha = 1,
            };
            ContentIdentity source = (input as ContentItem)?.Identity ?? context.SourceIdentity;
            material.Texture = string.IsNullOrEmpty(Texture) && input is TextureContent
                ? new ExternalReference<TextureContent>(source.SourceFilename)
                : ModelContentHelper.FallbackTexture(Texture, source, context);
            // Texture settings of a skinned model's, so a texture shared with the models is built once.
            MaterialProcessor processor = ModelContentHelper.MaterialProcessor(new SkinnedModelProcessor(), MaterialProcessorDefaultEffect.SkinnedEffect);
            return context.Convert<MaterialContent, MaterialContent>(material, processor);
        }
    }
}
