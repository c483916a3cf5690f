/*
 * Provides an on-screen keyboard: a 480x414 panel tinted black, with a row of digit keys, three
 * rows of letter keys, and close, submit, caps, backspace and space buttons. The caller sets
 * target and active, and calls Update and Draw each frame. Letter and digit presses append their
 * value to the target TextBox's Text, while the space and backspace buttons edit that text
 * directly. The keyboardState field, toggled by the caps button, chooses whether the lowercase or
 * uppercase letter set is updated and drawn; the digits and control buttons always are. Submitting
 * calls the target's own SubmitText and then clears active.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    /// <summary>
    /// Every button position is computed once, in SetButtons, from the bkg panel. Moving the panel
    /// afterwards does not move the keys.
    /// </summary>
    public class McKeyboard
    {
        /// <summary>
        /// Cleared by the constructors and by CloseKeyboard; nothing here sets it true or reads it.
        /// Update and Draw run whatever its value, so the caller must check it before calling them.
        /// </summary>
        public bool active;


        /// <summary>
        /// Case mode: 0 shows and updates the lowercase letters, 1 the uppercase ones.
        /// CapsButtonClicked keeps it in that range; any other value would leave no letter keys
        /// visible or clickable.
        /// </summary>
        private int keyboardState;
        /// <summary>
        /// Only its Y component is used, and only by the first constructor, which lifts the panel
        /// by that amount.
        /// </summary>
        public Vector2 adSize;

        /// <summary>
        /// Background panel. Pos is treated as its centre: every key offset starts from Pos minus
        /// half of Dims, the panel's top-left corner.
        /// </summary>
        Basic2d bkg;

        /// <summary>
        /// May be null; each text edit checks for null first, so keys do nothing until a target is
        /// set.
        /// </summary>
        public TextBox target; //Target textbox

        /// <summary>
        /// The lowercase and uppercase lists hold keys at the same positions in the same order.
        /// Only one list is updated and drawn at a time, so the hidden set cannot take clicks.
        /// </summary>
        List<Button2d> lowercaseButtons = new List<Button2d>();
        List<Button2d> uppercaseButtons = new List<Button2d>();
        List<Button2d> numberButtons = new List<Button2d>();
        List<Button2d> otherButtons = new List<Button2d>();
        public Button2d xButton;
        public Button2d checkButton;
        public Button2d spaceButton;
        public Button2d backSpaceButton;
        public Button2d capsButton;



        /// <summary>
        /// Centres the panel horizontally on the screen and places its centre Y at 593 minus
        /// adSize.Y. For example, with adSize.Y = 50 the centre is at Y 543, so the 414-high panel
        /// spans Y 336 to 750.
        /// </summary>
        public McKeyboard(Texture2D BUTTON, Vector2 ADSIZE)
        {
            active = false;
            adSize = ADSIZE;

            // Starts in lowercase mode.
            keyboardState = 0;

            target = null;

            bkg = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(Globals.screenWidth / 2, 593 - adSize.Y), new Vector2(480, 414));
            // Must come after bkg is assigned, because SetButtons reads bkg.Pos and bkg.Dims to
            // place every key.
            SetButtons(BUTTON);
        }
        /// <summary>
        /// Same as the other constructor, except the caller gives the panel centre directly. adSize
        /// is stored but plays no part in placement here.
        /// </summary>
        public McKeyboard(Texture2D BUTTON, Vector2 ADSIZE, Vector2 POS)
        {
            active = false;
            adSize = ADSIZE;

            keyboardState = 0;

            target = null;

            bkg = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), POS, new Vector2(480, 414));
            SetButtons(BUTTON);
        }

        /// <summary>
        /// Offsets are Vector2.Zero because the keys already hold absolute screen positions. The
        /// control and digit buttons update in every mode; only the letter set for the current
        /// keyboardState is updated.
        /// </summary>
        public void Update()
        {
            xButton.Update(Vector2.Zero);
            checkButton.Update(Vector2.Zero);
            capsButton.Update(Vector2.Zero);
            backSpaceButton.Update(Vector2.Zero);
            spaceButton.Update(Vector2.Zero);
            for (int i = 0; i < numberButtons.Count; i++) { numberButtons[i].Update(Vector2.Zero); }
            if (keyboardState == 0)
            {
                for (int i = 0; i < lowercaseButtons.Count; i++) { lowercaseButtons[i].Update(Vector2.Zero);  }
            }
            else if (keyboardState == 1)
            {
                for (int i = 0; i < uppercaseButtons.Count; i++) { uppercaseButtons[i].Update(Vector2.Zero);  }
            }
        }


        /// <summary>
        /// Keys are 42x78 and spaced 48 apart horizontally. Rows sit at offsets 118, 202, 286 and
        /// 370 below the panel's top edge, 84 apart. For example, with bkg.Pos (240, 543) the
        /// top-left corner is (0, 336), so key "1" sits at (25, 454). The lists are appended to and
        /// never cleared, so each further call adds another set of keys on top of the first.
        /// </summary>
        public void SetButtons(Texture2D BUTTON)
        {
            // Ten digit keys, from x offset 25 to 457. The last one ends at 478, inside the
            // 480-wide panel. Each key's label and trailing string argument are the same
            // character.
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (25), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "1", Color.White, "1"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (73), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "2", Color.White, "2"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (121), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "3", Color.White, "3"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (169), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "4", Color.White, "4"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (217), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "5", Color.White, "5"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (265), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "6", Color.White, "6"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (313), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "7", Color.White, "7"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (361), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "8", Color.White, "8"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (409), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "9", Color.White, "9"));
            numberButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (457), bkg.Pos.Y - (bkg.Dims.Y / 2) + (118)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "0", Color.White, "0"));




            // Top letter row, q to p, uses the same x offsets as the digit row.
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (25), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "q", Color.White, "q"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (73), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "w", Color.White, "w"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (121), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "e", Color.White, "e"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (169), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "r", Color.White, "r"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (217), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "t", Color.White, "t"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (265), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "y", Color.White, "y"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (313), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "u", Color.White, "u"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (361), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "i", Color.White, "i"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (409), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "o", Color.White, "o"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (457), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "p", Color.White, "p"));
            // The middle row starts 24 further right, at 49, so the nine keys a to l are staggered
            // under the row above.
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (49), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "a", Color.White, "a"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (97), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "s", Color.White, "s"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (145), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "d", Color.White, "d"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (193), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "f", Color.White, "f"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (241), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "g", Color.White, "g"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (289), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "h", Color.White, "h"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (337), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "j", Color.White, "j"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (385), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "k", Color.White, "k"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (433), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "l", Color.White, "l"));
            // The bottom row starts at 97, leaving space at the left for the caps button, which
            // covers offsets 5 to 71 on the same row.
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (97), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "z", Color.White, "z"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (145), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "x", Color.White, "x"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (193), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "c", Color.White, "c"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (241), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "v", Color.White, "v"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (289), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "b", Color.White, "b"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (337), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "n", Color.White, "n"));
            lowercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (385), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "m", Color.White, "m"));




            // Uppercase keys mirror the lowercase positions one for one, so switching case changes
            // only the labels and the appended characters.
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (25), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "Q", Color.White, "Q"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (73), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "W", Color.White, "W"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (121), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "E", Color.White, "E"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (169), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "R", Color.White, "R"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (217), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "T", Color.White, "T"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (265), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "Y", Color.White, "Y"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (313), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "U", Color.White, "U"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (361), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "I", Color.White, "I"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (409), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "O", Color.White, "O"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (457), bkg.Pos.Y - (bkg.Dims.Y / 2) + (202)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "P", Color.White, "P"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (49), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "A", Color.White, "A"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (97), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "S", Color.White, "S"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (145), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "D", Color.White, "D"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (193), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "F", Color.White, "F"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (241), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "G", Color.White, "G"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (289), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "H", Color.White, "H"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (337), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "J", Color.White, "J"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (385), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "K", Color.White, "K"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (433), bkg.Pos.Y - (bkg.Dims.Y / 2) + (286)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "L", Color.White, "L"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (97), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "Z", Color.White, "Z"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (145), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "X", Color.White, "X"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (193), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "C", Color.White, "C"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (241), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "V", Color.White, "V"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (289), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "B", Color.White, "B"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (337), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "N", Color.White, "N"));
            uppercaseButtons.Add(new ObjectTextButton(BUTTON, new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (385), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(42, 78), new Vector2(42, 78), new PassObject(ButtonClicked), Globals.content.Load<SpriteFont>("Fonts\\arial16"), "M", Color.White, "M"));



            // The close button is 60x60, centred 40 in from the panel's top-left corner. The check
            // button is mirrored 40 in from the top-right corner. These controls take
            // parameterless ButtonClick callbacks, unlike the letter keys.
            xButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Object2d\\XButton"), new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (40), bkg.Pos.Y - (bkg.Dims.Y / 2) + (40)), new Vector2(60, 60), new Vector2(60, 60), new ButtonClick(CloseKeyboard), Color.White);
            checkButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Object2d\\CheckButton"), new Vector2(bkg.Pos.X + (bkg.Dims.X / 2) - (40), bkg.Pos.Y - (bkg.Dims.Y / 2) + (40)), new Vector2(60, 60), new Vector2(60, 60), new ButtonClick(SubmitText), Color.White);
            // The caps button is 66 wide on the bottom letter row, at the left of z.
            capsButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Object2d\\CapsButton"), new Vector2(bkg.Pos.X - (bkg.Dims.X / 2) + (38), bkg.Pos.Y - (bkg.Dims.Y / 2) + (370)), new Vector2(66, 78), new Vector2(66, 78), new ButtonClick(CapsButtonClicked), Color.White);
            // Backspace and space share a right-hand column 38 in from the right edge. They are
            // stacked at offsets 350 and 390, each 38 high, so together they fill the height of
            // one letter key on the bottom row.
            backSpaceButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Object2d\\BackSpaceButton"), new Vector2(bkg.Pos.X + (bkg.Dims.X / 2) - (38), bkg.Pos.Y - (bkg.Dims.Y / 2) + (350)), new Vector2(66, 38), new Vector2(66, 39), new ButtonClick(BackSpaceButtonClicked), Color.White);
            spaceButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Object2d\\SpaceButton"), new Vector2(bkg.Pos.X + (bkg.Dims.X / 2) - (38), bkg.Pos.Y - (bkg.Dims.Y / 2) + (390)), new Vector2(66, 38), new Vector2(66, 39), new ButtonClick(SpaceButtonClicked), Color.White);

        }
        /// <summary>
        /// Appends the key's value as text. Convert.ToString turns a string into itself and a null
        /// object into an empty string, so a null value changes nothing.
        /// </summary>
        public void ButtonClicked(object info) 
        {
            if(target != null)
            {
                target.Text += Convert.ToString(info);
            }
        }
        /// <summary>
        /// Toggles between 0 and 1. From 1 it increments to 2, and the check wraps it back to 0.
        /// </summary>
        public void CapsButtonClicked()
        {
            keyboardState++;
            if(keyboardState>1) { keyboardState = 0; }
        }
        /// <summary>
        /// Space is appended like any other character.
        /// </summary>
        public void SpaceButtonClicked() 
        {
            if (target != null)
            {
                target.Text += " ";
            }
        }
        /// <summary>
        /// Drops the last character. An empty Text is left unchanged, so Substring is never called
        /// with a negative length.
        /// </summary>
        public void BackSpaceButtonClicked()
        {
            if (target != null && target.Text.Length>0)
            {
                target.Text = target.Text.Substring(0, target.Text.Length-1);
            }
        }

        /// <summary>
        /// Only hides the keyboard. The target and its text are left as they are, so reopening
        /// continues with the same box.
        /// </summary>
        public void CloseKeyboard()
        {
            active = false;
        }
        /// <summary>
        /// Sets Active on the five control buttons only. Digit and letter keys are not touched
        /// here.
        /// </summary>
        public void ResetKeyboard()
        {
            xButton.Active = true;
            checkButton.Active = true;
            capsButton.Active = true;
            backSpaceButton.Active = true;
            spaceButton.Active = true;
        }

        /// <summary>
        /// The target's SubmitText runs before the keyboard closes. With no target, the keyboard
        /// still closes.
        /// </summary>
        public void SubmitText()
        {
            if (target != null) { target.SubmitText(); }
            CloseKeyboard();
        }

        /// <summary>
        /// Draw order sets layering: the panel first, tinted black, then the buttons, then the
        /// target box on top of them.
        /// </summary>
        public void Draw() 
        {
            bkg.Draw(Color.Black);

            xButton.Draw(Vector2.Zero);
            checkButton.Draw(Vector2.Zero);
            capsButton.Draw(Vector2.Zero);
            backSpaceButton.Draw(Vector2.Zero);
            spaceButton.Draw(Vector2.Zero);
            for (int i = 0; i < numberButtons.Count; i++) { numberButtons[i].Draw(Vector2.Zero); }
            // Only the current case's letters are drawn, matching the set that Update makes
            // clickable.
            if(keyboardState == 0)
            {
                for (int i = 0; i < lowercaseButtons.Count; i++) { lowercaseButtons[i].Draw(Vector2.Zero); }
            }
            else if(keyboardState == 1)
            {
                for (int i = 0; i < uppercaseButtons.Count; i++) { uppercaseButtons[i].Draw(Vector2.Zero); }
            }

            // The offset cancels target.Pos and puts the box 50 right of the panel centre, with
            // its top edge 10 below the panel's top edge. For example, with a 40-high box the
            // offset works out to Y = bkg.Pos.Y - 177 relative to the panel centre, so its top
            // edge is 207 - 197 = 10 below the panel's top edge.
            if(target != null) { target.Draw(-target.Pos + bkg.Pos - new Vector2(-50, (bkg.Dims.Y / 2) - (target.Dims.Y / 2) - 10), true); }
        }
    }
}
