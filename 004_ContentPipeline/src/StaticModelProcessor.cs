/*
 * StaticModelProcessor: the stock ModelProcessor for static models (Doodads), except that every
 * material becomes a BasicMaterialContent with a diffuse texture (mgcb 3.8.6 otherwise leaves a bare
 * MaterialContent from .obj/.dae sources, which Content.Load<Model> cannot read), so each mesh loads
 * with a textured BasicEffect. A source without texture gets the Texture parameter, else a blank tile.
 * Vertex weights are dropped: a static model has no skeleton to bind them to. Textures stay Color.
 */
using System.ComponentModel;
using System.Linq;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace ContentPipeline
{
    [ContentProcessor(DisplayName = "Static Model - Hydraulic Empire")]
    public class StaticModelProcessor : ModelProcessor
    {
        /// <summary>Texture for materials that have none, relative to the source file.</summary>
        [DefaultValue(null)]
        public string Texture { get; set; }

        [DefaultValue(typeof(TextureProcessorOutputFormat), "Color")]
        public override TextureProcessorOutputFormat TextureFormat { get; set; } = TextureProcessorOutputFormat.Color;

        public override MaterialProcessorDefaultEffect DefaultEffect
        {
            get { return MaterialProcessorDefaultEffect.BasicEffect; }
            set { }
        }

        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            ModelContentHelper.PrepareGeometry(input);
            foreach (MeshContent mesh in ModelContentHelper.Descendants(input).OfType<MeshContent>())
                foreach (GeometryContent geometry in mesh.Geometry)
                    foreach (VertexChannel weights in geometry.Vertices.Channels.Where(c => c.Name.StartsWith(VertexChannelNames.Weights())).ToList())
                        geometry.Vertices.Channels.Remove(weights);
            return base.Process(input, context);
        }

        protected override MaterialContent ConvertMaterial(MaterialContent material, ContentProcessorContext context)
        {
            return context.Convert<MaterialContent, MaterialContent>(ModelContentHelper.Convert<BasicMaterialContent>(material, Texture, context),
                ModelContentHelper.MaterialProcessor(this, MaterialProcessorDefaultEffect.BasicEffect));
        }
    }
}
