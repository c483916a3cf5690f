/*
 * Draws a skinned doodad into the shadow map: the mesh, posed by the doodad's animation player,
 * seen from the light (at Globals3d.lightPos, looking at (20, 0, 0), the same light camera the
 * other packages read the shadow map with), with the ShadowSkinMap effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class ShadowSkinMapShader : ShaderPackage
    {
        /// <summary>
        /// Receives the animation player's skin transforms each mesh.
        /// </summary>
        public EffectParameter bonesParam;
        public EffectParameter lightsWorldViewProjectionParameter;

        public ShadowSkinMapShader()
        {
            effect = Globals.content.Load<Effect>("Shaders\\ShadowSkinMap");
            SetupShaderParameters();
        }

        public override void SetupShaderParameters()
        {
            // Parameters are looked up once by name and must match those declared in the
            // ShadowSkinMap effect.
            worldParameter = effect.Parameters["World"];
            bonesParam = effect.Parameters["Bones"];
            lightsWorldViewProjectionParameter = effect.Parameters["xLightsWorldViewProjection"];
        }

        public override void Draw(Doodad doodad)
        {
            // Absolute bone transforms place each mesh under its parent bone.
            Matrix[] transforms = new Matrix[doodad.MyModel.Bones.Count];
            doodad.MyModel.CopyAbsoluteBoneTransformsTo(transforms);
            Matrix lightsView = Matrix.CreateLookAt(Globals3d.lightPos, new Vector3(20, 0, 0), new Vector3(0, 0, 1));
            // 45° field of view with near 15 and far 300. Anything closer than 15 or beyond 300
            // from the light is left out of the shadow map.
            Matrix lightsProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), Globals3d.aspectRatio, 15, 300);
            // Kept on the package as the light's combined view-projection matrix.
            lightsViewProjectionMatrix = lightsView * lightsProjection;

            foreach (ModelMesh mesh in doodad.MyModel.Meshes)
            {
                // Only the first part of each mesh is drawn.
                ModelMeshPart part = mesh.MeshParts[0];
                // World order: bone, scale, the doodad's WorldMat, its rotation, then translation
                // to its position.
                Matrix world = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(doodad.Scale) * doodad.WorldMat * doodad.GetRotation() * Matrix.CreateTranslation(doodad.Pos);
                worldParameter.SetValue(world);
                // Needs an animation player. A doodad without one has a null AnimationPlayer, and
                // this call would throw.
                bonesParam.SetValue(doodad.AnimationPlayer.GetSkinTransforms());
                // Projects this mesh from the light's point of view for the depth pass.
                lightsWorldViewProjectionParameter.SetValue(world * lightsViewProjectionMatrix);

                // Binds the part's own vertex and index buffers before the draw.
                Globals3d.graphicsDevice.SetVertexBuffer(part.VertexBuffer);
                Globals3d.graphicsDevice.Indices = part.IndexBuffer;
                // Every mesh is drawn with the effect's "Technique1".
                effect.CurrentTechnique = effect.Techniques["Technique1"];
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    Globals3d.graphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, part.VertexOffset, part.StartIndex, part.PrimitiveCount);
                }
            }
        }
    }
}
