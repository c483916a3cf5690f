/*
 * Draws skinned, animated doodads with the SkinMap effect. The constructor loads the effect and
 * caches named parameter handles. For every mesh, Draw uploads the animation player's skin
 * matrices through SetBoneTransforms and sets world, lighting, wave and texture values. It also
 * sets a light-space matrix and, when given, the shadow map. It then applies every pass and issues
 * one indexed draw, discarding any exception from either step.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class SkinPackage : ShaderPackage
    {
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
        public EffectParameter bonesParam;

        /// <summary>
        /// Upper limit on the bone palette accepted by SetBoneTransforms.
        /// </summary>
        protected int maxBones = 72;

        public SkinPackage()
        {
            alpha = 1;
            effect = Globals.content.Load<Effect>("Shaders\\SkinMap");
            SetupShaderParameters();
        }

        /// <summary>
        /// Rejects a null or empty array with ArgumentNullException, and more than maxBones
        /// matrices with ArgumentException. An 80-bone palette therefore throws, while 72 is
        /// accepted.
        /// </summary>
        public void SetBoneTransforms(Matrix[] boneTransforms)
        {
            if (boneTransforms == null ||
                boneTransforms.Length == 0)
                throw new ArgumentNullException("boneTransforms");

            if (boneTransforms.Length > maxBones)
                throw new ArgumentException();

            bonesParam.SetValue(boneTransforms);
        }

        /// <summary>
        /// FilterColor may be absent from SkinMap, since Draw checks its handle for null. The other
        /// handles are used without a check, so their names must exist.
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
            bonesParam = effect.Parameters["Bones"];
        }

        /// <summary>
        /// The absolute bone transforms feed the per-mesh world matrix, while the animated skin
        /// matrices come separately from the doodad's animation player.
        /// </summary>
        public override void Draw(Doodad doodad, Texture2D SHADOWMAP)
        {
            // Look up combined bone matrices for the entire model.            
            Matrix[] transforms = new Matrix[doodad.MyModel.Bones.Count];

            doodad.MyModel.CopyAbsoluteBoneTransformsTo(transforms);
            Matrix rot;
            rot = new Matrix();
            rot = doodad.GetRotation();

            //Draw the model, using model matrices.
            for (int i = 0; i < doodad.MyModel.Meshes.Count; i++)
            {
                ModelMesh mesh = doodad.MyModel.Meshes[i];
                // This is where the mesh orientation is set, as well as
                // our camera and projection.

                ModelMeshPart meshpart = mesh.MeshParts[0];

                // The same skin palette is uploaded again for every mesh, because all meshes share
                // the doodad's skeleton pose.
                SetBoneTransforms(doodad.AnimationPlayer.GetSkinTransforms());

                
                projectionParameter.SetValue(Globals3d.projectionMatrix);
                viewParameter.SetValue(Globals3d.viewMatrix);

                // Same order as the water draw: bone offset, scale, WorldMat, rotation, then
                // translation to Pos.
                Matrix world = transforms[mesh.ParentBone.Index] * 
                                Matrix.CreateScale(doodad.Scale) * 
                                doodad.WorldMat *
                                rot * Matrix.CreateTranslation(doodad.Pos);
                worldParameter.SetValue(world);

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
                
                // Light camera at Globals3d.lightPos looking at (20, 0, 0) with Z up. It uses a
                // 45° field of view and depth from 15 to 300, and is rebuilt for every mesh.
                Matrix lightsView = Matrix.CreateLookAt(Globals3d.lightPos, new Vector3(20, 0, 0), new Vector3(0, 0, 1));
                Matrix lightsProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), Globals3d.aspectRatio, 15, 300);
                lightsViewProjectionMatrix = lightsView * lightsProjection;

                // Takes this mesh from model space into the light's clip space. The parameter is
                // looked up by name each time, so SkinMap must define it.
                effect.Parameters["xLightsWorldViewProjection"].SetValue(world * lightsViewProjectionMatrix);

                SetShaderVars();

                Texture2D tex;
                // Chooses the cast by the full type name; any mesh effect that is neither
                // SkinnedEffect nor a BasicEffect supplies no texture of its own.
                if (mesh.Effects[0].GetType().ToString() == "Microsoft.Xna.Framework.Graphics.SkinnedEffect")
                {
                    SkinnedEffect skinnedEffect;
                    skinnedEffect = ((SkinnedEffect)mesh.Effects[0]);
                    tex = skinnedEffect.Texture;
                }
                else
                {
                    BasicEffect basicEffect;
                    basicEffect = mesh.Effects[0] as BasicEffect;
                    tex = basicEffect != null ? basicEffect.Texture : null;
                }

                // The last active addon texture replaces the mesh's own texture.
                for (int j = 0; j < doodad.AddonTextures.Count; j++)
                {
                    if (doodad.AddonTextures[j].active)
                    {
                        tex = doodad.AddonTextures[j].Texture;
                    }

                }

                colorMapTextureParameter.SetValue(tex);
                // Set the textures of the model
                normalMapTextureParameter.SetValue(doodad.NormalTexture);
                specularMapTextureParameter.SetValue(doodad.SpecularTexture);

                // Without a shadow map, the shadow parameters keep whatever values the effect last
                // held.
                if (SHADOWMAP != null)
                {
                    // One texel in texture coordinates, e.g. a 2048-wide map gives 1 / 2048 ≈
                    // 0.000488.
                    effect.Parameters["ShadowMapUniform"].SetValue(1.0f / SHADOWMAP.Width);
                    effect.Parameters["ShadowMap"].SetValue(SHADOWMAP);
                }

                // Light direction vector
                Vector3 LightDirection = new Vector3(.25f, .25f, -1.0f);
                // Normalize the light direction so that its length is 1 unit.
                LightDirection.Normalize();

                // Pass in the constant light direction.
                lightDirectionParameter.SetValue(LightDirection);

                Globals3d.graphicsDevice.SetVertexBuffer(meshpart.VertexBuffer);
                Globals3d.graphicsDevice.Indices = meshpart.IndexBuffer;

                effect.CurrentTechnique = effect.Techniques["Technique1"];

                // Apply each pass of the technique.
                for (int j = 0; j < effect.CurrentTechnique.Passes.Count; j++)
                {
                    // All passes are applied first and the draw happens once afterwards, so the
                    // draw uses the state of the last applied pass. An exception from Apply is
                    // passed on.
                    effect.CurrentTechnique.Passes[j].Apply();
                }
                // An exception from the draw call is passed on to the caller.
                Globals3d.graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
                        meshpart.NumVertices, meshpart.StartIndex, meshpart.PrimitiveCount);
            }
        }
    }
}
