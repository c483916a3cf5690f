/*
 * Draws a model with the flowing-texture shader, reusing BasePackage's parameter handles but
 * binding them to a different effect. Draw follows the same per-mesh path as BasePackage: the
 * world matrix, fixed lighting, the UV and wave values, and then the color map with the same
 * addon-texture override. It sets no filter color, shadow level, normal, specular or shadow-map
 * values. It also draws once per shader pass rather than once per mesh.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    public class FlowPackage : BasePackage
    {


        #region Constructors
        /// <summary>
        /// The base constructor has already loaded the texture-map effect and, because
        /// SetupShaderParameters is virtual, has run this override against it. Loading the flow
        /// shader and running the lookup again replaces those handles.
        /// </summary>
        public FlowPackage()
            : base()
        {
            alpha = 1f;
            effect = Globals.content.Load<Effect>("Shaders\\Doodads\\FlowShader");
            SetupShaderParameters();
        }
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
        /// <summary>
        /// The new modifier hides the inherited SetShaderVars, so calls made from inside
        /// FlowPackage reach this empty version.
        /// </summary>
        public new virtual void SetShaderVars()
        {
            
        }
        public override void Draw(Doodad doodad, Texture2D SHADOWMAP)
        {
            Matrix[] bones = new Matrix[doodad.MyModel.Bones.Count];
            doodad.MyModel.CopyAbsoluteBoneTransformsTo(bones);

            Matrix baseRotation = new Matrix();
            baseRotation = doodad.GetRotation();

            foreach (ModelMesh mesh in doodad.MyModel.Meshes)
            {

                ModelMeshPart part = mesh.MeshParts[0];

                projectionParameter.SetValue(Globals3d.projectionMatrix);
                viewParameter.SetValue(Globals3d.viewMatrix);
             
                // Same order as BasePackage: bone, scale, WorldMat, rotation, then the translation
                // to Pos.
                Matrix localWorld = bones[mesh.ParentBone.Index] *
                    Matrix.CreateScale(doodad.Scale) *
                    doodad.WorldMat * baseRotation* 
                    Matrix.CreateTranslation(doodad.Pos);

                worldParameter.SetValue(localWorld);
               
                ambientIntensityParameter.SetValue(.3f);
                ambientColorParameter.SetValue(new Color(200, 200, 255).ToVector4());
                diffuseColorParameter.SetValue(new Color(255, 215, 175, 255).ToVector4());
                diffuseIntensityParameter.SetValue(.9f);
                specularColorParameter.SetValue(Color.White.ToVector4());
                eyePosParameter.SetValue(Globals3d.cameraPosition);
                alphaParameter.SetValue(doodad.Alpha);
             
                // These inherited values are read again for every mesh, so a change made between
                // draws takes effect on the next draw.
                uvChangeParameter.SetValue(uvChange);
                waveSizeParameter.SetValue(waveSize);
                waveChangeParameter.SetValue(waveChange);

             

                // Resolves to FlowPackage's own empty SetShaderVars, not the base one, because of
                // the hiding declared above.
                SetShaderVars();
                //set diffuse texture
                Texture2D diffuse;
                // Same type-name check as BasePackage: a model whose effect is neither a
                // SkinnedEffect nor a BasicEffect makes the cast throw.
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
                // When several addon textures are active, the last active one in the list becomes
                // the color map.
                for (int i = 0; i < doodad.AddonTextures.Count; i++)
                {
                    if (doodad.AddonTextures[i].active == true)
                    {
                        diffuse = doodad.AddonTextures[i].Texture;
                    }
                }

                colorMapTextureParameter.SetValue(diffuse);



           
                Vector3 lightDir = new Vector3(.25f, .25f, -1);
                lightDir.Normalize();
                lightDirectionParameter.SetValue(lightDir);

                Globals3d.graphicsDevice.SetVertexBuffer(part.VertexBuffer);
                Globals3d.graphicsDevice.Indices = part.IndexBuffer;


                effect.CurrentTechnique = effect.Techniques["Technique1"];

                // Unlike BasePackage, each pass is applied and drawn in turn, and an exception
                // from either one is not caught here.
                for (int i = 0; i < effect.CurrentTechnique.Passes.Count; i++)
                {
                    effect.CurrentTechnique.Passes[i].Apply();
                    Globals3d.graphicsDevice.DrawIndexedPrimitives(
                                     PrimitiveType.TriangleList, 0, 0,
                                     part.NumVertices, part.StartIndex,
                                     part.PrimitiveCount);
                }
            }
        }
        #endregion
    }
}
