/*
 * Shows a tutorial page made of a dimmed background image, a list of text or text-and-image bits
 * added by the caller, and a back button. Update returns to the parent menu when the gamepad Back
 * button is pressed or the back button is touched. In both cases it keeps only the first digit of
 * Globals.GameState.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;

namespace Reaction
{
    class Tutorial
    {

        #region <<VARIABLES>>
        //********************//
        //*****VARIABLES*****//
        //******************//
        protected List<TutorialBit> bitList = new List<TutorialBit>();
        protected Basic2d bkg;
        protected Animated2d back;

        #endregion

        public Tutorial(string bkgString)
        {
            // The background and the back button use fixed coordinates for a 480x800 portrait
            // screen.
            bkg = new Animated2d(Globals.content.Load<Texture2D>(bkgString), new Vector2(240, 400), new Vector2(480, 800));
            back = new Animated2d(Globals.content.Load<Texture2D>("2d\\Buttons\\GameMenu1"), new Vector2(240, 770), new Vector2(250, 60));
        }

        public void Update()
        {

            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                // For example, GameState 23 becomes the string "23", its first character is "2",
                // and the state goes back to 2. A single-digit state stays the same.
                Globals.GameState = Convert.ToInt32(Convert.ToString(Globals.GameState).Substring(0, 1), Globals.culture);
            }

            string state = "";
            if (back.Picking2d(Globals.touch))
            {
                state = Convert.ToString(Globals.GameState).Substring(0, 1);
                Globals.GameState = Convert.ToInt32(state, Globals.culture);
            }
        }


        public void AddBit(SpriteFont f, string s, Rectangle p, bool center)
        {
            bitList.Add(new TutorialBit(f, s, p, center, 1f));
        }

        public void AddBit(Texture2D model, SpriteFont f, string s, Rectangle p, Rectangle imageP, bool center)
        {
            bitList.Add(new TutorialBit(model, f, s, p, imageP, center));
        }

        public virtual void Draw()
        {

            // A gray tint darkens the background. The bits are drawn after it and the back button
            // last, so the button sits on top.
            bkg.Draw(new Color(100, 100, 100));
            for (int i = 0; i < bitList.Count; i++)
            {
                bitList[i].Draw();
            }
            back.Draw();
        }
    }
}
