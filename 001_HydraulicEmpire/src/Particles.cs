/*
 * ParticleSystem keeps a list of Effect3d particles, updating and drawing each one and removing it
 * once its `finished` flag is set. SmokeStack adds its own Update(Vector3), which moves the
 * emitter and then, each time a randomised timer fires, builds a Smoke effect and passes it to the
 * ReturnEffect callback. The smoke is not put in SmokeStack's own `particles` list, so whatever
 * receives the callback owns it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class ParticleSystem
    {
        public Vector3 pos;
        protected List<Effect3d> particles = new List<Effect3d>();
        protected PassObject ReturnEffect;

        public ParticleSystem(Vector3 POS, PassObject RETURNEFFECT)
        {
            pos = new Vector3(POS.X, POS.Y, POS.Z);
            ReturnEffect = RETURNEFFECT;
        }

        public virtual void Update()
        {
            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Update();
                if (particles[i].finished)
                {
                    particles.RemoveAt(i);
                    // Stepping back keeps the element that moved into slot i from being skipped.
                    i--;
                }
            }
        }

        public virtual void Draw()
        {
            for (int i = 0; i < particles.Count; i++)
            {
                particles[i].Draw();
            }
        }

    }

    public class SmokeStack : ParticleSystem
    {
        public string boneName;
        protected McTimer spawnTimer;
        public SmokeStack(Vector3 POS, string BONE, PassObject RETURNEFFECT)
            : base(POS, RETURNEFFECT)
        {
            boneName = BONE;
            spawnTimer = new McTimer(500);
        }

        public void Update(Vector3 NEWPOS)
        {
            // An emitter with an empty bone name stays at its starting position.
            if (boneName != "")
            {
                pos = new Vector3(NEWPOS.X, NEWPOS.Y, NEWPOS.Z);
            }
            spawnTimer.UpdateTimer(Globals.gameTime);
            if (spawnTimer.Test())
            {
                Spawner();
                // The next delay is random between 420 and 580, scaled by goal over current draw
                // FPS; at half the goal frame rate the range doubles to 840–1160.
                spawnTimer = new McTimer(Globals.rand.Next((int)(420 * (Globals.goalDrawFPS / Globals.currentDrawFPS)), (int)(580 * (Globals.goalDrawFPS / Globals.currentDrawFPS))));
            }
        }

        public virtual void Spawner()
        {
            // X and Y drift is from -49/4000 to 49/4000, and upward Z speed is 0.1 ± 0.004.
            ReturnEffect(new Smoke(new Vector3(pos.X, pos.Y, pos.Z), new Vector3((Globals.rand.Next(1, 100) - 50) / 4000f, (Globals.rand.Next(1, 100) - 50) / 4000f, (Globals.rand.Next(1, 10) - 5) / 1000f + .1f)));
        }
        public override void Draw()
        {
            // Draws the particles from the last one to the first.
            for (int i = particles.Count; i > 0; i--)
            {
                particles[i - 1].Draw();
            }
        }
    }
}
