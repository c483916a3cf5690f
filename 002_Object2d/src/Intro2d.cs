/*
 * Shows a timed intro screen: a background plus a list of Animated2d objects that subclasses can
 * fill. Update advances an McTimer and updates the objects until the time runs out. TimerFire then
 * marks the intro finished, and subclasses can override either hook.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class Intro2d
    {
        protected bool finished;

        protected Animated2d bkg;

        protected List<Animated2d> objList = new List<Animated2d>();

        protected McTimer aniTimer;

        public Intro2d(Animated2d Bkg, int time)
        {
            bkg = Bkg;
            finished = false;
            aniTimer = new McTimer(time);
        }

        public bool Finished { get { return finished; } set { finished = value; } }

        public virtual void Update()
        {
            aniTimer.UpdateTimer(Globals.gameTime);

            // Reset zeroes the timer after it fires, so if Update keeps being called, TimerFire
            // runs again every time milliseconds.
            if (!aniTimer.Test()) { TimerInProgress(); }
            else { TimerFire(); aniTimer.Reset(); }
        }

        public virtual void TimerFire()
        {
            finished = true;
        }

        public virtual void TimerInProgress()
        {
            foreach (Animated2d obj in objList) { obj.Update(Vector2.Zero); }
        }

        public virtual void Draw()
        {
            // The background is drawn first so that the objects appear over it.
            bkg.Draw();

            foreach (Animated2d obj in objList) { obj.Draw(); }
        }
    }
}
