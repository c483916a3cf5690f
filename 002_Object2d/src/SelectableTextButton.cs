/*
 * Provides a TextButton whose click passes the button itself to a PassObject callback, so one
 * handler can tell which button fired.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class SelectableTextButton : TextButton
    {
        private PassObject buttonClick;

        public SelectableTextButton(Texture2D model, Vector2 p, Vector2 d, 
            Vector2 f, PassObject action, SpriteFont FONT,
            string TEXT, Color TEXTCOLOR)
            : base(model, p, d, f, FONT, TEXT, TEXTCOLOR)
        {
            buttonClick = action;
        }

        public override void CallDelegate()
        {
            // The callback is called without a null check, so action must be non-null.
            buttonClick(this);
        }
    }
}
