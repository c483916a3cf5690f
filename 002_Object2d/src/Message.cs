using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Object2d
{
    public class Message
    {
        protected string message;
        protected Vector2 pos;
        protected McTimer timer = new McTimer(3500);
        protected bool done = false;
        protected bool fading;
        protected bool lockScreen;
        protected SpriteFont font;
        protected Color color;

        /// <summary>
        /// The three constructors set the same defaults of blue text, centered on the screen, not
        /// fading and not locking the screen. This one loads the font from the given content
        /// manager rather than from Globals.content.
        /// </summary>
        public Message(ContentManager content, string msg)
        {
            color = Color.Blue;
            message = msg;
            font = (SpriteFont)content.Load<SpriteFont>("Fonts\\Arial16");
            pos = new Vector2((float)(Globals.screenWidth / 2), (float)(Globals.screenHeight / 2));
            fading = false;
            lockScreen = false;
        }

        public Message(string msg)
        {
            color = Color.Blue;
            message = msg;
            font = (SpriteFont)Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            pos = new Vector2((float)(Globals.screenWidth / 2), (float)(Globals.screenHeight / 2));
            fading = false;
            lockScreen = false;
        }

        /// <summary>
        /// This is the only constructor that takes a caller's color instead of blue.
        /// </summary>
        public Message(string msg, Color COLOR)
        {
            color = COLOR;
            message = msg;
            font = (SpriteFont)Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            pos = new Vector2((float)(Globals.screenWidth / 2), (float)(Globals.screenHeight / 2));
            fading = false;
            lockScreen = false;
        }

        public bool Done
        {
            get
            {
                return done;
            }
        }

        public bool LockScreen
        {
            get
            {
                return lockScreen;
            }
        }

        public bool Fading
        {
            get
            {
                return fading;
            }
            set
            {
                fading = value;
            }
        }

        public SpriteFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            // Move message up the screen
            pos.Y -= 1;
            // The message rises one unit per call, not scaled by elapsed time, so its speed
            // follows the update rate. The timer is advanced with gameTime before it is tested.
            timer.UpdateTimer(gameTime);

            if (timer.Test())
            {
                // Once set, done stays true, since nothing here clears it, and callers see it
                // through Done.
                done = true; // kill it
            }
        }

        public virtual void Draw()
        {
            // MeasureString returns the text's width and height. Subtracting half of each from pos
            // centers the string on pos, so a 100 by 20 string at (400, 300) is drawn from (350,
            // 290).
            Vector2 origin = font.MeasureString(message);
            if (!fading) // full brightness draw
            {
                Globals.spriteBatch.DrawString(font, message, new Vector2(pos.X - origin.X / 2, pos.Y - origin.Y / 2), color, 0, new Vector2(0, 0), 1f, SpriteEffects.None , 0f);
            }
            else
            {
                // The color is scaled by 0.9 times (MSec minus Timer) over MSec. With MSec 3500
                // and Timer 1750 that gives 0.45, so the text dims as Timer nears MSec.
                Globals.spriteBatch.DrawString(font, message, new Vector2(pos.X - origin.X / 2, pos.Y - origin.Y / 2), color * (float)(.9f * ((float)(timer.MSec - timer.Timer)) / timer.MSec), 0, new Vector2(0, 0), 1f, SpriteEffects.None, 0f);
            }
            
        }
    }
}
