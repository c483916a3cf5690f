/*
 * A smoke stack that emits Steam particles, using a 200 ms spawn timer in place of the base one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class SteamStack : SmokeStack
    {
        public SteamStack(Vector3 POS, string BONE, PassObject RETURNEFFECT) :
            base(POS, BONE, RETURNEFFECT)
        {
            boneName = BONE;
            spawnTimer = new McTimer(200);
        }

        public override void Spawner()
        {
            // The X and Y of the second vector fall within ±0.01225 ((1..99 - 50) / 4000), and Z
            // falls between 0.096 and 0.104.
            ReturnEffect(new Steam( new Vector3(pos.X, pos.Y, pos.Z),
                                    new Vector3((Globals.rand.Next(1, 100) - 50) / 4000f, (Globals.rand.Next(1, 100) - 50) / 4000f, (Globals.rand.Next(1, 10) - 5) / 1000f + 0.1f),
                                    1000, 1f, 0.8f));
        }
    }
}
