/*
 * Counts up game time in milliseconds. UpdateTimer adds each frame's elapsed time, and Test
 * reports true once the total reaches mSec or the preloaded flag is set. Both Reset overloads
 * clear the total and the flag.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class McTimer
    {
        protected bool goodToGo;

        protected int mSec;
        protected TimeSpan timer = new TimeSpan();

        public McTimer(int m)
        {
            goodToGo = false;
            mSec = m;
        }

        public McTimer(int m, bool STARTLOADED)
        {
            // With STARTLOADED true, Test returns true at once until the first Reset.
            goodToGo = STARTLOADED;
            mSec = m;
        }

        public int MSec { get { return mSec; } set { mSec = value; } }

        /// <summary>
        /// Truncates the elapsed time to whole milliseconds.
        /// </summary>
        public int Timer { get { return (int)timer.TotalMilliseconds; } }

        public void UpdateTimer(GameTime gameTime)
        {
            timer += Globals.gameTime.ElapsedGameTime;
        }

        public bool Test()
        {
            // An mSec of zero or less makes Test true immediately.
            if (timer.TotalMilliseconds >= mSec || goodToGo) { return true; }
            else { return false; }
        }

        public void Reset()
        {
            timer = TimeSpan.Zero;
            goodToGo = false;
        }

        /// <summary>
        /// Restarts the count and changes the duration too.
        /// </summary>
        public void Reset(int NEWTIMER)
        {
            timer = TimeSpan.Zero;
            MSec = NEWTIMER;
            goodToGo = false;
        }

        /// <summary>
        /// Sets the elapsed time, not the duration.
        /// </summary>
        public void SetTimer(TimeSpan TIME)
        {
            timer = TIME;
        }
    }
}
