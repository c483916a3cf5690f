/*
 * A Message that lives for a fixed time. Each constructor sets a McTimer of the given length, the
 * position and the fading flag, and the last one also replaces the font. Update advances the timer
 * with the frame's GameTime and marks the message done once the timer test passes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Object2d
{
    public class FloatingMessage : Message
    {
        public FloatingMessage(String msg, Vector2 POS, int TIME, bool FADEING)
            : base(msg)
        {
            timer = new McTimer(TIME);
            pos = POS;
            fading = FADEING;
        }

        public FloatingMessage(String msg, Vector2 POS, int TIME, bool FADEING, Color COLOR)
            : base(msg, COLOR)
        {
            timer = new McTimer(TIME);
            pos = POS;
            fading = FADEING;
        }

        public FloatingMessage(String msg, Vector2 POS, int TIME, bool FADEING, Color COLOR, SpriteFont FONT)
            : base(msg, COLOR)
        {
            timer = new McTimer(TIME);
            pos = POS;
            fading = FADEING;
            font = FONT;
        }

        public override void Update(GameTime gameTime)
        {
            timer.UpdateTimer(gameTime);

            if (timer.Test())
            {
                done = true;
            }
        }
    }
}
