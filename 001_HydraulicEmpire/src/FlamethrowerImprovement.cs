/*
 * Passes its position and identifiers to the base improvement under the fixed kind name
 * "FlamethrowerImprovement" and sets the tower id string to "7".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    class FlamethrowerImprovement : Improvement
    {
        public FlamethrowerImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "FlamethrowerImprovement", ID, PARENT, LEVEL, TYPE)
        {
            towerId = "7";
        }
    }
}
