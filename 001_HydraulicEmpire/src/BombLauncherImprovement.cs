/*
 * Registers an improvement with the base Improvement under the kind name
 * "BombLauncherImprovement", passing its identifiers through and setting towerId to "2".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class BombLauncherImprovement:Improvement
    {
        public BombLauncherImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "BombLauncherImprovement", ID, PARENT, LEVEL, TYPE)
        {
            towerId = "2";
        }
    }
}
