/*
 * Places a half-cylinder model as a Doodad, passing a fixed 3 by 3 by 3 vector times SCALE, and
 * changes no textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class HalfCylinder : Doodad
    {
        public HalfCylinder(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Temp\\HalfCylinder"), POS, new Vector3(3, 3, 3) * SCALE, ROT, SCALE)
        { 
        }
    }
}
