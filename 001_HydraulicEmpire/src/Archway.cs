/*
 * Wraps the temporary Archway model as a doodad with no texture setup; the third base argument is
 * (3, 3, 3) scaled by SCALE per component.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Archway : Doodad
    {
        public Archway(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Temp\\Archway"), POS, new Vector3(3, 3, 3)*SCALE, ROT, SCALE)
        {
        }
    }
}
