/*
 * Builds an intro slide on top of Slide2d by adding a continue button and a portrait, then draws
 * the portrait after the base slide so it sits on top. The same RETURNDONE callback goes to both
 * the slide and the continue button.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    public class IntroSlide : Slide2d
    {
        // Additional objects for decorating the slide
        Animated2d keeperPortrait;

        /// <summary>
        /// The continue button is placed 150 px from the right edge and 60 px from the bottom in
        /// unscaled pixels, while its size follows the scale factors.
        /// </summary>
        public IntroSlide(Texture2D MODEL, Vector2 POS, Vector2 DIMS, Vector2 FRAME, PassObject RETURNDONE, String TEXT)
            : base(MODEL, POS, DIMS, FRAME, RETURNDONE, GameGlobals.scaleX, GameGlobals.scaleY, GameGlobals.scale, TEXT)
        {
            // Define additional objects
            continueButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ContinueButton"), new Vector2(Globals.screenWidth - (150), Globals.screenHeight - 60), 
                new Vector2(256 * GameGlobals.scaleX, 47 * GameGlobals.scaleY), new Vector2( 256, 47 ), RETURNDONE, null, "", Color.White, null);

            // The portrait is drawn at 175 by 175 scaled pixels, using a 512 by 128 frame size
            // passed to Animated2d.
            keeperPortrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\BuilderPortrait"), new Vector2(245 * GameGlobals.scaleX, 130 * GameGlobals.scaleY), new Vector2(175 * GameGlobals.scaleX, 175 * GameGlobals.scaleY), new Vector2(512, 128), Color.White);
        }

        /// <summary>
        /// screenShift is ignored, because both parts are always drawn at Vector2.Zero.
        /// </summary>
        public override void Draw(Vector2 screenShift)
        {
            // Draw base slide info
            base.Draw(Vector2.Zero);
            
            // Draw other objects
            keeperPortrait.Draw(Vector2.Zero);
        }

    }
}
