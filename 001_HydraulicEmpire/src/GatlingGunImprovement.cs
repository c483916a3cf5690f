/*
 * Upgrade-tree entry for the gatling gun: it passes its position, ID, parent, level and type to
 * Improvement under a fixed name and binds itself to tower id "1".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;
namespace Hydraulic_Empire
{
    class GatlingGunImprovement : Improvement
    {
        public GatlingGunImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "GatlingGunImprovement", ID, PARENT, LEVEL, TYPE)
        {
            towerId = "1";
        }
    }
}
