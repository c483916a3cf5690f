/*
 * A grid piece that blocks movement and has a price, built on the skinned, animated map object.
 * Each instance starts impassable at a price of 20, and Update simply runs the base skinned
 * update. Draw skips the object when its bounding box lies wholly outside the view frustum.
 * Otherwise it sets up every effect on each mesh (technique, bone transforms, a light-space matrix
 * for shadow lookup, lighting and textures) and then draws that mesh. DrawBuffs is an empty
 * virtual hook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;
using Object3d;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    // Master Grid Object
    public class GridObject : Skinned3dMap
    {
        public bool impassible;
        public int price;
        public TowerMenuPackage menuPacket;

        // Constructors for the grid object
        public GridObject(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s) : base(model, p, d, r, s)
        {
            // Every grid object starts blocking with a price of 20; subclasses may overwrite these
            // after construction.
            impassible = true;
            price = 20;
        }

        // Dat Important Stuff
        public virtual int Price
        {
            get { return price; }
        }

        // Update
        public virtual void Update(List<Mob> mobs, int paused)
        {
            // The mobs list and paused flag are ignored here; only the base animation and skin
            // update runs.
            base.Update();
        }

        // Draw the Buffs
        public virtual void DrawBuffs(Texture2D SHADOWMAP)
        {
        }

        // Draw Function
        public virtual void Draw(String TECHNIQUES, Texture2D SHADOWMAP)
        {
            // Only a Disjoint result culls the object, so a box that merely intersects the frustum
            // is still drawn.
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint)
            {
                // Skin transforms are fetched once per draw and shared by every effect on every
                // mesh.
                transforms = animationPlayer.GetSkinTransforms();
                #region Expensive Matrix Stuff
                // Rotation is applied X, then Y, then Z, and stored in matRotation, which
                // GetAbsoluteTransformAll also multiplies in.
                matRotation = Matrix.CreateRotationX(rot.X) *
                    Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);
                foreach (ModelMesh mesh in myModel.Meshes)
                {
                    foreach (CustomSkinnedEffect effect in mesh.Effects)
                    {
                        effect.CurrentTechnique = effect.Techniques[TECHNIQUES];
                        if (runBones)
                        {
                            effect.SetBoneTransforms(transforms);
                        }
                        // World matrix order is scale, then worldMat, then rotation, then
                        // translation to pos; the same matrix feeds both the light-space product
                        // and effect.World.
                        Matrix revWLVPMat = Matrix.CreateScale(scale) * worldMat * matRotation * Matrix.CreateTranslation(pos);
                        // The light looks from Globals3d.lightPos toward (20, 0, 0) with Z as up.
                        Matrix lighViewMatrix = Matrix.CreateLookAt(Globals3d.lightPos,
                            new Vector3(20, 0, 0),  // Where the light is facing.     
                            Vector3.UnitZ);         // Rotation of the light.
                        Matrix lightProjection = Matrix.CreatePerspectiveFieldOfView(
                            MathHelper.ToRadians(45), Globals3d.aspectRatio, 15, 300);

                        effect.lightsWorldViewProjection.SetValue(revWLVPMat * lighViewMatrix * lightProjection);
                        // With a null shadow map, the effect keeps whatever shadow texture and
                        // texel size it last received.
                        if (SHADOWMAP != null)
                        {
                            effect.shadowMapTextureParameter.SetValue(SHADOWMAP);
                            // Texel size of the shadow map, e.g. a 2048-wide map gives 1/2048,
                            // about 0.000488.
                            effect.shadowMapUniformParameter.SetValue(1.0f / SHADOWMAP.Width);
                        }
                        effect.EnableDefaultLighting();

                        Vector3 lightDir = new Vector3(0.25f, 0.25f, -1.0f);
                        effect.filterColorParameter.SetValue(filterColor.ToVector4());
                        effect.ambientIntensityParameter.SetValue(0.5f);
                        effect.ambientColorParameter.SetValue(new Color(200, 200, 255).ToVector4());
                        effect.diffuseIntensityParameter.SetValue(1.0f);
                        effect.alphaParameter.SetValue(base.Alpha);
                        // (0.25, 0.25, -1) has length about 1.061, so it is uploaded as about
                        // (0.236, 0.236, -0.943).
                        lightDir.Normalize();
                        effect.lightDirectionParameter.SetValue(lightDir);
                        Texture2D texTex = null;
                        // The last active addon texture in the list wins; if none is active, the
                        // effect keeps its current texture.
                        for (int i = 0; i < AddonTextures.Count; i++)
                        {
                            if (AddonTextures[i].active)
                            {
                                texTex = AddonTextures[i].Texture;
                            }
                        }
                        if (texTex != null)
                        {
                            effect.Texture = texTex;
                        }
                        effect.normalMapTextureParameter.SetValue(normalTexture);
                        effect.specularMapTextureParameter.SetValue(specularTexture);
                        // Both light directions are rotated into view space by the current view
                        // matrix.
                        effect.DirectionalLight0.Direction = Vector3.TransformNormal(new Vector3(0.1f, 0.6f, -1.2f), Globals3d.viewMatrix);
                        effect.DirectionalLight1.Direction = Vector3.TransformNormal(new Vector3(0, 0.4f, 0), Globals3d.viewMatrix);
                        effect.DirectionalLight2.Enabled = false;
                        effect.AmbientLightColor = new Vector3(0.3f, 0.3f, 0.3f);
                        effect.World = revWLVPMat;
                        effect.View = Globals3d.viewMatrix;
                        effect.Projection = Globals3d.projectionMatrix;
                    }
                    // A failing mesh is logged and skipped so the remaining meshes still draw.
                    try
                    {
                        mesh.Draw();
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Debug.WriteLine("Mesh draw failed: " + e);
                    }
                }
                #endregion
            }
        }
    }
}
