/*
 * An improvement registered under the name PistonTrapImprovement that sets towerId to "5". All
 * other behaviour comes from Improvement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class PistonTrapImprovement:Improvement
    {
         #region Constructor
        public PistonTrapImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "PistonTrapImprovement", ID, PARENT, LEVEL,TYPE)
        {
            towerId = "5";
        }
        #endregion
    }
}
