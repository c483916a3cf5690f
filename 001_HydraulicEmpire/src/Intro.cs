/*
 * Plays the intro background through three timer rounds: brightening from black, holding at full
 * brightness, then darkening back. TimerInProgress sets the tint for the current round from the
 * timer's progress, and TimerFire moves to the next round and marks the intro finished after the
 * third.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Intro : Intro2d
    {
        int rotations;
        public Intro(Animated2d Bkg, int time) : base(Bkg, time)
        {
            rotations = 0;
        }

        public override void TimerInProgress()
        {
            int alpha = 1;
            if (aniTimer.Timer != 0)
            {
                // Integer progress scaled to 0–255: 500 of 1000 gives 127.
                alpha = aniTimer.Timer * 255 / aniTimer.MSec;
            }
            if (rotations == 1)
            {
                alpha = 255;
            }
            else if (rotations == 2)
            {
                // Reversed in the last round, so 127 becomes 128.
                alpha = 255 - alpha;
            }
            // Equal RGB values tint the image grey while its alpha stays at 255.
            bkg.color = new Color(alpha, alpha, alpha);
        }

        public override void TimerFire()
        {
            rotations++;
            if (rotations == 3)
            {
                // Set only on the third firing.
                finished = true;
            }
        }

        public override void Draw()
        {
            bkg.Draw();
        }
    }
}
