/*
 * Draws a horizontal timeline of upcoming mobs that scrolls left as wave time passes. ProcessWave
 * adds one icon per spawn entry at an x offset proportional to its spawn time, placing each wave
 * after the summed time of earlier waves. Update moves a shared offset, currentX, from the timer
 * and drops icons that have scrolled past. Draw paints the background, then the visible icons,
 * then the end-cap overlay on top.
 */
using System.Collections.Generic;

using Object3d;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Hydraulic_Empire
{
    class IncomingMobBar
    {
        /// <summary>
        /// Summed waveTimer length in ms of the waves already processed; the starting offset for
        /// the next wave's icons.
        /// </summary>
        int totalWaveTime;

        /// <summary>
        /// Scroll offset in pixels, zero or negative, added to every icon's x when updating and
        /// drawing.
        /// </summary>
        int currentX;
        int width;
        /// <summary>
        /// Milliseconds shown by the full bar width: 30000 ms spans width pixels.
        /// </summary>
        float timePerBar;

        Vector2 barLocation;

        List<Animated2d> mobList = new List<Animated2d>();
        
        Animated2d bkg;
        Animated2d barOverlay;

        /// <summary>
        /// Long-running timer whose elapsed value drives the scroll; its limit is never tested
        /// here.
        /// </summary>
        McTimer timer = new McTimer(10000000);
        
        public IncomingMobBar()
        {
            currentX = 0;
            totalWaveTime = 0;
            barLocation = new Vector2(515 * GameGlobals.scaleX, 5 * GameGlobals.scaleY);
            width = (int)(900 * GameGlobals.scaleX);
            timePerBar = 30000;

            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\LevelMain\\MobTimeline"), 
                new Vector2(barLocation.X - 5 + width/2, barLocation.Y - 5 + 42 * GameGlobals.scaleY), 
                new Vector2(width + 64 * GameGlobals.scaleX, 82 * GameGlobals.scaleY),
                new Vector2(964, 84),
                Color.White);

            barOverlay = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\LevelMain\\MobTimelineEnds"),
                new Vector2(barLocation.X - 5+width / 2, barLocation.Y - 5 + 42 * GameGlobals.scaleY),
                new Vector2(width + 64 * GameGlobals.scaleX, 82 * GameGlobals.scaleY),
                new Vector2(964, 83),
                Color.White);
        }
        
        public void Update(bool paused)
        {
            if (!paused)    //move it
            {
                timer.UpdateTimer(Globals.gameTime);
                // Example: with width 900, after 15000 ms currentX = -(15000 / 30000 * 900) =
                // -450, so icons 450 px along the bar have reached the left edge.
                currentX = -(int)((float)timer.Timer / timePerBar * width);
                for (int i = 0; i < mobList.Count; i++)
                {
                    // Icons that have scrolled past the left edge are removed; the i-- keeps the
                    // loop from skipping the element that shifts into slot i.
                    if (mobList[i].Pos.X < -currentX)
                    {
                        mobList.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Icons are repositioned even while paused so they stay attached to the bar.
            for (int i = 0; i < mobList.Count; i++)
            {
                mobList[i].Update(new Vector2(barLocation.X + currentX, barLocation.Y));
            }
        }

        public void ProcessWave(Wave WAVE)
        {
            int currentMSec = 0;
            for (int i = 0; i < WAVE.starts.Count; i++)
            {
                // Each start block restarts the clock at its own start time; item timers add up
                // within the block.
                currentMSec = WAVE.starts[i].startTimer.MSec;
                for (int j = 0; j < WAVE.starts[i].items.Count; j++)
                {
                    currentMSec += WAVE.starts[i].items[j].itemTimer.MSec;
                    // Entries with an empty className take up time but get no icon.
                    if (WAVE.starts[i].items[j].className != "")
                    {
                        Texture2D icon;

                        // If loading the mob's icon throws, a plain solid texture is used instead.
                        try
                        {
                            icon = Globals.content.Load<Texture2D>("2d\\MobIcons\\" + WAVE.starts[i].items[j].className + "Icon");
                        } 
                        catch
                        {
                            icon = Globals.content.Load<Texture2D>("2d\\Misc\\solid");
                        }

                        // x = (totalWaveTime + currentMSec) / timePerBar * width; e.g. earlier
                        // waves totalling 40000 ms and an item at 5000 ms give 45000 / 30000 * 900
                        // = 1350 px, beyond the visible 900 px until the bar scrolls.
                        mobList.Add(new Animated2d(icon,
                            new Vector2((totalWaveTime + currentMSec) / timePerBar * width, 30 * GameGlobals.scaleY), 
                            new Vector2(63 * GameGlobals.scaleX, 63 * GameGlobals.scaleY),
                            new Vector2(256, 256),
                            Color.White));

                        mobList[mobList.Count - 1].toolTip = new ToolTip(WAVE.starts[i].items[j].className);
                    }
                }
            } 
            
            totalWaveTime += WAVE.waveTimer.MSec;
        }
        
        public void Draw()
        {
            bkg.Draw(Vector2.Zero);

            for (int i = 0; i < mobList.Count; i++)
            {
                // Only icons within one bar width of the scroll position are drawn; those farther
                // right are kept for later frames.
                if (mobList[i].Pos.X < -currentX + width)
                {
                    mobList[i].Draw(new Vector2(barLocation.X + currentX, barLocation.Y));
                }
            }

            barOverlay.Draw(Vector2.Zero);
        }
    }
}
