/*
 * An Improvement subclass that fixes its type name to "AcidTrapImprovement" and its towerId to
 * "6", passing the other constructor arguments through unchanged.
 */
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    class AcidTrapImprovement: Improvement
    {

        #region Constructor
        public AcidTrapImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "AcidTrapImprovement", ID, PARENT, LEVEL, TYPE)
        {
            towerId = "6";
        }
        #endregion
    }
}
