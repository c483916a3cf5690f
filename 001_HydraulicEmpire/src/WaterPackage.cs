/*
 * Draws water doodads with the WaterMap effect. The constructor loads the effect and caches its
 * parameter handles by name. Draw then, for every mesh, builds the world matrix, fills lighting,
 * wave and texture parameters, binds the first mesh part's buffers and issues one indexed draw per
 * technique pass. SetShaderVars runs after the standard values and before the draw, so an override
 * can change any of them.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class WaterPackage : BasePackage
    {
        public WaterPackage()
        {
            alpha = 1;
            effect = Globals.content.Load<Effect>("Shaders\\Doodads\\WaterMap");
            SetupShaderParameters();
        }

        /// <summary>
        /// Every name looked up here must exist in WaterMap, because Draw calls SetValue on each
        /// handle without a null check.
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

        /// <summary>
        /// Empty hook called in Draw after all standard parameters are set and before the passes
        /// are applied.
        /// </summary>
        public virtual void SetShaderVars()
        {
        }

        public override void Draw(Doodad doodad)
        {
            // Look up combined bone matrices for the entire model.            
            Matrix[] transforms = new Matrix[doodad.MyModel.Bones.Count];
            // Fills one absolute transform per bone, indexed by bone index, so each mesh can use
            // its parent bone's entry.
            doodad.MyModel.CopyAbsoluteBoneTransformsTo(transforms);

            Matrix rot;
            rot = new Matrix(); 
            rot = doodad.GetRotation();

            //Draw the model, using model matrices.
            for (int i = 0; i < doodad.MyModel.Meshes.Count; i++)
            {
                // Only the first part of each mesh is drawn.
                ModelMesh mesh = doodad.MyModel.Meshes[i];
                // This is where the mesh orientation is set, as well as
                // our camera and projection.

                    ModelMeshPart meshpart = mesh.MeshParts[0];
                    projectionParameter.SetValue(Globals3d.projectionMatrix);
                    viewParameter.SetValue(Globals3d.viewMatrix);
                    // Row-vector order applies left to right: bone offset, then scale, WorldMat,
                    // the doodad's rotation and finally translation to Pos.
                    Matrix world = transforms[mesh.ParentBone.Index] * 
                                    Matrix.CreateScale(doodad.Scale) * 
                                    doodad.WorldMat * 
                                    rot * Matrix.CreateTranslation(doodad.Pos);
                    worldParameter.SetValue(world);

                    // Fixed lighting: ambient Color(200,200,255) becomes about (0.784, 0.784, 1,
                    // 1) at 0.3. Diffuse becomes (1, 0.843, 0.686, 1) at 0.9. The light direction
                    // (0.25, 0.25, −1) below has length √1.125 ≈ 1.061 and normalizes to about
                    // (0.236, 0.236, −0.943).
                    ambientIntensityParameter.SetValue(.3f);
                    ambientColorParameter.SetValue(new Color(200, 200, 255).ToVector4());
                    diffuseColorParameter.SetValue(new Color(255, 215, 175, 255).ToVector4());
                    diffuseIntensityParameter.SetValue(.9f);
                    specularColorParameter.SetValue(Color.White.ToVector4());
                    eyePosParameter.SetValue(Globals3d.cameraPosition);
                    alphaParameter.SetValue(doodad.Alpha);

                    // The shader parameter is a float, so the shadow quality setting is converted
                    // before being set.
                    shadowLevelParameter.SetValue((float)Globals.shadowQuality);

                    // Inherited wave fields are not changed here; they are sent as they are for
                    // every mesh.
                    uvChangeParameter.SetValue(uvChange);
                    waveSizeParameter.SetValue(waveSize);
                    waveChangeParameter.SetValue(waveChange);
                    SetShaderVars();

                    // The base colour comes from the mesh's own effect, which must be a
                    // BasicEffect or the cast throws.
                    Texture2D tex = ((BasicEffect)mesh.Effects[0]).Texture;

                    // The last active addon wins, e.g. with [A active, B inactive, C active] the
                    // colour map is C.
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

                    // Light direction vector
                    Vector3 LightDirection = new Vector3(.25f, .25f, -1.0f);
                    // Normalize the light direction so that its length is 1 unit.
                    LightDirection.Normalize();

                    // Pass in the constant light direction.
                    lightDirectionParameter.SetValue(LightDirection);

                    // Buffers are bound before the passes are applied and the draw reads from
                    // them.
                    Globals3d.graphicsDevice.SetVertexBuffer(meshpart.VertexBuffer);
                    Globals3d.graphicsDevice.Indices = meshpart.IndexBuffer;


                    // The technique is looked up by name, so WaterMap must define Technique1.
                    effect.CurrentTechnique = effect.Techniques["Technique1"];

                    // Draw the mesh part once per pass of the technique.
                    for (int j = 0; j < effect.CurrentTechnique.Passes.Count; j++)
                    {
                        // Apply commits the parameter values set above to the device, so every
                        // SetValue must happen before it.
                        effect.CurrentTechnique.Passes[j].Apply();
                        Globals3d.graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
                                meshpart.NumVertices, meshpart.StartIndex, meshpart.PrimitiveCount);
                    }
            }
        }
    }
}
