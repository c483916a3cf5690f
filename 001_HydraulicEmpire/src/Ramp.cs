/*
 * Places a ramp model as a Doodad with a fixed 3 by 3 by 3 vector times SCALE and makes no texture
 * changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Ramp : Doodad
    {
        public Ramp(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\Temp\\Ramp"), POS, new Vector3(3, 3, 3) * SCALE, ROT, SCALE)
        { 
        }
    }
}
