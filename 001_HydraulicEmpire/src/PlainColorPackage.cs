/*
 * Draws doodads with the PlainColor shader. The constructor loads the effect and caches handles to
 * its named parameters, which Draw writes for every mesh before applying each pass. Per mesh, Draw
 * builds the world matrix, sets fixed lighting plus the doodad's alpha and the package's uv and
 * wave values, picks a color texture, and issues one indexed draw per pass. SetShaderVars runs
 * after those values so a subclass can change them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    //the package handles all setup work, sets parameters for 1 kind of doodad.
    //all doodads will draw the same way.
    public class PlainColorPackage : BasePackage
    {
        //constructor
        public PlainColorPackage()
        {
            alpha = 1.0f;

            effect = Globals.content.Load<Effect>("Shaders\\Doodads\\PlainColor");

            SetupShaderParameters();
        }//end constructor

        /// <summary>
        /// Each name must match the shader's parameter exactly, case included; the collection
        /// indexer returns null for a name the shader does not declare.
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
        }//end function

        public virtual void SetShaderVars()
        { }//end function


        public override void Draw(Doodad doodad, Texture2D SHADOWMAP)
        {
            //put all meshes in proper place.
            Matrix[] transforms = new Matrix[doodad.MyModel.Bones.Count];
            // Fills each bone's transform relative to the model root, indexed by bone, so meshes
            // attached to child bones land in place.
            doodad.MyModel.CopyAbsoluteBoneTransformsTo(transforms);

            //
            //get clip rot matrix
            //
            Matrix clipRotMattet;
            clipRotMattet = new Matrix();
            clipRotMattet = doodad.GetRotation();
            //

            foreach (ModelMesh mesh in doodad.MyModel.Meshes)
            {
                // Only the first part of each mesh is drawn.
                ModelMeshPart part = mesh.MeshParts[0];

                projectionParameter.SetValue(Globals3d.projectionMatrix);
                viewParameter.SetValue(Globals3d.viewMatrix);

                // XNA multiplies row vectors left to right, so the bone transform applies first,
                // then scale, the doodad's world matrix and clip rotation, and translation to Pos
                // last; scaling and rotating therefore happen about the model origin.
                Matrix worldMatrix = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(doodad.Scale) * doodad.WorldMat * clipRotMattet * Matrix.CreateTranslation(doodad.Pos);
                worldParameter.SetValue(worldMatrix);

                ambientIntensityParameter.SetValue(0.30f);
                ambientColorParameter.SetValue(new Color(200, 200, 255).ToVector4());

                // ToVector4 divides each channel by 255, so this diffuse becomes (1, 0.84, 0.69,
                // 1), a warm tone against the bluish (0.78, 0.78, 1) ambient.
                diffuseColorParameter.SetValue(new Color(255, 215, 175, 255).ToVector4());
                diffuseIntensityParameter.SetValue(0.9f);
                specularColorParameter.SetValue(Color.White.ToVector4());

                eyePosParameter.SetValue(Globals3d.cameraPosition);

                alphaParameter.SetValue(doodad.Alpha);
                uvChangeParameter.SetValue(uvChange);
                waveSizeParameter.SetValue(waveSize);
                waveChangeParameter.SetValue(waveChange);
                SetShaderVars();

                Texture2D currentTexture;
                // Any effect whose type name is not exactly SkinnedEffect is cast to BasicEffect,
                // which throws if the model uses another effect type.
                if (((Effect)mesh.Effects[0]).GetType().ToString() == "Microsoft.Xna.Framework.Graphics.SkinnedEffect")
                {
                    SkinnedEffect skinnedEffect = (SkinnedEffect)mesh.Effects[0];
                    currentTexture = skinnedEffect.Texture;
                }
                else
                {
                    BasicEffect basicEffect = (BasicEffect)mesh.Effects[0];
                    currentTexture = basicEffect.Texture;
                }

                //set addon textures
                for (int i = 0; i < doodad.AddonTextures.Count; i++)
                {
                    // The last active addon wins, e.g. with entries 0 and 2 active, entry 2's
                    // texture is used; if none is active the model effect's own texture stays.
                    if (doodad.AddonTextures[i].active == true)
                    {
                        currentTexture = doodad.AddonTextures[i].Texture;
                    }
                }

                colorMapTextureParameter.SetValue(currentTexture);

                // Normalizing (0.25, 0.25, -1), length about 1.061, gives about (0.236, 0.236,
                // -0.943).
                Vector3 lightDirection = new Vector3(0.25f, 0.25f, -1.0f);
                lightDirection.Normalize();
                lightDirectionParameter.SetValue(lightDirection);

                Globals3d.graphicsDevice.SetVertexBuffer(part.VertexBuffer);
                Globals3d.graphicsDevice.Indices = part.IndexBuffer;

                // The shader must define Technique1.
                effect.CurrentTechnique = effect.Techniques["Technique1"];
                for (int j = 0; j < effect.CurrentTechnique.Passes.Count; j++)
                {
                    // Apply commits the values set above to the device, so every SetValue must
                    // happen before it for this draw to use it.
                    effect.CurrentTechnique.Passes[j].Apply();
                    Globals3d.graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0,
                                                               0, part.NumVertices, part.StartIndex, part.PrimitiveCount);
                }//end array for loop
            }//end mesh foreach
        }//end draw function
    }//end package class
}
