/*
 * Places the temporary Plane model as a doodad whose size is three units per axis multiplied by
 * the scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Plane : Doodad
    {
        public Plane(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>(@"assets\Temp\Plane"), 
            POS, new Vector3(3, 3, 3) * SCALE, ROT, SCALE)
        {
        }
    }
}
