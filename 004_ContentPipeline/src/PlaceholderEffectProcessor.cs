// STAND-IN: the game's real .fx shaders are missing, and mgcb's EffectProcessor cannot compile .fx
// on Linux anyway (it needs Windows tools). This processor reads a placeholder source that only
// declares an effect's parameters and writes a MonoGame effect itself (MGFX version 11, OpenGL
// profile, GLSL shaders): technique "Technique1" with one pass that draws the mesh with its ColorMap.
//
// Placeholder source format (one declaration per statement, HLSL-like; "//" starts a comment):
//     float4x4 World;                   float, float2, float3, float4, float4x4 (or matrix)
//     float4x4 Bones[72];               an array: TYPE NAME[N];
//     float alpha = 1;                  initial value of a float or vector, all components
//     float4 FilterColor = 1, 1, 1, 1;  listed; by default matrices are identity, the rest zero
//     texture2D ColorMap;               texture, texture2D or Texture2D (all Texture2D)
// Every declared parameter is in the effect with its name and type, used by the shaders or not.
// Vertex shader: POSITION0, skinned by Bones with BLENDINDICES0/BLENDWEIGHT0 (4 weights) when
// Bones is declared, then transformed by World, View and Projection (those declared; an effect with
// neither View nor Projection uses xLightsWorldViewProjection instead, as ShadowSkinMap does).
// Pixel shader: ColorMap sampled at TEXCOORD0 (white without ColorMap), times FilterColor, alpha
// times `alpha`, each when declared.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Graphics;

namespace ContentPipeline
{
    [ContentProcessor(DisplayName = "Placeholder Effect")]
    public class PlaceholderEffectProcessor : ContentProcessor<EffectContent, CompiledEffectContent>
    {
        class Param
        {
            public string Name;
            public EffectParameterClass Class;
            public EffectParameterType Type;
            public int Rows, Columns, Count; // Count 0: not an array
            public float[] Value;            // initial value of one element
            public int Index;
        }

        // A constant buffer: one GLSL "uniform vec4 NAME[n]" array, each parameter at a vec4 slot.
        class CBuffer
        {
            public string Name;
            public List<(Param Param, int Slot)> Entries = new List<(Param, int)>();
            public int Slots;
            public int Add(Param p)
            {
                int slot = Slots;
                Entries.Add((p, slot));
                Slots += Math.Max(p.Count, 1) * (p.Class == EffectParameterClass.Matrix ? p.Columns : 1);
                return slot;
            }
        }

        static readonly Regex Declaration = new Regex(
            @"^(?<type>\w+)\s+(?<name>\w+)\s*(\[\s*(?<count>\d+)\s*\])?\s*(=(?<init>.*))?$", RegexOptions.Singleline);
        static readonly Regex Number = new Regex(@"(?<![\w.])[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");

        public override CompiledEffectContent Process(EffectContent input, ContentProcessorContext context)
        {
            if (context.TargetPlatform != TargetPlatform.DesktopGL)
                throw new InvalidContentException("Placeholder effects are OpenGL (GLSL) only: build for DesktopGL.", input.Identity);
            List<Param> ps = Parse(input);
            Param Find(string name) => ps.FirstOrDefault(p => p.Name == name);
            bool IsMatrix(Param p) => p != null && p.Class == EffectParameterClass.Matrix && p.Count == 0;

            Param bones = Find("Bones");
            if (bones != null && (bones.Class != EffectParameterClass.Matrix || bones.Count == 0))
                throw new InvalidContentException("Bones must be declared as float4x4 Bones[N];", input.Identity);
            Param colorMap = Find("ColorMap"), filter = Find("FilterColor"), alpha = Find("alpha");
            if (colorMap != null && colorMap.Class != EffectParameterClass.Object) colorMap = null;
            string[] chainNames = Find("View") != null || Find("Projection") != null
                ? new[] { "World", "View", "Projection" } : new[] { "World", "xLightsWorldViewProjection" };
            Param[] chain = chainNames.Select(Find).Where(IsMatrix).ToArray();

            // Vertex shader.
            var vsBuffer = new CBuffer { Name = "vs_uniforms_vec4" };
            var vs = new StringBuilder();
            vs.Append("vec4 xf(vec4 p, int i) { return vec4(dot(p, vs_uniforms_vec4[i]), dot(p, vs_uniforms_vec4[i + 1]), ")
              .Append("dot(p, vs_uniforms_vec4[i + 2]), dot(p, vs_uniforms_vec4[i + 3])); }\n")
              .Append("void main()\n{\n\tvec4 p = vec4(a_position.xyz, 1.0);\n");
            if (bones != null)
            {
                int b = vsBuffer.Add(bones);
                vs.Append("\tp = vec4((");
                for (int i = 0; i < 4; i++)
                    vs.Append(i > 0 ? " + " : "").Append($"a_weights[{i}] * xf(p, {b} + int(a_indices[{i}]) * 4)");
                vs.Append(").xyz, 1.0);\n");
            }
            foreach (Param m in chain)
                vs.Append($"\tp = xf(p, {vsBuffer.Add(m)}); // {m.Name}\n");
            if (colorMap != null)
                vs.Append("\tv_texcoord = a_texcoord;\n");
            vs.Append("\tgl_Position = p;\n")
              .Append("\tgl_Position.y = gl_Position.y * posFixup.y;\n")            // flipped on render targets
              .Append("\tgl_Position.xy += posFixup.zw * gl_Position.ww;\n")        // half-pixel offset
              .Append("\tgl_Position.z = gl_Position.z * 2.0 - gl_Position.w;\n}\n"); // depth 0..1 to -1..1
            var attributes = new List<(string Name, VertexElementUsage Usage)> { ("a_position", VertexElementUsage.Position) };
            if (colorMap != null) attributes.Add(("a_texcoord", VertexElementUsage.TextureCoordinate));
            if (bones != null)
            {
                attributes.Add(("a_indices", VertexElementUsage.BlendIndices));
                attributes.Add(("a_weights", VertexElementUsage.BlendWeight));
            }
            string vsHead = "uniform vec4 posFixup;\n" + string.Concat(attributes.Select(a => $"attribute vec4 {a.Name};\n"));

            // Pixel shader.
            var psBuffer = new CBuffer { Name = "ps_uniforms_vec4" };
            var fs = new StringBuilder("void main()\n{\n");
            fs.Append(colorMap != null ? "\tvec4 c = texture2D(ps_s0, v_texcoord.xy);\n" : "\tvec4 c = vec4(1.0);\n");
            if (filter != null && filter.Class == EffectParameterClass.Vector && filter.Columns == 4 && filter.Count == 0)
                fs.Append($"\tc *= ps_uniforms_vec4[{psBuffer.Add(filter)}]; // FilterColor\n");
            if (alpha != null && alpha.Class == EffectParameterClass.Scalar && alpha.Count == 0)
                fs.Append($"\tc.a *= ps_uniforms_vec4[{psBuffer.Add(alpha)}].x; // alpha\n");
            fs.Append("\tgl_FragColor = c;\n}\n");
            string fsHead = colorMap != null ? "uniform sampler2D ps_s0;\n" : "";

            var buffers = new List<CBuffer>();
            int vsBufferIndex = vsBuffer.Slots > 0 ? Push(buffers, vsBuffer) : -1;
            int psBufferIndex = psBuffer.Slots > 0 ? Push(buffers, psBuffer) : -1;
            string varying = colorMap != null ? "varying vec4 v_texcoord;\n" : "";
            string vsCode = "#ifdef GL_ES\nprecision highp float;\nprecision mediump int;\n#endif\n\n"
                + Uniforms(vsBuffer) + vsHead + varying + "\n" + vs;
            string fsCode = "#ifdef GL_ES\nprecision mediump float;\nprecision mediump int;\n#endif\n\n"
                + Uniforms(psBuffer) + fsHead + varying + "\n" + fs;

            // The effect, in the layout MonoGame's Effect constructor reads.
            string source = Path.GetFileName(input.Identity.SourceFilename);
            var body = new MemoryStream();
            using (var w = new BinaryWriter(body))
            {
                w.Write(buffers.Count);
                foreach (CBuffer cb in buffers)
                {
                    w.Write(cb.Name);
                    w.Write((short)(cb.Slots * 16));
                    w.Write(cb.Entries.Count);
                    foreach (var e in cb.Entries) { w.Write(e.Param.Index); w.Write((ushort)(e.Slot * 16)); }
                }
                w.Write(2); // shaders: 0 vertex, 1 pixel
                WriteShader(w, true, source, "VertexShaderFunction", vsCode, null, vsBufferIndex, attributes);
                WriteShader(w, false, source, "PixelShaderFunction", fsCode, colorMap, psBufferIndex, null);
                w.Write(ps.Count);
                foreach (Param p in ps) WriteParameter(w, p, p.Name, p.Count);
                w.Write(1);               // techniques
                w.Write("Technique1");
                w.Write(0);               // annotations
                w.Write(1);               // passes
                w.Write("Pass1");
                w.Write(0);               // annotations
                w.Write(0);               // vertex shader
                w.Write(1);               // pixel shader
                w.Write(false); w.Write(false); w.Write(false); // no blend, depth-stencil or rasterizer state
            }
            byte[] bodyBytes = body.ToArray();

            const int Signature = 0x5846474D; // "MGFX"
            var effect = new MemoryStream();
            using (var w = new BinaryWriter(effect))
            {
                w.Write(Signature);
                w.Write((byte)11); // MGFX version
                w.Write((byte)0);  // profile: OpenGL
                w.Write(Fnv1a(bodyBytes)); // effect key: the device caches effects by it
                w.Write(bodyBytes);
                w.Write(Signature);
            }
            return new CompiledEffectContent(effect.ToArray()) { Identity = input.Identity };
        }

        static int Push(List<CBuffer> list, CBuffer cb) { list.Add(cb); return list.Count - 1; }

        static string Uniforms(CBuffer cb) => cb.Slots > 0 ? $"uniform vec4 {cb.Name}[{cb.Slots}];\n" : "";

        static List<Param> Parse(EffectContent input)
        {
            var list = new List<Param>();
            string code = Regex.Replace(input.EffectCode, "//[^\n]*", "");
            foreach (string statement in code.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                Match m = Declaration.Match(statement);
                if (!m.Success)
                    throw new InvalidContentException($"Not a parameter declaration: '{statement}'", input.Identity);
                string type = m.Groups["type"].Value, name = m.Groups["name"].Value;
                var p = new Param { Name = name, Type = EffectParameterType.Single, Index = list.Count };
                switch (type)
                {
                    case "float": p.Class = EffectParameterClass.Scalar; p.Rows = p.Columns = 1; break;
                    case "float2": case "float3": case "float4":
                        p.Class = EffectParameterClass.Vector; p.Rows = 1; p.Columns = type[5] - '0'; break;
                    case "float4x4": case "matrix": p.Class = EffectParameterClass.Matrix; p.Rows = p.Columns = 4; break;
                    case "texture": case "texture2D": case "Texture2D":
                        p.Class = EffectParameterClass.Object; p.Type = EffectParameterType.Texture2D; break;
                    default: throw new InvalidContentException($"Unknown parameter type '{type}' in '{statement}'", input.Identity);
                }
                if (list.Any(q => q.Name == name))
                    throw new InvalidContentException($"Parameter '{name}' is declared twice.", input.Identity);
                p.Count = m.Groups["count"].Success ? int.Parse(m.Groups["count"].Value, CultureInfo.InvariantCulture) : 0;
                p.Value = new float[p.Rows * p.Columns];
                if (p.Class == EffectParameterClass.Matrix)
                    p.Value[0] = p.Value[5] = p.Value[10] = p.Value[15] = 1f; // identity
                if (m.Groups["init"].Success)
                {
                    float[] init = Number.Matches(m.Groups["init"].Value)
                        .Select(n => float.Parse(n.Value, CultureInfo.InvariantCulture)).ToArray();
                    if (p.Count > 0 || p.Class > EffectParameterClass.Vector || init.Length != p.Value.Length)
                        throw new InvalidContentException($"Bad initial value in '{statement}'", input.Identity);
                    p.Value = init;
                }
                list.Add(p);
            }
            return list;
        }

        static void WriteShader(BinaryWriter w, bool vertex, string sourceFile, string entryPoint, string glsl,
            Param texture, int cbuffer, List<(string Name, VertexElementUsage Usage)> attributes)
        {
            w.Write(vertex);
            w.Write(sourceFile);
            w.Write(entryPoint);
            byte[] code = Encoding.ASCII.GetBytes(glsl);
            w.Write(code.Length);
            w.Write(code);
            w.Write((byte)(texture != null ? 1 : 0)); // samplers
            if (texture != null)
            {
                w.Write((byte)0);     // SamplerType.Sampler2D
                w.Write((byte)0);     // texture slot
                w.Write((byte)0);     // sampler slot
                w.Write(false);       // no sampler state of its own: the device's SamplerStates[0] applies
                w.Write("ps_s0");     // GLSL uniform name
                w.Write((byte)texture.Index);
            }
            w.Write((byte)(cbuffer >= 0 ? 1 : 0));
            if (cbuffer >= 0) w.Write((byte)cbuffer);
            w.Write((byte)(attributes?.Count ?? 0));
            foreach (var a in attributes ?? new List<(string, VertexElementUsage)>())
            {
                w.Write(a.Name);
                w.Write((byte)a.Usage);
                w.Write((byte)0);     // usage index
                w.Write((short)0);    // location: looked up by name after linking
            }
        }

        static void WriteParameter(BinaryWriter w, Param p, string name, int count)
        {
            w.Write((byte)p.Class);
            w.Write((byte)p.Type);
            w.Write(name);
            w.Write("");              // semantic
            w.Write(0);               // annotations
            w.Write((byte)p.Rows);
            w.Write((byte)p.Columns);
            w.Write(count);           // array elements, each a parameter of its own
            for (int i = 0; i < count; i++)
                WriteParameter(w, p, "", 0);
            w.Write(0);               // structure members
            if (count == 0 && p.Type == EffectParameterType.Single)
                foreach (float f in p.Value)
                    w.Write(f);
        }

        static int Fnv1a(byte[] data)
        {
            uint h = 2166136261;
            foreach (byte b in data) h = (h ^ b) * 16777619;
            return (int)h;
        }
    }
}
