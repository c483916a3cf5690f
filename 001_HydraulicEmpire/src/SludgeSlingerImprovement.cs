/*
 * An Improvement subclass whose constructor fixes the type name to "SludgeSlingerImprovement" and
 * towerId to "8", forwarding everything else.
 */
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    class SludgeSlingerImprovement : Improvement
    {

        #region Constructor
        public SludgeSlingerImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "SludgeSlingerImprovement", ID, PARENT, LEVEL, TYPE)
        {
            towerId = "8";
        }
        #endregion
    }
}
