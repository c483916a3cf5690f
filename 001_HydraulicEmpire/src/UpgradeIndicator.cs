/*
 * An upgrade arrow particle with a 450 ms duration that rises along Z from where it was spawned,
 * starting from a random height offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class UpgradeIndicator:Effect3d
    {
        private float
            posShift,
            scaleShift;

        private Vector3
            startPos;

        public UpgradeIndicator(Vector3 POS) : base(Globals.content.Load<Model>("assets\\Particles\\UpgradeArrow"), POS, new Vector3(1), new Vector3(0), new Vector3(1), new Vector3(0))
        {
            shaderPackage = new PlainColorPackage();
            string
                p = "",
                s = "UpgradeArrow",
                sideAdd = "";
            // Both quality 1 and quality 0 load the 256 texture; any other value uses the
            // Particles root with no size folder.
            if (Globals.graphicQuality == 1f || Globals.graphicQuality == 0f)
            {
                p = "256\\";
            }


            BasicEffect ef = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            ef.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + p + s);
            AddAddonTex(ef.Texture, "base");

            duration = new McTimer(450);

            // Next(1, 1000) returns 1 to 999, so both shifts fall between 0.001 and 0.999.
            scaleShift = (float)Globals.rand.Next(1, 1000) / 1000;
            posShift = (float)Globals.rand.Next(1, 1000) / 1000;

            // The spawn position set by the base constructor is kept, so each update can rebuild
            // pos from it instead of adding to a moving value.
            startPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        public override void Update()
        {
            base.Update();

            // The step is divided by the current frame rate, so the rise speed stays tied to time
            // rather than to the number of frames.
            posShift += 15 / Globals.currentFPS;

            // Only Z changes; X and Y stay at the spawn point, and the arrow ends at the spawn
            // height plus the total accumulated shift.
            this.pos = new Vector3(startPos.X, startPos.Y, startPos.Z + posShift);
        }
    }
}
