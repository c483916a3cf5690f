/*
 * Drives the button's pressed and hover state, and its shown frame, from the left mouse button on
 * each update. The click delegate fires on the update where the left button goes from pressed to
 * released while the cursor is over the button. Four cases are tested in order: press over the
 * button, release over it, hover without pressing, and everything else. After the state is set,
 * the TextButton update runs with a zero shift.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace Object2d
{
    public class ControlButton : TextButton
    {
        protected int touchId;

        public ControlButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, ButtonClick action, SpriteFont FONT, String TEXT, Color TEXTCOLOR)
            :
            base(model, p, d, f, action, FONT, TEXT, TEXTCOLOR)
        {

        }


        public ControlButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, SpriteFont FONT, String TEXT, Color TEXTCOLOR)
            :
            base(model, p, d, f, FONT, TEXT, TEXTCOLOR)
        {

        }


        public override void Update(Vector2 screenShift)
        {
            if (Hover(screenShift) && Globals.mouse.New.LeftButton == ButtonState.Pressed)
            {
                isPressed = true;
                isHovering = false;
                // currentAnimation picks which frame animation draws. Only multi-image buttons
                // change it.
                if (!singleImage)
                {
                    currentAnimation = 1;
                }
            }
            else if (Globals.mouse.New.LeftButton == ButtonState.Released && (Globals.mouse.Old.LeftButton == ButtonState.Pressed && Hover(screenShift)) && Hover(screenShift))
            {
                isHovering = false;
                CallDelegate();
            }
            else if (Hover(screenShift) && Globals.mouse.New.LeftButton != ButtonState.Pressed)
            {
                isPressed = false;
                if (!singleImage)
                {
                    isHovering = true;
                }
            }
            else
            {
                isPressed = false;
                isHovering = false;
                if (!singleImage)
                {
                    currentAnimation = 0;
                }
            }
            base.Update(Vector2.Zero);
        }
    }
}
