/*
 * An improvement that always passes the fixed name "TeslaTowerImprovement" to its base and sets
 * towerId to "9".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
namespace Hydraulic_Empire
{
    class TeslaTowerImprovement: Improvement
    {
                public TeslaTowerImprovement(Vector2 POS, string ID, string PARENT,string LEVEL, string TYPE):base(POS, "TeslaTowerImprovement", ID, PARENT, LEVEL, TYPE)
                {
                    towerId = "9";
                }
    }
}
