/*
 * Runs a single-line text field whose full contents live in text, while the Text setter rebuilds
 * visibleText (the tail that fits the box) and passwordChars (its mask) on every assignment.
 * Update is meant to run once per frame: it advances the cursor blink, selects the box when the
 * mouse is pressed over it, and, while selected, turns keys pressed this frame but not last frame
 * into edits made through Text. Draw then renders the box, the visible or masked text, the
 * blinking cursor and optionally the title. Every edit must go through Text rather than the text
 * field so that the derived strings stay in step.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class TextBox : Animated2d
    {
        protected Basic2d cursor;
        protected bool selected;
        protected bool isPassword;
        /// <summary>
        /// Flips between 1 and 0 each time cursorTimer elapses; the cursor is drawn only while this
        /// is 1 and the box is selected.
        /// </summary>
        protected int cursorOn = 1;
        /// <summary>
        /// 1 appends key names as they are (upper case), 0 lowercases them; CapsLock toggles it.
        /// </summary>
        protected int shifting = 0;
        /// <summary>
        /// Set only by SubmitText() and the Edited setter, so an owner can poll Edited to learn
        /// that text was submitted.
        /// </summary>
        protected bool edited;
        protected bool number;

        protected bool useGuide;

        protected string text = "";
        protected string visibleText = "";
        /// <summary>
        /// Holds one '*' per character of visibleText, so the mask length follows the visible tail,
        /// not the full text.
        /// </summary>
        protected string passwordChars = "";

        protected string title;
        protected string description;
        protected SpriteFont font;

        protected FocusClick clicked;

        /// <summary>
        /// Paces the cursor blink; Update flips cursorOn and resets the timer each time Test
        /// reports it has run out.
        /// </summary>
        protected McTimer cursorTimer = new McTimer(500);

        public TextBox(Texture2D model, SpriteFont FONT, Vector2 p, Vector2 d, string value, string name, string desc, FocusClick action, bool pass)
        {
            myModel = model;
            isPassword = pass;
            pos = p;
            dims = d;
            // pos is the box centre, so pos.X - dims.X/2 is the left edge; the cursor is a 2-wide,
            // box-high bar starting 4 in from it, and Update moves it each frame.
            cursor = new Basic2d(model, new Vector2(pos.X - dims.X/2 + 4, pos.Y), new Vector2(2, dims.Y));
            font = FONT;
            selected = false;
            edited = false;
            clicked = action;
            // Assigned through the setter after font, dims and isPassword are set, because the
            // setter measures with font and builds the mask from isPassword.
            Text = value;
            title = name;
            description = desc;
            active = true;
            number = false;
            useGuide = true;
        }

        public TextBox(Texture2D model, SpriteFont FONT, Vector2 p, Vector2 d, string value, string name, string desc, FocusClick action, bool pass, bool NUMBER)
        {
            myModel = model;
            isPassword = pass;
            pos = p;
            dims = d;
            cursor = new Basic2d(model, new Vector2(pos.X - dims.X / 2 + 4, pos.Y), new Vector2(2, dims.Y));
            font = FONT;
            selected = false;
            edited = false;
            clicked = action;
            Text = value;
            title = name;
            description = desc;
            active = true;
            number = NUMBER;
            useGuide = true;

        }

        public TextBox(Texture2D model, SpriteFont FONT, Vector2 p, Vector2 d, string value, string name, string desc, FocusClick action, bool pass, bool NUMBER, bool USEGUIDE)
        {
            myModel = model;
            isPassword = pass;
            pos = p;
            dims = d;
            cursor = new Basic2d(model, new Vector2(pos.X - dims.X / 2 + 4, pos.Y), new Vector2(2, dims.Y));
            font = FONT;
            selected = false;
            edited = false;
            clicked = action;
            Text = value;
            title = name;
            description = desc;
            active = true;
            number = NUMBER;
            useGuide = USEGUIDE;
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public bool Edited
        {
            get { return edited; }
            set { edited = value; }
        }

        /// <summary>
        /// Reads return the full text; writes validate, store and rebuild the visible and masked
        /// forms.
        /// </summary>
        public String Text
        {
            get { return text; }
            set
            {
                string val = value;

                // In number mode a non-empty value must parse as a double under Globals.culture;
                // on failure val is blanked and a message is queued.
                if (number && val != "")
                {
                    try
                    {
                        double result = Convert.ToDouble(val, Globals.culture);
                    }
                    catch
                    {
                        val = "";
                        Globals.msgList.Add(new Message("Must be a number"));
                    }
                }

                // A blanked val is stored only if the caller actually asked for an empty string,
                // so a rejected edit keeps the old text: with text "12", typing a gives "12a",
                // parsing fails, and text stays "12".
                if (val != "" || value == "")
                {
                    text = val;
                }

                

                passwordChars = "";

                // The 6-unit margin keeps the text clear of the box's right side.
                if (font.MeasureString(text).X >= dims.X - 6)
                {
                    visibleText = text;
                    // Characters are dropped from the front until the width falls under the limit,
                    // so the end of the string, where typing happens, stays visible.
                    while (font.MeasureString(visibleText).X >= dims.X - 6)
                    {
                        visibleText = visibleText.Substring(1, visibleText.Length - 1);
                    }
                }
                else
                {
                    visibleText = text;
                }

                if (isPassword)
                {
                    for (int i = 0; i < visibleText.Length; i++)
                    {
                        passwordChars += "*";
                    }
                }

            }
        }

        public String Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }


        public virtual void Update(Vector2 offset)
        {

            // Blinking runs every frame, whether or not the box is selected.
            cursorTimer.UpdateTimer(Globals.gameTime);
            if (cursorTimer.Test())
            {
                cursorOn = 1 - cursorOn;
                cursorTimer.Reset();
            }

            // Fires on every frame the left button is held over the box, not only on the press;
            // the callback runs before selected is set.
            if (Picking2d(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y), offset) && Globals.mouse.New.LeftButton == ButtonState.Pressed)
            {
                clicked.Invoke(this);
                selected = true;
            }


            //Typing text

            if (selected)
            {
                for (int i = 0; i < Globals.newKeyboard.GetPressedKeys().Length; i++)
                {
                    // A key counts as newly pressed only if it is absent from the previous frame's
                    // state, so held keys do not repeat.
                    bool alreadyPressed = false;
                    for (int j = 0; j < Globals.oldKeyboard.GetPressedKeys().Length; j++)
                    {
                        if (Globals.newKeyboard.GetPressedKeys()[i].Equals(Globals.oldKeyboard.GetPressedKeys()[j]))
                        {
                            alreadyPressed = true;
                            break;
                        }

                    }

                    string key = Globals.newKeyboard.GetPressedKeys()[i].ToString();

                    if (!alreadyPressed)
                    {
                        // Digit keys are named D0 to D9; dropping the leading D leaves the digit.
                        if (key == "D1" || key == "D2" || key == "D3" || key == "D4" || key == "D5" || key == "D6" || key == "D7" || key == "D8" || key == "D9" || key == "D0")
                        {
                            key = key.Substring(1);
                        }
                        else if (key == "NumPad1" || key == "NumPad2" || key == "NumPad3" || key == "NumPad4" || key == "NumPad5" || key == "NumPad6" || key == "NumPad7" || key == "NumPad8" || key == "NumPad9" || key == "NumPad0")
                        {
                            // Dropping the six letters of NumPad turns NumPad7 into 7.
                            key = key.Substring(6);
                        }
                    }

                    if (!alreadyPressed && key == "Back")
                    {
                        if (Text.Length > 0)
                        {
                            // Removes the last character through the setter, so the visible text
                            // and mask shrink to match.
                            Text = Text.Substring(0, Text.Length - 1);
                        }
                    }

                    else if (!alreadyPressed && key == "Space" && Text.Length > 0)
                    {
                        // Space is accepted only after at least one character, so the text cannot
                        // start with a space.
                        Text += " ";
                    }

                    else if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
                    {
                        // Escape is tested on its own edge rather than through alreadyPressed, and
                        // it ends typing until the box is clicked again.
                        selected = false;
                    }

                    else if (!alreadyPressed)
                    {
                        if (key == "CapsLock")
                        {
                            // CapsLock only toggles case and appends nothing.
                            shifting = 1 - shifting;
                        }
                        else if (shifting == 1 && key.Length == 1)
                        {
                            Text += key;
                        }
                        else if (key.Length == 1)
                        {
                            // Letter key names are upper case, so A becomes a while shifting is 0.
                            Text += key.ToLower();
                        }
                    }

                }
            }

            // Placing the cursor at the measured width of visibleText, with the same 4-unit inset
            // as the constructor, keeps it just after the last visible character.
            cursor.Pos = new Vector2(pos.X - dims.X/2 + font.MeasureString(isPassword ? passwordChars : visibleText).X + 4, pos.Y);

        }

        public void SubmitText(IAsyncResult result)
        {
            if (useGuide)
            {

            }
            
        }

        public void SubmitText()
        {
            // Marks the contents as submitted for whoever polls Edited.
            edited = true;
        }

        public void CallGuide()
        {

        }

        public override void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);
            if (isPassword)
            {
                // Password boxes draw the stars instead of the characters, 2 in from the left edge
                // and a quarter of the height above the centre.
                Globals.spriteBatch.DrawString(font, passwordChars, new Vector2(pos.X + screenShift.X - dims.X / 2 + 2, pos.Y + screenShift.Y - dims.Y/4), Color.Black);
            }
            else
            {
                Globals.spriteBatch.DrawString(font, visibleText, new Vector2(pos.X + screenShift.X - dims.X / 2 + 2, pos.Y + screenShift.Y - dims.Y/4), Color.Black);
            }
            if (cursorOn == 1 && selected)
            {
                // The cursor is drawn at its own stored position, without screenShift.
                cursor.Draw(Color.Black);
            }
        }

        public virtual void Draw(Vector2 screenShift, bool ShowNames)
        {
            base.Draw(screenShift);
            if (isPassword)
            {
                Globals.spriteBatch.DrawString(font, passwordChars, new Vector2(pos.X + screenShift.X - dims.X / 2 + 2, pos.Y + screenShift.Y - dims.Y / 4), Color.Black);
            }
            else
            {
                Globals.spriteBatch.DrawString(font, visibleText, new Vector2(pos.X + screenShift.X - dims.X / 2 + 2, pos.Y + screenShift.Y - dims.Y / 4), Color.Black);
            }
            if (cursorOn == 1 && selected)
            {
                cursor.Draw(Color.Black);
            }
            if (ShowNames)
            {
                // The title is right-aligned 10 units left of the box's left edge, in gray, level
                // with the text.
                Globals.spriteBatch.DrawString(font, title, new Vector2(pos.X + screenShift.X - dims.X / 2 - font.MeasureString(title).X - 10, pos.Y + screenShift.Y - dims.Y / 4), Color.Gray);
            }
        }
    }
}
