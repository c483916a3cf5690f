/*
 * The game's skinned-model effect: the SkinnedEffect surface (world, view and projection, three
 * directional lights, ambient light, texture, a bone palette of up to 72 matrices) over the game's
 * own shader, plus handles to the extra parameters that shader takes (shadow map, light-space
 * matrix, filter colour, alpha, normal and specular maps). A parameter the loaded shader lacks
 * leaves its handle null. Matrices and lighting are pushed to the shader in OnApply, when the
 * EffectDirtyFlags say they changed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object3d
{
    /// <summary>
    /// Implementing IEffectMatrices and IEffectLights lets code written against those interfaces
    /// set the matrices and lights of this effect the same way it would for a built-in effect.
    /// </summary>
    public class CustomSkinnedEffect : Effect, IEffectMatrices, IEffectLights
    {
        /// <summary>
        /// Size of the bone palette; SetBoneTransforms throws for any longer array before writing
        /// anything.
        /// </summary>
        public const int MaxBones = 72;

        /// <summary>
        /// Handles this class fills itself, through its properties or in OnApply, so callers never
        /// write them directly.
        /// </summary>
        protected EffectParameter textureParam, diffuseColorParam, emissiveColorParam, eyePositionParam,
            worldParam, worldInverseTransposeParam, worldViewProjParam, bonesParam;
        /// <summary>
        /// Handles callers set directly with SetValue; each is null when the shader has no
        /// parameter of that name, and calling SetValue on a null handle throws
        /// NullReferenceException.
        /// </summary>
        public EffectParameter alphaParameter, ambientColorParameter, ambientIntensityParameter,
            diffuseIntensityParameter, filterColorParameter, lightDirectionParameter, lightsWorldViewProjection,
            normalMapTextureParameter, shadowMapTextureParameter, shadowMapUniformParameter, specularMapTextureParameter;

        /// <summary>
        /// Each light is built over its own shader parameters, so setting a light's direction or
        /// colour writes the parameter at once and needs no dirty flag.
        /// </summary>
        protected DirectionalLight light0, light1, light2;
        protected bool preferPerPixelLighting;
        /// <summary>
        /// Held in fields because the shader only needs their combinations, which OnApply computes
        /// on the next Apply.
        /// </summary>
        protected Matrix world = Matrix.Identity, view = Matrix.Identity, projection = Matrix.Identity;
        protected Vector3 diffuseColor = Vector3.One, ambientLightColor = Vector3.Zero;
        protected float alpha = 1;
        /// <summary>
        /// Starting at All makes the first Apply write every derived value, even if no property was
        /// ever set.
        /// </summary>
        protected EffectDirtyFlags dirtyFlags = EffectDirtyFlags.All;

        public CustomSkinnedEffect(Effect cloneSource)
            : base(cloneSource)
        {
            textureParam = Parameters["Texture"];
            diffuseColorParam = Parameters["DiffuseColor"];
            emissiveColorParam = Parameters["EmissiveColor"];
            eyePositionParam = Parameters["EyePosition"];
            worldParam = Parameters["World"];
            worldInverseTransposeParam = Parameters["WorldInverseTranspose"];
            worldViewProjParam = Parameters["WorldViewProj"];
            bonesParam = Parameters["Bones"];

            alphaParameter = Parameters["alpha"];
            ambientColorParameter = Parameters["AmbientColor"];
            ambientIntensityParameter = Parameters["AmbientIntensity"];
            diffuseIntensityParameter = Parameters["DiffuseIntensity"];
            filterColorParameter = Parameters["FilterColor"];
            lightDirectionParameter = Parameters["LightDirection"];
            lightsWorldViewProjection = Parameters["xLightsWorldViewProjection"];
            normalMapTextureParameter = Parameters["NormalMap"];
            shadowMapTextureParameter = Parameters["ShadowMap"];
            shadowMapUniformParameter = Parameters["ShadowMapUniform"];
            specularMapTextureParameter = Parameters["SpecularMap"];

            // Passing null as the clone source leaves the light at its defaults until
            // EnableDefaultLighting or CopyFromSkinnedEffect sets it.
            light0 = new DirectionalLight(Parameters["DirLight0Direction"], Parameters["DirLight0DiffuseColor"], Parameters["DirLight0SpecularColor"], null);
            light1 = new DirectionalLight(Parameters["DirLight1Direction"], Parameters["DirLight1DiffuseColor"], Parameters["DirLight1SpecularColor"], null);
            light2 = new DirectionalLight(Parameters["DirLight2Direction"], Parameters["DirLight2DiffuseColor"], Parameters["DirLight2SpecularColor"], null);
        }

        /// <summary>
        /// Takes over the texture, material colour, alpha, lights and matrices of a SkinnedEffect.
        /// </summary>
        public void CopyFromSkinnedEffect(SkinnedEffect se)
        {
            Texture = se.Texture;
            // diffuseColor and alpha go straight into fields; the AmbientLightColor setter marks
            // MaterialColor, so both reach the shader in the same OnApply.
            diffuseColor = se.DiffuseColor;
            alpha = se.Alpha;
            AmbientLightColor = se.AmbientLightColor;
            // Going through the property marks ShaderIndex, so the next Apply picks the technique
            // that matches.
            PreferPerPixelLighting = se.PreferPerPixelLighting;
            // Light values are copied because light0 to light2 must stay bound to this effect's
            // own parameters.
            CopyLight(se.DirectionalLight0, light0);
            CopyLight(se.DirectionalLight1, light1);
            CopyLight(se.DirectionalLight2, light2);
            // Set through the properties so the dirty flags for the combined matrix, world
            // matrices and eye position are raised.
            World = se.World;
            View = se.View;
            Projection = se.Projection;
        }

        static void CopyLight(DirectionalLight from, DirectionalLight to)
        {
            to.Direction = from.Direction;
            to.DiffuseColor = from.DiffuseColor;
            to.SpecularColor = from.SpecularColor;
            to.Enabled = from.Enabled;
        }

        public Matrix World
        {
            get { return world; }
            set { world = value; dirtyFlags |= EffectDirtyFlags.World | EffectDirtyFlags.WorldViewProj; }
        }

        public Matrix View
        {
            get { return view; }
            set { view = value; dirtyFlags |= EffectDirtyFlags.WorldViewProj | EffectDirtyFlags.EyePosition; }
        }

        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; dirtyFlags |= EffectDirtyFlags.WorldViewProj; }
        }

        public Texture2D Texture
        {
            // The texture lives only in the shader parameter; without one, the getter returns null
            // and the setter does nothing.
            get { return textureParam == null ? null : textureParam.GetValueTexture2D(); }
            set { if (textureParam != null) textureParam.SetValue(value); }
        }

        public Vector3 AmbientLightColor
        {
            get { return ambientLightColor; }
            set { ambientLightColor = value; dirtyFlags |= EffectDirtyFlags.MaterialColor; }
        }

        public bool PreferPerPixelLighting
        {
            get { return preferPerPixelLighting; }
            set { preferPerPixelLighting = value; dirtyFlags |= EffectDirtyFlags.ShaderIndex; }
        }

        /// <summary>
        /// Lighting cannot be switched off: the getter always answers true and the setter ignores
        /// its value.
        /// </summary>
        public bool LightingEnabled
        {
            get { return true; }
            set { }
        }

        public DirectionalLight DirectionalLight0 { get { return light0; } }
        public DirectionalLight DirectionalLight1 { get { return light1; } }
        public DirectionalLight DirectionalLight2 { get { return light2; } }

        /// <summary>
        /// The standard three-light rig: a warm key light, a fill light and a back light.
        /// </summary>
        public void EnableDefaultLighting()
        {
            // Set through the property so MaterialColor is marked and the emissive term is
            // recomputed.
            AmbientLightColor = new Vector3(0.05333332f, 0.09882354f, 0.1819608f);
            SetLight(light0, new Vector3(-0.5265408f, -0.5735765f, -0.6275069f), new Vector3(1, 0.9607844f, 0.8078432f), new Vector3(1, 0.9607844f, 0.8078432f));
            SetLight(light1, new Vector3(0.7198464f, 0.3420201f, 0.6040227f), new Vector3(0.9647059f, 0.7607844f, 0.4078432f), Vector3.Zero);
            SetLight(light2, new Vector3(0.4545195f, -0.7660444f, 0.4545195f), new Vector3(0.3231373f, 0.3607844f, 0.3937255f), new Vector3(0.3231373f, 0.3607844f, 0.3937255f));
        }

        static void SetLight(DirectionalLight light, Vector3 direction, Vector3 diffuse, Vector3 specular)
        {
            light.Enabled = true;
            light.Direction = direction;
            light.DiffuseColor = diffuse;
            light.SpecularColor = specular;
        }

        public void SetBoneTransforms(Matrix[] boneTransforms)
        {
            // An empty array is rejected the same way as null, and the previous palette stays on
            // the shader.
            if (boneTransforms == null || boneTransforms.Length == 0)
                throw new ArgumentNullException("boneTransforms");
            if (boneTransforms.Length > MaxBones)
                throw new ArgumentException();
            // Unlike the matrices, the palette is written at once instead of waiting for OnApply.
            if (bonesParam != null)
                bonesParam.SetValue(boneTransforms);
        }

        /// <summary>
        /// Runs when a pass is applied; it recomputes only what the dirty flags mark, so drawing
        /// many meshes with unchanged matrices repeats no work.
        /// </summary>
        protected override void OnApply()
        {
            if ((dirtyFlags & EffectDirtyFlags.WorldViewProj) != 0 && worldViewProjParam != null)
            {
                // XNA uses row vectors, so world comes first: a vertex is placed in the world,
                // then seen by the camera, then projected.
                worldViewProjParam.SetValue(world * view * projection);
            }
            if ((dirtyFlags & EffectDirtyFlags.World) != 0)
            {
                if (worldParam != null)
                    worldParam.SetValue(world);
                if (worldInverseTransposeParam != null)
                    worldInverseTransposeParam.SetValue(Matrix.Transpose(Matrix.Invert(world)));
            }
            if ((dirtyFlags & EffectDirtyFlags.EyePosition) != 0 && eyePositionParam != null)
            {
                // The view matrix takes world space to camera space, so its inverse's translation
                // is the camera position: a camera at (0, 0, 10) has view translation (0, 0, -10)
                // and inverse translation (0, 0, 10).
                eyePositionParam.SetValue(Matrix.Invert(view).Translation);
            }
            if ((dirtyFlags & EffectDirtyFlags.MaterialColor) != 0)
            {
                if (diffuseColorParam != null)
                    diffuseColorParam.SetValue(new Vector4(diffuseColor * alpha, alpha));
                if (emissiveColorParam != null)
                    emissiveColorParam.SetValue(ambientLightColor * diffuseColor * alpha);
            }
            // 17 is the highest index chosen here, so a shader with 17 or fewer techniques keeps
            // its current one.
            if ((dirtyFlags & EffectDirtyFlags.ShaderIndex) != 0 && Techniques.Count > 17)
            {
                // The SkinnedEffect shader set: +1 without fog, +4 for four weights a vertex, +12
                // per pixel lit.
                CurrentTechnique = Techniques[1 + 4 + (preferPerPixelLighting ? 12 : 0)];
            }
            // Cleared only after every write, so just later property changes cause work on the
            // next Apply.
            dirtyFlags = 0;
        }
    }
}
