/*
 * A slide built from an Animated2d background, a block of wrapped text and a continue button whose
 * click goes to the RETURNDONE callback. The font and button texture are loaded through the shared
 * content manager whenever a slide is constructed. Update drives the button before the base
 * update. Draw layers the background, then the text, then the button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Object2d
{
    public class Slide2d : Animated2d
    {
        public ObjectTextButton continueButton;

        private SpriteFont slideFont;
        private TutorialBit slideTextBit;
        private String slideText;

        private Animated2d frame;


        public Slide2d(Texture2D MODEL, Vector2 POS, Vector2 DIMS, Vector2 FRAME, PassObject RETURNDONE, float SCALEX, float SCALEY, float SCALE, String TEXT) :
            base(MODEL, POS, DIMS, FRAME, Color.White)
        {
            slideFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");

            // The button's position is taken from the screen's width and height minus its own 150
            // by 60 size.
            continueButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(Globals.screenWidth - 150, Globals.screenHeight - 60), new Vector2(150, 60), new Vector2(2, 2), RETURNDONE, null, "",
                Color.White, null);

            slideText = TEXT;
            // The text box comes from a reference layout scaled per axis: x 35, y 240, width 530
            // and height 1400, times SCALEX or SCALEY. The font is scaled to three quarters of
            // SCALE.
            slideTextBit = new TutorialBit(slideFont, slideText, new Rectangle((int)(35 * SCALEX), (int)(240 * SCALEY), (int)(530 * SCALEX), (int)(1400 * SCALEY)), false,
                SCALE * .75f);

            slideTextBit.vertCentered = false;
        }


        public override void Update(Vector2 OFFSET)
        {
            if (continueButton != null)
            {
                continueButton.Update(OFFSET);
            }

            base.Update(OFFSET);
        }


        public override void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);

            // The text is drawn at its fixed rectangle and ignores screenShift. The background and
            // button move with the shift.
            slideTextBit.Draw(Vector2.Zero);

            continueButton.Draw(screenShift);
        }
    }
}
