/*
 * Makes a 3D model act as a clickable button. Each Update casts a ray from the mouse and swaps to
 * the "HighLight" texture while the ray hits the bounding box. A left-button release over the
 * button calls the PassObject callback with returnObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Button3d : Doodad
    {
        protected Texture2D pressed;
        protected bool isPressed;
        protected bool delSet;
        protected bool isHovering;
        public bool uiTouched;

        protected PassObject ButtonClick;

        protected Color hoverColor;

        public object returnObject;


        public Button3d(Model MYMODEL,
            Vector3 POS,
            Vector3 DIMS,
            Vector3 ROT,
            Vector3 SCALE,
            PassObject BUTTONCLICK,
            object OBJECT)
            : base(MYMODEL,
            POS,
            DIMS,
            ROT,
            SCALE)
        {
            ButtonClick = BUTTONCLICK;
            returnObject = OBJECT;
        }

        public override void Update()
        {
            // Subclasses must register a "HighLight" addon texture, as LevelNode does.
            if (Globals3d.MousePicking(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y)).Intersects(bb).HasValue)
            {
                isHovering = true;
                this.SetTex("HighLight");
            }
            else
            {
                isHovering = false;
                this.SetTex("base");
            }

            // Fires on the release edge (new state Released, old state Pressed), so a held button
            // triggers only once, and only while Globals.uiTouched shows that no other UI has
            // claimed the click.
            if (isHovering &&
                    Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed
                    && !Globals.uiTouched)
                {
                    ButtonClick(returnObject);
                    uiTouched = true;
                }           
            

            base.Update();
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            base.Draw(SHADOWMAP);
        }
    }
}
