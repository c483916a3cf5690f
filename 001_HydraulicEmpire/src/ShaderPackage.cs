/*
 * Base class for scenery shaders. It holds one Effect, cached handles to its parameters, and a set
 * of 2d and lighting values for draw code to read. The constructor loads the TextureMap effect and
 * then calls the virtual SetupShaderParameters, which needs effect to be set already.
 * SetShaderVars and both Draw overloads are virtual and empty here, so any drawing comes from an
 * override.
 */
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class ShaderPackage
    {
        //2d Variables
        /// <summary>
        /// The package alpha value
        /// </summary>
        public float alpha;

        /// <summary>
        /// The package water change variable
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 uvChange;

        /// <summary>
        /// The package water speed
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 uvSpeed;

        /// <summary>
        /// The package wave change variable
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 waveChange;

        /// <summary>
        /// The package wave size variable
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 waveSize;

        /// <summary>
        /// The package wave speed variable
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 waveSpeed;

        /// <summary>
        /// The package light position vector
        /// </summary>
        public Microsoft.Xna.Framework.Vector3 lightPos;

        /// <summary>
        /// The package view projection matrix
        /// </summary>
        public Microsoft.Xna.Framework.Matrix lightsViewProjectionMatrix;

        /// <summary>
        /// The shaders package effect
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.Effect effect;

        /// <summary>
        /// The projection parameter
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.EffectParameter projectionParameter;
         
        /// <summary>
        /// The view parameter
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.EffectParameter viewParameter;

        /// <summary>
        /// The world parameter
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.EffectParameter worldParameter;

        /// <summary>
        /// The model position
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.EffectParameter modelPos;

        /// <summary>
        /// The shader filter color
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.EffectParameter filterColorParameter;

        /// <summary>
        /// The eye position
        /// </summary>
        public Microsoft.Xna.Framework.Graphics.EffectParameter eyePosParameter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShaderPackage"/> class.
        /// </summary>
        public ShaderPackage()
        {
            // Alpha starts at 1, fully opaque; the 2d vectors keep their default of zero.
            alpha = 1;
            // SetupShaderParameters must run after the load because it reads effect.Parameters.
            // Because this is a virtual call made from the constructor, a subclass override runs
            // before that subclass's own constructor body, so it cannot rely on fields that body
            // sets.
            effect = Globals.content.Load<Microsoft.Xna.Framework.Graphics.Effect>("Shaders\\Doodads\\TextureMap"); SetupShaderParameters();
            // lightPos holds a Vector3, which is a struct, so the field keeps its own copy of the
            // value read at construction.
            lightPos = Globals3d.lightPos;
        }

        /// <summary>
        /// Setups the shader parameters.
        /// </summary>
        public virtual void SetupShaderParameters()
        {
            // Handles are looked up by name, so these strings must match the parameter names in
            // the loaded effect; filterColorParameter is not assigned in this class.
            worldParameter = effect.Parameters["World"];
            viewParameter = effect.Parameters["View"];
            projectionParameter = effect.Parameters["Projection"];
            modelPos = effect.Parameters["modelPos"];
            eyePosParameter = effect.Parameters["EyePosition"];
        }

        /// <summary>
        /// Sets the shader vars.
        /// </summary>
        public virtual void SetShaderVars()
        {
        }

        /// <summary>
        /// Draws the specified doodad.
        /// </summary>
        /// <param name="doodad">The doodad.</param>
        public virtual void Draw(Doodad doodad)
        {

        }

        /// <summary>
        /// Draws the specified doodad.
        /// </summary>
        /// <param name="doodad">The doodad.</param>
        /// <param name="EXTRATEXTURE">The extratexture.</param>
        public virtual void Draw(Doodad doodad, Microsoft.Xna.Framework.Graphics.Texture2D EXTRATEXTURE)
        {

        }
    }
}
