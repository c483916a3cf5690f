/*
 * Plays the MoveArrow model's "Animate" clip at a given position. After each base update the
 * effect deactivates itself once animationPlayer.Test() returns true.
 */
using Microsoft.Xna.Framework;
using Object2d;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Hydraulic_Empire
{
    class MoveArrows : EffectAnimated
    {


        public MoveArrows(Vector3 POS)
            : base(Globals.content.Load<Model>("assets\\Particles\\MoveArrow"), POS,
                        new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1))
        {

            RunClip("Animate", 9999999);
        }

        public override void Update()
        {
            base.Update();
            if (animationPlayer.Test() == true)
            {
                active = false;
            }
        }


    }
}
