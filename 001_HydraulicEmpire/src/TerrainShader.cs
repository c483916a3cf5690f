/*
 * A shader package for terrain that blends three texture sets, called r, g and b, each with
 * diffuse, normal and specular maps and its own tiling size. The constructor loads the TerrainMap
 * effect, builds the three packs and then caches every effect parameter by name. This order
 * matters, because the lookup needs the effect to be loaded. For each mesh, Draw sets the
 * transforms, fixed lighting values, a light view-projection for shadow mapping, the colour map
 * and the shadow map. It then calls SetShaderVars to push the three sets and the base values, and
 * issues one indexed draw for the mesh's first part.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class TerrainShader : BasePackage
    {
        public TexturePack r;
        public TexturePack g;
        public TexturePack b;

        /// <summary>
        /// X, Y and Z become RSize, GSize and BSize respectively in SetShaderVars.
        /// </summary>
        private Vector3 size;

        /// <summary>
        /// Cached effect handles for the r set; the g and b groups below mirror it, one handle per
        /// map plus one for size.
        /// </summary>
        public EffectParameter rDiffuseParameter;
        public EffectParameter rNormalParameter;
        public EffectParameter rSpecParameter;
        public EffectParameter rSizeParameter;


        public EffectParameter gDiffuseParameter;
        public EffectParameter gNormalParameter;
        public EffectParameter gSpecParameter;
        public EffectParameter gSizeParameter;


        public EffectParameter bDiffuseParameter;
        public EffectParameter bNormalParameter;
        public EffectParameter bSpecParameter;
        public EffectParameter bSizeParameter;



        public TerrainShader(string RTEXTURE,string GTEXTURE, string BTEXTURE, Vector3 SIZE)
        {
            effect = Globals.content.Load<Effect>("Shaders\\Doodads\\TerrainMap");
            size = SIZE;

            r = new TexturePack(RTEXTURE);
            g = new TexturePack(GTEXTURE);
            b = new TexturePack(BTEXTURE);

            // Must run after effect is assigned, since every handle is fetched from
            // effect.Parameters by name.
            SetupShaderParameters();
        }
        /// <summary>
        /// Each handle is looked up by name once here, so Draw and SetShaderVars can set values
        /// without repeated string lookups; a handle whose name the effect lacks stays null.
        /// </summary>
        public override void SetupShaderParameters()
        {
            worldParameter = effect.Parameters["World"];
            viewParameter = effect.Parameters["View"];
            projectionParameter = effect.Parameters["Projection"];
            ambientColorParameter = effect.Parameters["AmbientColor"];
            ambientIntensityParameter = effect.Parameters["AmbientIntensity"];
            alphaParameter = effect.Parameters["alpha"];
            shadowLevelParameter = effect.Parameters["shadowLevel"];
            uvChangeParameter = effect.Parameters["UvChange"];
            waveSizeParameter = effect.Parameters["WaveSize"];
            waveChangeParameter = effect.Parameters["WaveChange"];
            filterColorParameter = effect.Parameters["FilterColor"];
            diffuseColorParameter = effect.Parameters["DiffuseColor"];
            diffuseIntensityParameter = effect.Parameters["DiffuseIntensity"];
            lightDirectionParameter = effect.Parameters["LightDirection"];
            modelPos = effect.Parameters["modelPos"];
            eyePosParameter = effect.Parameters["EyePosition"];
            specularColorParameter = effect.Parameters["SpecularColor"];
            colorMapTextureParameter = effect.Parameters["ColorMap"];
            rDiffuseParameter = effect.Parameters["RDiffuseMap"];
            rNormalParameter = effect.Parameters["RNormalMap"];
            rSpecParameter = effect.Parameters["RSpecMap"];
            rSizeParameter = effect.Parameters["RSize"];

            gDiffuseParameter = effect.Parameters["GDiffuseMap"];
            gNormalParameter = effect.Parameters["GNormalMap"];
            gSpecParameter = effect.Parameters["GSpecMap"];
            gSizeParameter = effect.Parameters["GSize"];

            bDiffuseParameter = effect.Parameters["BDiffuseMap"];
            bNormalParameter = effect.Parameters["BNormalMap"];
            bSpecParameter = effect.Parameters["BSpecMap"];
            bSizeParameter = effect.Parameters["BSize"];
        }

        /// <summary>
        /// Called from Draw for each mesh, after the per-mesh values are set; the terrain values
        /// are pushed first and the base class then sets its own.
        /// </summary>
        public override void SetShaderVars()
        {
            rDiffuseParameter.SetValue(r.diffuse);
            rNormalParameter.SetValue(r.normal);
            rSpecParameter.SetValue(r.spec);
            rSizeParameter.SetValue(size.X);

            gDiffuseParameter.SetValue(g.diffuse);
            gNormalParameter.SetValue(g.normal);
            gSpecParameter.SetValue(g.spec);
            gSizeParameter.SetValue(size.Y);

            bDiffuseParameter.SetValue(b.diffuse);
            bNormalParameter.SetValue(b.normal);
            bSpecParameter.SetValue(b.spec);
            bSizeParameter.SetValue(size.Z);

            base.SetShaderVars();
        }

        public override void Draw(Doodad doodad, Texture2D SHADOWMAP)
        {
            // Absolute bone transforms include each parent bone, so a nested mesh is placed
            // relative to the model root.
            Matrix[] transforms = new Matrix[doodad.MyModel.Bones.Count];
            doodad.MyModel.CopyAbsoluteBoneTransformsTo(transforms);
            Matrix rotation = new Matrix();
            rotation = doodad.GetRotation();

            foreach (ModelMesh mesh in doodad.MyModel.Meshes)
            {
                // Only the first part of each mesh is drawn, with its own vertex and index
                // buffers.
                ModelMeshPart part = mesh.MeshParts[0];
                projectionParameter.SetValue(Globals3d.projectionMatrix);
                viewParameter.SetValue(Globals3d.viewMatrix);

                //WORLD PARAMATER
                Matrix world =
                    transforms[mesh.ParentBone.Index] *
                        Matrix.CreateScale(doodad.Scale) *
                        doodad.WorldMat *
                        rotation *
                        Matrix.CreateTranslation(doodad.Pos);


                // With XNA row vectors the product applies left to right: bone transform, then
                // scale, WorldMat, rotation and finally translation to doodad.Pos.
                worldParameter.SetValue(world);


                // This parameter is null-checked because the effect may not declare FilterColor.
                if (filterColorParameter != null)
                {
                    filterColorParameter.SetValue(doodad.FilterColor.ToVector4());
                }
                //AMBIENT
                ambientIntensityParameter.SetValue(.30f);
                // Lighting is fixed here: a bluish ambient at 0.30 and, below, a warm diffuse at
                // 0.90 with a white specular colour.
                ambientColorParameter.SetValue(new Color(200, 200, 255).ToVector4());

                //DIFFUSE
                diffuseColorParameter.SetValue(new Color(255, 215, 175, 255).ToVector4());
                diffuseIntensityParameter.SetValue(.90f);

                //SPECULAR

                specularColorParameter.SetValue(Color.White.ToVector4());

                eyePosParameter.SetValue(Globals3d.cameraPosition);


                //OTHER
                alphaParameter.SetValue(doodad.Alpha);
                // The shadow quality setting is cast to float so it can be passed straight to the
                // shadowLevel parameter.
                shadowLevelParameter.SetValue((float)Globals.shadowQuality);

                uvChangeParameter.SetValue(uvChange);
                waveSizeParameter.SetValue(waveSize);
                waveChangeParameter.SetValue(waveChange);


                // The light camera looks from lightPos toward (20,0,0) with Z up; with a 45° field
                // of view and a 15 to 300 depth range, it maps world positions into shadow-map
                // space.
                Matrix lightsView = Matrix.CreateLookAt(Globals3d.lightPos, new Vector3(20, 0, 0),
                                                        new Vector3(0, 0, 1));
                Matrix lightsProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f),
                                                                             Globals3d.aspectRatio, 15.0f,
                                                                             300.0f);

                // The result is stored in the inherited field and combined with world below, so
                // the shader can compare each vertex with the shadow map.
                lightsViewProjectionMatrix = lightsView * lightsProjection;

                //Draw With Shadow Map
                effect.Parameters["xLightsWorldViewProjection"].SetValue(world * lightsViewProjectionMatrix);

                SetShaderVars();


                //If there was no add on texture used
                BasicEffect tempEffect = (BasicEffect)mesh.Effects[0];
                // The model's own texture is the default; if several addon textures are active,
                // the last active one in the list wins.
                Texture2D textureToUse = tempEffect.Texture;
                for (int i = 0; i < doodad.AddonTextures.Count; i++)
                {
                    if (doodad.AddonTextures[i].active)
                    {
                        textureToUse = doodad.AddonTextures[i].Texture;
                    }
                }
                colorMapTextureParameter.SetValue(textureToUse);


                // ShadowMapUniform is one texel's width in UV space, for example 1/1024 ≈ 0.000977
                // for a 1024-wide map; with no map passed in, both values stay as an earlier draw
                // left them.
                if (SHADOWMAP != null)
                {
                    effect.Parameters["ShadowMapUniform"].SetValue(1.0f / SHADOWMAP.Width);
                    effect.Parameters["ShadowMap"].SetValue(SHADOWMAP);
                }

                // (.25,.25,-1) has length about 1.061, so after normalising the light points
                // mostly down, at roughly (.236,.236,-.943).
                Vector3 LightDir = new Vector3(.25f, .25f, -1.0f);
                LightDir.Normalize();
                lightDirectionParameter.SetValue(LightDir);

                // The part's buffers must be bound before the draw call, which reads vertices and
                // indices from the device.
                Globals3d.graphicsDevice.SetVertexBuffer(part.VertexBuffer);
                Globals3d.graphicsDevice.Indices = part.IndexBuffer;

                effect.CurrentTechnique = effect.Techniques["Technique1"];


                // Each pass is applied in turn before the single draw, so the device state at draw
                // time is the one the last pass left.
                for (int i = 0; i < effect.CurrentTechnique.Passes.Count; i++)
                {
                    effect.CurrentTechnique.Passes[i].Apply();
                }


                // Draws part.PrimitiveCount triangles, starting at part.StartIndex in the bound
                // index buffer.
                Globals3d.graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount);
            }
        }
    }
}
