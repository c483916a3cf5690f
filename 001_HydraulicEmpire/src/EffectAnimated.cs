using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class EffectAnimated : Skinned3dMap
    {
        /// <summary>
        /// Creates a new entity model. DIMS is the original size of the model
        /// if your model is 10x9x8, then DIMS should equal those numbers.
        /// </summary>
        /// <param name="MYMODEL">The model object to be displayed</param>
        /// <param name="POS">Position for the model to be drawn</param>
        /// <param name="DIMS">The dimensions of the model object</param>
        /// <param name="ROT">The rotation of the model along 3 axis.</param>
        /// <param name="SCALE">how big or small to make the model.</param>
        public EffectAnimated(Model MYMODEL, Vector3 POS, Vector3 DIMS, Vector3 ROT, Vector3 SCALE)
            : base(MYMODEL, POS, DIMS, ROT, SCALE)
        {
            animate = true;
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
