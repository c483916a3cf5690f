/*
 * Wraps one loaded sound effect with a volume ceiling and a timer that lasts the sound's duration.
 * Looping is done by replaying the sound whenever that timer runs out. Update sets the playing
 * volume and restarts a looping sound, and Play replaces the instance each time. Globals.content
 * must be set before construction and Globals.gameTime before Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Object2d
{
    public class SoundPackage
    {
        public bool loop;
        /// <summary>
        /// volumeMax keeps the volume given at construction and caps the scaled volume.
        /// </summary>
        public float volume, volumeMax;
        public SoundEffect sound;
        public SoundEffectInstance soundInstance;
        public McTimer timer;

        public SoundPackage(string SOUND, float VOLUME, bool LOOP)
        {
            sound = Globals.content.Load<SoundEffect>(SOUND);
            soundInstance = sound.CreateInstance();
            timer = new McTimer((int)sound.Duration.TotalMilliseconds);

            loop = LOOP;
            volume = VOLUME;

            volumeMax = volume;
        }

        public virtual void Update(float VOLUME, float GLOBALVOLUME)
        {
            // VOLUME is a factor on the maximum. With volumeMax 0.8, a factor of 0.5 gives 0.4,
            // and a factor of 2 gives 1.6, which is clamped to 0.8.
            volume = volumeMax * VOLUME;

            if (volume > volumeMax)
                volume = volumeMax;

            soundInstance.Volume = GLOBALVOLUME * volume;

            if (soundInstance != null)
            {
                if (soundInstance.State == SoundState.Playing)
                {
                    timer.UpdateTimer(Globals.gameTime);

                    // Looping relies on the timer, not the sound's own loop setting. When the
                    // duration passes, the timer is reset and Play starts a fresh instance.
                    if (loop && timer.Test())
                    {
                        timer.Reset();
                        Play();
                    }
                }
            }
        }

        public virtual void Play()
        {
            // Disposing the old instance before creating a new one keeps one instance per package.
            // Play takes its volume from Globals.volumeSound, not the global volume passed to
            // Update.
            if (soundInstance != null)
                soundInstance.Dispose();
            soundInstance = sound.CreateInstance();

            soundInstance.Volume = Globals.volumeSound * volume;
            soundInstance.Play();
            soundInstance.Resume();

            // A new timer restarts the duration count for this playback.
            timer = new McTimer((int)sound.Duration.TotalMilliseconds);
        }

        public virtual void Stop()
        {
            soundInstance.Stop();
        }

        public virtual void Resume()
        {
            soundInstance.Resume();
        }
    }
}
