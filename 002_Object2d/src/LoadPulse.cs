/*
 * Shows a loading screen: an optional full-screen background with a pulsing "Loading"
 * FloatingMessage. Each Update creates a message when none is present, updates live messages and
 * removes finished ones. A removed message is replaced on the next Update, which keeps the text
 * repeating.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class LoadPulse : LoadScreen
    {
        private Color textColor;

        private SpriteFont font;

        private List<Message> loadMessage = new List<Message>();
        
        public LoadPulse(Texture2D BKG, SpriteFont FONT, Color TEXTCOLOR)
        {
            loading = false;

            textColor = TEXTCOLOR;

            font = FONT;

            // A non-null background is centred and stretched to the screen size; a null one leaves
            // bkg null, and Draw then skips it.
            if (BKG != null) 
            { 
                bkg = new Animated2d(
                    BKG, new  Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2),
                    new Vector2(Globals.screenWidth, Globals.screenHeight), Color.White); 
            }
            else { bkg = null; }
        }

        public override void Update()
        {
            // A message is created only when the list is empty, so at most one exists at a time.
            if (loadMessage.Count == 0)
            {
                loadMessage.Add(new FloatingMessage("Loading", 
                    new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2),
                    500, true, textColor));

                if (font != null)
                {
                    // The FloatingMessage keeps whatever font it gets by default unless a font was
                    // passed in.
                    loadMessage[loadMessage.Count - 1].Font = font;
                }
            }

            for (int i = 0; i < loadMessage.Count; i++)
            {
                if (!loadMessage[i].Done)
                {
                    loadMessage[i].Update(Globals.gameTime);
                }
                else
                {
                    // Stepping i back keeps the element that shifts into slot i from being
                    // skipped.
                    loadMessage.RemoveAt(i);
                    i--;
                }
            }
        }

        public override void Draw()
        {
            if (bkg != null) { bkg.Draw(); }

            for (int i = 0; i < loadMessage.Count; i++)
            {
                loadMessage[i].Draw();
            }
        }
    }
}
