/*
 * Implements a selectable option drawn from a two-cell image. Clicking the button passes it to the
 * RadioFocus callback, and selection is set from outside through Selected. Animation 1 shows while
 * the button is selected or highlighted, and animation 0 shows otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class RadioButton : Animated2d
    {
        public bool selected = false;
        public bool highLight = false;

        protected Color highlightColor;

        private RadioFocus focus;

        protected string value;

        public RadioButton(Texture2D model, Vector2 p,
            Vector2 d, Vector2 FRAME, Color c, Color HIGHLIGHT, 
            string v, RadioFocus f)
            : base(model, p, d, FRAME, c)
        {
            highlightColor = HIGHLIGHT;

            focus = f;

            value = v;

            // The two animations differ only in the cell argument, (0,0) versus (0,1): index 0 is
            // the plain look and index 1 the selected or highlighted look.
            frameAnimationList.Add(new FrameAnimation(
                new Vector2(d.X, d.Y), new Vector2(1, 2), 
                new Vector2(0, 0), 1, 33));

            frameAnimationList.Add(new FrameAnimation(
                new Vector2(d.X, d.Y), 
                new Vector2(1, 2), new Vector2(0, 1), 1, 33));

            frameAnimations = true;

            currentAnimation = 0;

            highLight = false;
        }

        /// <summary>
        /// This property is write-only; the public field selected can be read directly.
        /// </summary>
        public bool Selected
        {
            set { selected = value; }
        }

        public string Value
        {
            get { return value; }
        }

        public void Update(Vector2 offset)
        {
            // The hit test uses the current mouse position, with offset shifting the button's
            // area.
            if (Globals.LeftClick())
            {
                if (Picking2d(new Vector2(Globals.mouse.newMousePos.X,
                    Globals.mouse.newMousePos.Y), offset))
                {
                    // focus is called without a null check, so the constructor needs a non-null
                    // callback.
                    focus.Invoke(this);
                }
            }

            // The choice is remade every frame from the two flags before the base Update runs.
            if (selected || highLight)
            {
                currentAnimation = 1;
            }
            else
            {
                currentAnimation = 0;
            }

            base.Update(offset);
        }

        public override void Draw(Vector2 startPt)
        {
            // highlightColor applies only when the button is both highlighted and selected; every
            // other case tints it with the normal color.
            if (highLight)
            {
                if (selected)
                {
                    base.Draw(startPt, highlightColor);
                }
                else
                {
                    base.Draw(startPt, color);
                }
            }
            else
            {
                base.Draw(startPt, color);
            }
        }
    }
}
