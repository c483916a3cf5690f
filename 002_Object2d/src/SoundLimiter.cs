/*
 * Limits sound playback through bookkeeping only; nothing here plays audio. Each accepted request
 * adds a SoundControl that stays listed until its length has elapsed. AddSound and
 * AddSoundIfNoOther test a request against a total cap, a per-name cap and a gap since the last
 * entry with that name, and return whether the caller may play it. Update must run each frame so
 * finished entries drop out and free their slots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Object2d
{
    public class SoundLimiter
    {
        protected int maxSounds;
        protected int maxSingleSound;
        protected int minTimeBetweenSameSound;
        protected List<SoundControl> sounds = new List<SoundControl>();
        protected List<Thread> soundThreads = new List<Thread>();


        public SoundLimiter(int MAXSOUNDS, int MAXSINGLESOUND, int MINTIMEBETWEENSAMESOUND)
        {
            maxSounds = MAXSOUNDS;
            maxSingleSound = MAXSINGLESOUND;
            minTimeBetweenSameSound = MINTIMEBETWEENSAMESOUND;
        }

        public int MaxSounds
        {
            get
            {
                return maxSounds;
            }
        }

        public int TotalSounds
        {
            get
            {
                return sounds.Count;
            }
        }

        public void Update()
        {

            for (int c = 0; c < sounds.Count; c++)
            {
                sounds[c].Update();

                if (!sounds[c].Active)
                {
                    // Stepping c back after RemoveAt makes sure the entry that shifts into slot c
                    // is still checked.
                    sounds.RemoveAt(c);
                    c--;
                }
            }
        }

        public bool AddSound(String SOUND, int NewSound)
        {
            int soundCount = 0;
            // If no live entry has this name, lastSoundTimer stays 10000. The gap test then passes
            // whenever minTimeBetweenSameSound is below 10000.
            int lastSoundTimer = 10000;


            for (int c = 0; c < sounds.Count; c++)
            {
                if (sounds[c].name == SOUND)
                {
                    soundCount++;
                    // The loop keeps the Timer of the last matching entry in list order. Because
                    // entries are appended, that is the newest one.
                    lastSoundTimer = sounds[c].timer.Timer;
                }
            }

            // Example with caps 8 and 2 and a gap of 100: a third live copy of a name is refused.
            // A second copy is refused until the newest copy's Timer exceeds 100.
            if (sounds.Count < maxSounds && soundCount < maxSingleSound && lastSoundTimer > minTimeBetweenSameSound)
            {
                sounds.Add(new SoundControl(SOUND, NewSound));

                return true;
            }


            return false;
        }


        public bool AddSoundIfNoOther(String SOUND, int NewSound)
        {
            int soundCount = 0;
            int lastSoundTimer = 10000;


            for (int c = 0; c < sounds.Count; c++)
            {
                if (sounds[c].name == SOUND)
                {
                    soundCount++;
                    lastSoundTimer = sounds[c].timer.Timer;
                }
            }

            // Any live entry with this name refuses the request. The gap test therefore only runs
            // with soundCount zero, where lastSoundTimer is always 10000.
            if (sounds.Count < maxSounds && soundCount < 1 && lastSoundTimer > minTimeBetweenSameSound)
            {
                sounds.Add(new SoundControl(SOUND, NewSound));

                return true;
            }


            return false;
        }


        public bool AllowSound()
        {
            // Only the total cap is checked, and no slot is reserved.
            if(sounds.Count < maxSounds)
            {
                return true;
            }

            return false;
        }
    }
}
