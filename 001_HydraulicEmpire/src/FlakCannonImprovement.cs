/*
 * An Improvement subclass that fixes its type name to "FlakCannonImprovement" and its towerId to
 * "4", forwarding the remaining arguments.
 */
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    class FlakCannonImprovement:Improvement
    {
        #region Constructor
        public FlakCannonImprovement(Vector2 POS, string ID, string PARENT,string LEVEL,string TYPE)
            : base(POS, "FlakCannonImprovement", ID, PARENT, LEVEL,TYPE)
        {
            towerId = "4";
        }
        #endregion
    }
}
