/*
 * Defines a smoke stack whose spawner emits ThrustSmoke at its position.
 */
using Microsoft.Xna.Framework;
using Object2d;

namespace Hydraulic_Empire
{
    class ThrustStack : SmokeStack
    {
        public ThrustStack(Vector3 POS, string BONE, PassObject RETURNEFFECT)
            : base(POS, BONE, RETURNEFFECT)
        {
        }

        public override void Spawner()
        {
            // In the second vector, X and Y fall within ±0.01225 and Z falls between -0.12 and
            // -0.04.
            ReturnEffect(new ThrustSmoke(new Vector3(pos.X, pos.Y, pos.Z), new Vector3((Globals.rand.Next(1, 100) - 50) / 4000.0f, (Globals.rand.Next(1, 100) - 50) / 4000.0f, ((Globals.rand.Next(1, 10) - 5) / 100.0f) - 0.08f)));
        }
    }
}
