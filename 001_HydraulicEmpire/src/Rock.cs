/*
 * Places the medium rock model on the grid at the given position with unit size, no rotation and
 * unit scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Rock : GridObject
    {
        public Rock(Vector3 p)
            : base(Globals.content.Load<Model>("3d\\Nature\\RockMed"), p, new Vector3(1f, 1f, 1f), new Vector3(0, 0, 0), new Vector3(1))
        {
        }
    }
}
