/*
 * Lays out a tutorial text block inside a rectangle, optionally with an image on its left, and
 * wraps the text to the width left over. Setting Text measures it with the current font and
 * fontScale and inserts line breaks through Wrap when it is too wide. font and fontScale must
 * therefore be set before Text, as each constructor does. The two Draw overloads place text
 * differently: one centers it beside the image at a fixed scale, the other follows a screen shift.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace Object2d
{
    public class TutorialBit
    {
        /// <summary>
        /// Width reserved beside the text: 10 in the text-only constructors, and the image width
        /// plus 20 when there is an image.
        /// </summary>
        protected int usedWidth = 0;
        protected string text;
        protected Animated2d image;
        public bool textCentered, vertCentered;
        public Rectangle pos;
        protected SpriteFont font;
        protected Color fontColor;
        public float fontScale;

        public TutorialBit(SpriteFont f, string s, Rectangle p, bool center, float scale)
        {
            pos = p;
            usedWidth = 10;
            font = f;
            fontScale = scale;
            Text = s;
            fontColor = Color.White;
            textCentered = center;
            vertCentered = true;
        }

        public TutorialBit(SpriteFont f, string s, Rectangle p, bool center, Color COLOR)
        {
            pos = p;
            usedWidth = 10;
            font = f;
            fontScale = 1;
            Text = s;
            fontColor = COLOR;
            textCentered = center;
            vertCentered = true;
        }

        public TutorialBit(Texture2D model, SpriteFont f, string s, Rectangle p, Rectangle imageP, bool center)
        {
            pos = p;
            fontScale = 1;

            usedWidth = 0;

            // A null model leaves no image and reserves no extra width.
            if (model != null)
            {
                image = new Animated2d(model, new Vector2(imageP.X + 10, imageP.Y + 10), new Vector2(imageP.Width, imageP.Height));
                usedWidth = imageP.Width + 20;
            }
            else image = null;

            font = f;
            Text = s;
            fontColor = Color.White;
            textCentered = center;

            vertCentered = true;
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                // Wraps only when the scaled width exceeds pos.Width minus 10 minus usedWidth; for
                // example, a 300-wide rectangle with no image allows 280.
                if (font.MeasureString(text).X * fontScale > pos.Width - 10 - usedWidth)
                    Wrap(pos.Width - 10 - usedWidth);
            }
        }

        public Vector2 GetDims()
        {
            return font.MeasureString(text) * fontScale;
        }

        /// <summary>
        /// Greedy word wrap. Words split on single spaces are appended while the scaled line stays
        /// below limit; otherwise the line is closed with a newline and the word starts the next
        /// line. A word wider than limit still gets a line of its own and is not broken.
        /// </summary>
        public void Wrap(int limit)
        {
            List<string> words = new List<string>();
            string line = "";

            words = text.Split(' ').ToList<string>();
            text = "";

            for (int c = 0; c < words.Count; c++)
            {
                // The space is added before the fit test, so it counts toward the width.
                if (line != "")
                    line += " ";

                if ((font.MeasureString(line + words[c]).X) * fontScale < limit)
                    line += words[c];
                else
                {
                    text = text + line + "\n";
                    line = words[c];
                }
            }

            text += line;
        }

        public virtual void Draw()
        {
            int offset = 0;

            if (image != null)
            {
                image.Draw(new Vector2(pos.X, pos.Y));
                offset = (int)image.Dims.X + 10;
            }

            if (text != "")
            {
                int xOffset = pos.X + 10 + offset;
                // Centers the text within the area right of the image. For pos.X 0, width 400, no
                // image and text 100 wide, xOffset is 10 + 195 - 50 = 155.
                if (textCentered)
                    xOffset = (pos.X + 10 + offset) + ((pos.X + pos.Width - (pos.X + 10 + offset)) / 2) - (int)font.MeasureString(text).X / 2;

                // Vertical centering uses the unscaled text height, while the text is drawn at a
                // fixed 0.55 scale regardless of fontScale.
                Globals.spriteBatch.DrawString(font, text, new Vector2(xOffset, pos.Y + 10 + ((pos.Height / 2) - (font.MeasureString(text).Y / 2))), fontColor, 0, Vector2.Zero, 0.55f, SpriteEffects.None, 0);
            }
        }

        public virtual void Draw(Vector2 screenShift)
        {
            int offset = 0;

            if (image != null)
            {
                image.Draw(new Vector2(pos.X + screenShift.X, pos.Y + screenShift.Y));
                offset = (int)image.Dims.X + 10;
            }

            if (text != "")
            {
                int xOffset = pos.X + 10 + offset;
                // This overload centers across the whole rectangle and ignores any image offset.
                if (textCentered)
                    xOffset = pos.X + pos.Width / 2 - (int)font.MeasureString(text).X / 2;

                // When vertCentered is true the text is drawn unscaled, 10 pixels below the top;
                // otherwise it is scaled by 0.85 * fontScale.
                if (vertCentered)
                    Globals.spriteBatch.DrawString(font, text, new Vector2(xOffset + screenShift.X, pos.Y + (int)screenShift.Y + 10), fontColor);
                else
                    Globals.spriteBatch.DrawString(font, text, new Vector2(xOffset + screenShift.X, pos.Y + (int)screenShift.Y + 10), fontColor, 0, Vector2.Zero, 0.85f * fontScale, SpriteEffects.None, 0);
            }
        }
    }
}
