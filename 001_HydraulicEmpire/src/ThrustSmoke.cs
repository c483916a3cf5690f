/*
 * Engine exhaust smoke that rises as it moves. It uses the Steam1 model's own textures and grows
 * from 0.17 to 0.48 scale.
 */
using Microsoft.Xna.Framework;
using Object2d;
namespace Hydraulic_Empire
{
    class ThrustSmoke : Effect3d
    {
        private Vector3 direction;

        public ThrustSmoke(Vector3 POS, Vector3 DIRECTION)
            : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>(@"assets\Particles\Steam1"), POS, new Vector3(1), Vector3.Zero, new Vector3(0.15f), new Vector3(1f, 1f, 1f))
        {
            shaderPackage = new PlainColorPackage();
            duration = new McTimer(1000);
            direction = DIRECTION;
        }

        public override void Update()
        {
            pos += direction;

            // Adds 0.012 per update until Z reaches 0.05; starting from Z = 0 this takes five
            // updates and ends at 0.06.
            if (direction.Z < .05)
            {
                direction = new Vector3(direction.X, direction.Y, direction.Z + 0.012f);
            }
            scale = new Vector3(((float)(duration.Timer) / (float)(duration.MSec)) * .31f + 0.17f);
            // Runs last, so the scale above uses the timer value from before this update.
            base.Update();
        }
    }
}
