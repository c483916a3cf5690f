/*
 * Calls a ButtonClick delegate from Update each time its McTimer, built from TIME and advanced by
 * game time, tests true. A null delegate is skipped. The timer is never reset here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class TimedEvent
    {
        McTimer mainTimer;
        ButtonClick FireEvent;

        public TimedEvent(int TIME, ButtonClick EVENT)
        {
            mainTimer = new McTimer(TIME);
            FireEvent = EVENT;
        }

        public void Update()
        {
            mainTimer.UpdateTimer(Globals.gameTime);

            if (mainTimer.Test())
            {
                if (FireEvent != null)
                {
                    FireEvent();
                }
            }
        }
    }
}
