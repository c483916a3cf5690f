using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Threading;	
using System.IO;

namespace Object2d
{
    /// <summary>
    /// Allows the user to play a collection of sounds determining if it is looping or not. Plays them by a PUBLIC INSTANCE number at random or sequentially.
    /// </summary>
    public class BackgroundSoundControl
    {
        // Members ---------------------------
        public bool loop; // Will this song continuously loop
        public bool volumeAdjusted; // Used to determine if the volume has changed from 1-2
        public bool fadeOut; // Used to determine if the sound should be fading out or just fading in
        public bool restart; // Starts a sound over (usually you set the instance which can be > currentSound, which will cause a crash)
        public int currentSound;
        public int nextSound;
        public int fadeTime; //Adjusts how fast the songs fade out/in
        public float volume;
        public float volumeMax;
        public McTimer timer = new McTimer(0);
        public List<SoundPackage> sounds = new List<SoundPackage>();
        // Members ---------------------------

        /// <summary>
        /// Default constructor, leaves the sounds list empty and expects sounds to be added later
        /// </summary>
        /// <param name="VOLUME"> Sets the volume for this songList</param>
        /// <param name="LOOP">Should this songList iterate continually when its last song is finished</param>
        public BackgroundSoundControl(float VOLUME, bool LOOP)
        {
            this.loop = LOOP;
            this.currentSound = 0;
            this.nextSound = 0;
            this.volume = VOLUME;
            this.volumeMax = volume;
            restart = false;
            fadeTime = 4000;
        }

        /// <summary>
        /// Updates all of the sounds in sounds if they are being played
        /// </summary>
        /// <param name="GLOBALVOLUME">The global volume the sounds are played at</param>
        public virtual void Update(float GLOBALVOLUME)
        {
            this.volumeAdjusted = false;
            if (sounds.Count > currentSound && sounds[currentSound].soundInstance.State == SoundState.Playing)
            {
                timer.UpdateTimer(Globals.gameTime);

                // If the song isn't looping and the timer is finished, Do a fade in on the next sound
                if (!loop && timer.Test()) 
                { 
                    if (nextSound != -1)
                    {
                        SwitchSongNow(nextSound);
                    }
                    else
                    {
                        ChooseNextSong();
                        SwitchSongNow(nextSound);
                    }
                    fadeOut = false;
                }
                // If it is close to finishing (Determined by Fadetime) or fading out
                else if ((!loop && timer.Timer + fadeTime > timer.MSec) || fadeOut)
                {
                    volume -= .005f * Globals.currentFPS / Globals.goalFPS * volumeMax;
                    volumeAdjusted = true;
                    if (volume <= 0)
                    {
                        fadeOut = false;
                        if (sounds.Count > currentSound)
                        {
                            this.Stop();
                        }
                    }
                }
                else if (!loop && volume != volumeMax)
                {
                    volume += .005f * Globals.currentFPS / Globals.goalFPS * volumeMax;
                    if (volume > volumeMax)
                    {
                        volume = volumeMax;
                    }
                    volumeAdjusted = true;
                    fadeOut = false;
                }

                // Correct bounds for all sounds
                if (volume < 0)
                {
                    volume = 0;
                }
                else if (volume > 1f)
                {
                    volume = 1;
                }
                if (sounds.Count > currentSound)
                {
                    sounds[currentSound].Update(volume / volumeMax, GLOBALVOLUME);
                }
            }
            else if (restart == true)
            {
                this.Play();
                restart = false;
            }

        }

        /// <summary>
        /// Adds the specified song to songList
        /// </summary>
        /// <param name="SOUND">File name of the sound</param>
        /// <param name="VOLUME">Volume of the sound</param>
        public virtual void AddSong(string SOUND, float VOLUME)
        {
            sounds.Add(new SoundPackage(SOUND, VOLUME, false));
        }

        /// <summary>
        /// Starts playing the current song
        /// </summary>
        public virtual void Play()
        {
            sounds[currentSound].Play();
            timer = new McTimer(sounds[currentSound].timer.MSec);
            restart = true;
        }

        public virtual void Stop()
        {
            sounds[currentSound].Stop();
            restart = false;
        }

        /// <summary>
        /// Fades towards the specified song
        /// </summary>
        /// <param name="INSTANCE">Song to fade towards</param>
        public virtual void SwitchSongFade(int INSTANCE)
        {
            timer = new McTimer(fadeTime);
            nextSound = INSTANCE;
        }

        /// <summary>
        /// Stops playing the current song and switches it to the specifed instance of the loaded sounds
        /// </summary>
        /// <param name="INSTANCE">The song you ant to play</param>
        public virtual void SwitchSongNow(int INSTANCE)
        {
            if (currentSound >= 0 && currentSound < sounds.Count)
            {
                if (INSTANCE >= 0 && INSTANCE < sounds.Count)
                {
                    currentSound = INSTANCE;
                }
                this.Play();
            }

        }

        /// <summary>
        /// Chooses a random sound to play next
        /// </summary>
        public virtual void ChooseNextSong()
        {
            nextSound = Globals.rand.Next(0, sounds.Count);
        }

    }

}
