/*
 * Wraps the temporary cylinder model as a doodad of size (3, 3, 3) times SCALE, with no texture
 * setup.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Microsoft.Xna.Framework.Audio;

namespace Hydraulic_Empire
{
    class Cylinder : Doodad
    {
        public Cylinder(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\Temp\\Cylinder"), POS, new Vector3(3, 3, 3) * SCALE, ROT, SCALE)
        {
            
        }
    }
}
