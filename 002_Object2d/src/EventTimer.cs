/*
 * Runs a callback once a McTimer of the given time elapses. Each Update advances the timer from
 * Globals.gameTime, and finished is raised after the callback fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class EventTimer
    {
        public bool finished;
        public McTimer timer;
        public ButtonClick launchEvent;

        public EventTimer(int TIME, ButtonClick LAUNCHEVENT)
        {
            finished = false;
            timer = new McTimer(TIME);
            launchEvent = LAUNCHEVENT;
        }

        public void Update()
        {
            timer.UpdateTimer(Globals.gameTime);
            // Update never checks finished itself, so callers decide when to stop calling it.
            if (timer.Test())
            {
                launchEvent();
                finished = true;
            }
        }
    }
}
