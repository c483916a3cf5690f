/*
 * Draws a model with the texture-map shader: the constructor loads the effect and
 * SetupShaderParameters caches handles to its named parameters, which Draw then fills once per
 * mesh before drawing. For each mesh, Draw builds the world matrix from the bone, the doodad's
 * scale, world matrix, rotation and position. It then sets fixed ambient, diffuse and specular
 * lighting and a light-space matrix for the shadow lookup. The color map comes from the model's
 * own effect unless the doodad has an active addon texture. SetupShaderParameters must run on the
 * loaded effect before Draw, since every handle is read from it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    public class BasePackage : ShaderPackage
    {

        #region fields and variables

        public EffectParameter ambientIntensityParameter;
        public EffectParameter ambientColorParameter;
        public EffectParameter alphaParameter;
        public EffectParameter shadowLevelParameter;
        public EffectParameter uvChangeParameter;
        public EffectParameter waveSizeParameter;
        public EffectParameter waveChangeParameter;

        public EffectParameter diffuseIntensityParameter;
        public EffectParameter diffuseColorParameter;
        public EffectParameter lightDirectionParameter;
        public EffectParameter specularColorParameter;

        public EffectParameter colorMapTextureParameter;
        public EffectParameter normalMapTextureParameter;
        public EffectParameter specularMapTextureParameter;
        #endregion

        #region Constructors
        public BasePackage() : base()
        {
            alpha = 1f; 
            effect = Globals.content.Load<Effect>("Shaders\\Doodads\\TextureMap");
            SetupShaderParameters();
        }
        /// <summary>
        /// Each lookup returns null when the loaded shader has no parameter of that name, and Draw
        /// null-checks only FilterColor, so every other name here must exist in the shader.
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
            normalMapTextureParameter = effect.Parameters["NormalMap"];
            specularMapTextureParameter = effect.Parameters["SpecularMap"];

        }
        #endregion
        #region Updates and Draws

        public override void Draw(Doodad doodad, Texture2D SHADOWMAP)
        {
            // Absolute bone transforms are recomputed on every call, giving each mesh's parent
            // bone in model space.
            Matrix[] bones = new Matrix[doodad.MyModel.Bones.Count];
            doodad.MyModel.CopyAbsoluteBoneTransformsTo(bones);

            Matrix baseRotation = new Matrix();
            baseRotation = doodad.GetRotation();
            foreach (ModelMesh mesh in doodad.MyModel.Meshes)
            {

                // Only the first part of each mesh is bound and drawn.
                ModelMeshPart part = mesh.MeshParts[0];

                projectionParameter.SetValue(Globals3d.projectionMatrix);
                viewParameter.SetValue(Globals3d.viewMatrix);
                // With XNA's row-vector order the product applies left to right: bone, then scale,
                // then WorldMat, then rotation, then the move to Pos.
                Matrix localWorld = bones[mesh.ParentBone.Index] *
                    Matrix.CreateScale(doodad.Scale) *
                    doodad.WorldMat *  baseRotation *
                    Matrix.CreateTranslation(doodad.Pos);

                worldParameter.SetValue(localWorld);
                // Skipped when the shader declares no FilterColor parameter.
                if (filterColorParameter != null)
                {
                    filterColorParameter.SetValue(doodad.FilterColor.ToVector4());
                }
                ambientIntensityParameter.SetValue(.3f);
                ambientColorParameter.SetValue(new Color(200, 200, 255).ToVector4());
                diffuseColorParameter.SetValue(new Color(255, 215, 175, 255).ToVector4());
                diffuseIntensityParameter.SetValue(.9f);
                specularColorParameter.SetValue(Color.White.ToVector4());
                eyePosParameter.SetValue(Globals3d.cameraPosition);
                alphaParameter.SetValue(doodad.Alpha);
                shadowLevelParameter.SetValue((float)Globals.shadowQuality);
                uvChangeParameter.SetValue(uvChange);
                waveSizeParameter.SetValue(waveSize);
                waveChangeParameter.SetValue(waveChange);

                // The light looks from lightPos toward (20, 0, 0) with Z up, over a 45-degree
                // frustum clipped to 15 to 300 units. Multiplying by localWorld lets the shader
                // project each vertex into the shadow map.
                Matrix lightsView = Matrix.CreateLookAt(Globals3d.lightPos, new Vector3(20f, 0f, 0f),
                                           new Vector3(0f, 0f, 1f));
                Matrix lightsProjection =
                               Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f),
                                                               Globals3d.aspectRatio,
                                                               15f, 300f);
                lightsViewProjectionMatrix = lightsView * lightsProjection;
                effect.Parameters["xLightsWorldViewProjection"].SetValue(
                                 localWorld * lightsViewProjectionMatrix);


                SetShaderVars();
                //set diffuse texture
               Texture2D diffuse;
               // The model's built-in effect is recognised by its type name. Anything that is not
               // a SkinnedEffect is cast to BasicEffect, and that cast throws for any other effect
               // type.
               if (mesh.Effects[0].GetType().ToString() == "Microsoft.Xna.Framework.Graphics.SkinnedEffect")
                {
                    SkinnedEffect eff = (SkinnedEffect)mesh.Effects[0];
                    diffuse = eff.Texture;
                }
               else
               {
                   BasicEffect eff = (BasicEffect)mesh.Effects[0];
                   diffuse = eff.Texture;
               }
                // Each active addon texture replaces the model's own, and the loop does not stop
                // at the first, so when several are active the last one in the list wins.
                for (int i = 0; i < doodad.AddonTextures.Count; i++)
                {
                    if (doodad.AddonTextures[i].active == true)
                    {
                        diffuse = doodad.AddonTextures[i].Texture;
                    }
                }
               
                
               
                colorMapTextureParameter .SetValue(diffuse);
                //set normal texture


                normalMapTextureParameter.SetValue(doodad.NormalTexture);
                // set specular texture
                specularMapTextureParameter.SetValue(doodad.SpecularTexture);



                // Without a shadow map the shader keeps the ShadowMap it was last given.
                // ShadowMapUniform is one texel's width in UV space, e.g. 1/2048 ≈ 0.00049 for a
                // map 2048 wide.
                if (SHADOWMAP != null)
                {
                    //set shadowmap texture
                    effect.Parameters["ShadowMapUniform"].SetValue(1.0f / SHADOWMAP.Width);
                    effect.Parameters["ShadowMap"].SetValue(SHADOWMAP);
                }


                // Normalizing (0.25, 0.25, -1), whose length is about 1.061, gives about (0.236,
                // 0.236, -0.943), so the light falls mostly along -Z.
                Vector3 lightDir = new Vector3(.25f, .25f, -1);
                lightDir.Normalize();
                lightDirectionParameter.SetValue(lightDir);
                
                Globals3d.graphicsDevice.SetVertexBuffer(part.VertexBuffer);
                Globals3d.graphicsDevice.Indices = part.IndexBuffer;


                effect.CurrentTechnique = effect.Techniques["Technique1"];
                // All passes are applied first, with any exception passed on, and the mesh is
                // drawn once after the loop, so it renders with the state of the last pass
                // applied.
                for (int i = 0; i < effect.CurrentTechnique.Passes.Count; i++)
                {
                    effect.CurrentTechnique.Passes[i].Apply();
                }
                // An exception from the draw is passed on to the caller.
                Globals3d.graphicsDevice.DrawIndexedPrimitives
                (PrimitiveType.TriangleList, 0, 0, part.NumVertices, 
                part.StartIndex, part.PrimitiveCount);
            }
        }
        #endregion
    }
}
