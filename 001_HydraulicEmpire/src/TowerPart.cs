/*
 * A GridObject that follows its owning tower. Each Update copies in the tower's position and,
 * unless noRot is set, its rotation, then runs the base update. Animation starts switched on.
 */
using Object3d;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    public class TowerPart:GridObject
    {
        public bool noRot;

        public TowerPart(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s)
            : base(model, p, d, r, s)
        {
            animate = true;
            noRot = false;
        }

        public void Update(Vector3 POS, Vector3 ROT)
        {
            pos = new Vector3(POS.X, POS.Y, POS.Z);

            if (!noRot)
            {
                // With noRot set, the part keeps its own rotation while its position still tracks
                // the tower.
                rot = new Vector3(ROT.X, ROT.Y, ROT.Z);
            }

            base.Update();
        }
    }
}
