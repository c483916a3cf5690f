/*
 * Tracks one sound by name for SoundLimiter. The timer is set to the sound's length. Each Update
 * advances it with the global game time and clears Active once the timer test passes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Object2d
{
    public class SoundControl
    {
        public string name;
        public McTimer timer;
        protected bool active;

        public SoundControl(string SOUND, int SOUNDLEN)
        {
            active = true;
            timer = new McTimer(SOUNDLEN);
            name = SOUND;
        }

        public bool Active
        {
            get { return active; }
        }

        public void Update()
        {
            timer.UpdateTimer(Globals.gameTime);

            if (timer.Test())
            {
                active = false;
            }
        }
    }
}
