/*
 * Provides a TextButton whose click passes the button's current text to a PassString callback. The
 * second constructor forwards an extra null argument and FONTSCALE to a different base
 * constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class StringTextButton : TextButton
    {
        private PassString buttonClick;

        public StringTextButton(Texture2D model, Vector2 p, Vector2 d, 
            Vector2 f, PassString action, SpriteFont FONT,
            string TEXT, Color TEXTCOLOR)
            : base(model, p, d, f, FONT, TEXT, TEXTCOLOR)
        {
            buttonClick = action;
        }

        public StringTextButton(Texture2D model, Vector2 p,
            Vector2 d, Vector2 f, PassString action, SpriteFont FONT,
            string TEXT, Color TEXTCOLOR, float FONTSCALE)
            : base(model, p, d, f, null,
                FONT, TEXT, TEXTCOLOR, FONTSCALE)
        {
            buttonClick = action;
        }

        public override void CallDelegate()
        {
            // Passes the inherited text field as it stands at the moment of the click.
            buttonClick(text);
        }
    }
}
