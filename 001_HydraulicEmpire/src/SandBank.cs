/*
 * Places the sand bank ground model with a trim normal map; its size argument is 9 by 9 by 0.1,
 * scaled per axis by SCALE.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class SandBank : Doodad
    {
        public SandBank(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\SandBank"), POS, new Vector3(9, 9, 0.1f) * SCALE, ROT, SCALE)
        {
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\Trim01\\Trim01_normal");
        }
    }
}
