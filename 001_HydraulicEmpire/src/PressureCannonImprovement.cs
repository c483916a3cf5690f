/*
 * Builds an Improvement whose type name is fixed to "PressureCannonImprovement" and whose tower id
 * is "3".
 */
using Microsoft.Xna.Framework;
using Object3d;

namespace Hydraulic_Empire
{
    class PressureCannonImprovement : Improvement
    {
        public PressureCannonImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            :base(POS, "PressureCannonImprovement", ID, PARENT, LEVEL, TYPE)
        {
            towerId = "3";
        }
    }
}
