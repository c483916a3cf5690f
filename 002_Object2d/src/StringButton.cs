/*
 * A button whose click passes its current Text to a PassString callback instead of a plain
 * delegate. The constructor sets up two frame animations on a one-column, two-row sheet, one for
 * row 0 and one for row 1, so the button has two images to switch between. Text can be changed at
 * any time, and the callback receives whatever it holds when clicked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Object2d
{
    public class StringButton : Button2d
    {
        private String text;

        private PassString buttonClick;



        public StringButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, PassString action, String TEXT)
            :
            base(model, p, d)
        {

            active = true;
            delSet = true;
            buttonClick = action;
            isPressed = false;
            color = new Color(255, 255, 255);
            singleImage = false;
            frameSize = new Vector2(f.X, f.Y);
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;
            text = TEXT;
        }

        public String Text
        {
            get { return text; }
            set { text = value; }
        }

        public override void CallDelegate()
        {
            buttonClick(text);
        }
    }
}
