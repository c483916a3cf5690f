/*
 * Provides clickable 2D UI buttons built on Animated2d, plus a mouse-following tooltip and
 * drag-and-drop helpers. Button2d reads the current and previous mouse state each Update and works
 * out whether it is pressed, hovered or idle. When the left button is released over it, the button
 * fires its delegate and raises the shared Globals.uiTouched flag. A button draws in one of two
 * ways: singleImage buttons draw a normal texture and a separate pressed texture directly, while
 * sheet buttons switch between animation 0 (idle) and 1 (pressed). TextButton, ObjectTextButton
 * and PurchaseButton add centred text, an object argument and price gating on top of that same
 * click path. Draw only shows the state left by the most recent Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Object2d
{
    public class Button2d : Animated2d
    {
        #region Fields
        /// <summary>
        /// Drawn only on the singleImage path, while pressed or selected; sheet constructors leave
        /// it null.
        /// </summary>
        protected Texture2D pressed;

        /// <summary>
        /// True only while the left button is held over an active button; cleared by the hover and
        /// idle branches of Update and by Reset.
        /// </summary>
        protected bool isPressed;
        protected bool delSet;
        /// <summary>
        /// Chooses the drawing path: true when a separate pressed texture is supplied, false when
        /// the model is a two-frame sheet driven by currentAnimation.
        /// </summary>
        protected bool singleImage;
        /// <summary>
        /// For sheet buttons this is set when the cursor is over the button with the mouse up; for
        /// singleImage buttons only the selected state sets it.
        /// </summary>
        protected bool isHovering;

        /// <summary>
        /// Forces the pressed look whatever the mouse does, even on an inactive button; Reset does
        /// not clear it.
        /// </summary>
        protected bool selected = false;

        /// <summary>
        /// Per-button counterpart of Globals.uiTouched; Update clears it first and sets it again
        /// only on a press or release that this button handled.
        /// </summary>
        public bool uiTouched = false;

        /// <summary>
        /// Parameterless click action run by CallDelegate; it may be null, in which case a click
        /// only raises Globals.uiTouched.
        /// </summary>
        protected ButtonClick b;
        /// <summary>
        /// Tint used while hovering; every Button2d constructor sets it to (200, 230, 255).
        /// </summary>
        protected Color hoverColor;
        #endregion

        #region Properties

        public Texture2D Pressed
        {
            get { return pressed; }
            set { pressed = value; }
        }

        public bool IsPressed
        {
            get { return isPressed; }
        }

        #region Virtual Properties

        public virtual bool Dragging
        {
            get { return false; }
        }

        #endregion

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public Color HoverColor
        {
            get { return hoverColor; }
            set { hoverColor = value; }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Two-texture button with no action, untinted (white) colour.
        /// </summary>
        public Button2d(Texture2D model, Texture2D press, Vector2 p, Vector2 d)
            : base(model, p, d)
        {
            active = true;
            pressed = press;
            delSet = false;
            isPressed = false;
            isHovering = false;
            selected = false;

            color = new Color(255, 255, 255);
            hoverColor = new Color(200, 230, 255);

            singleImage = true;

            uiTouched = false;
        }

        /// <summary>
        /// Two-texture button whose action runs on release over the button.
        /// </summary>
        public Button2d(Texture2D model, Texture2D press, Vector2 p, Vector2 d, ButtonClick action)
            : base(model, p, d)
        {
            active = true;
            pressed = press;
            isPressed = false;
            isHovering = false;
            selected = false;
            delSet = true;
            b = action;

            color = new Color(255, 255, 255);
            hoverColor = new Color(200, 230, 255);

            singleImage = true;

            uiTouched = false;
        }

        /// <summary>
        /// Same as the two-texture button with an action, but with a caller-chosen base tint.
        /// </summary>
        public Button2d(Texture2D model, Texture2D press, Vector2 p, Vector2 d, ButtonClick action, Color c)
            : base(model, p, d)
        {
            active = true;
            pressed = press;
            isPressed = false;
            isHovering = false;
            selected = false;
            delSet = true;
            b = action;

            color = c;
            hoverColor = new Color(200, 230, 255);

            singleImage = true;

            uiTouched = false;
        }

        

        /// <summary>
        /// Sheet button: frameSize equals the drawn dims d, and no pressed texture is stored.
        /// </summary>
        public Button2d(Texture2D model, Vector2 p, Vector2 d, ButtonClick action, Color c)
            : base(model, p, d)
        {
            active = true;
            isPressed = false;
            isHovering = false;
            delSet = true;
            selected = false;
            b = action;

            color = c;
            hoverColor = new Color(200, 230, 255);

            singleImage = false;

            frameSize = new Vector2(d.X, d.Y);

            uiTouched = false;

            // Adds two one-entry animations that differ only in their start cell, (0,0) and (0,1);
            // Update uses index 0 as the idle frame and index 1 as the pressed frame.
            frameAnimationList.Add(new FrameAnimation(new Vector2(d.X, d.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(d.X, d.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;
        }

        public Button2d(Texture2D model, Vector2 p, Vector2 d)
            : base(model, p, d)
        {
            active = true;
            delSet = false;
            isPressed = false;
            isHovering = false;
            selected = false;

            color = new Color(255, 255, 255);
            hoverColor = new Color(200, 230, 255);

            singleImage = false;

            frameSize = new Vector2(d.X, d.Y);

            frameAnimationList.Add(new FrameAnimation(new Vector2(d.X, d.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(d.X, d.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;

            uiTouched = false;
        }

        /// <summary>
        /// Sheet button whose frame size f is given separately from the drawn dims d.
        /// </summary>
        public Button2d(Texture2D model, Vector2 p, Vector2 d, Vector2 f)
            : base(model, p, d)
        {
            active = true;
            delSet = false;
            isPressed = false;
            selected = false;
            isHovering = false;

            color = new Color(255, 255, 255);
            hoverColor = new Color(200, 230, 255);

            singleImage = false;

            frameSize = new Vector2(f.X, f.Y);

            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;

            uiTouched = false;
        }

        /// <summary>
        /// Sheet button with separate frame size, an action and a tint.
        /// </summary>
        public Button2d(Texture2D model, Vector2 p, Vector2 d, Vector2 f, ButtonClick action, Color c)
            : base(model, p, d)
        {
            active = true;
            delSet = true;
            isPressed = false;
            isHovering = false;
            selected = false;

            b = action;

            color = c;
            hoverColor = new Color(200, 230, 255);

            singleImage = false;

            frameSize = new Vector2(f.X, f.Y);

            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;

            uiTouched = false;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Runs each frame, before Draw. The else-if chain is ordered: holding the left button over
        /// an active button comes first, so the click branch can only match on the frame the button
        /// goes up. Example: held on frame N, giving pressed; released on frame N+1 with the cursor
        /// still over it, so CallDelegate runs while isPressed is still true from frame N. The
        /// release branch checks only the previous mouse state, so a press that began elsewhere and
        /// ends over the button also counts.
        /// </summary>
        public virtual void Update(Vector2 screenShift)
        {
            uiTouched = false;
            // An inactive button skips both the press and click branches, but it can still reach
            // the hover branch.
            if (Hover(screenShift) && Globals.mouse.New.LeftButton == ButtonState.Pressed && active)
            {
                isPressed = true;
                isHovering = false;

                if (!singleImage)
                {
                    currentAnimation = 1;
                }

                uiTouched = true;
                Globals.uiTouched = true;
            }
            else if (Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed && Hover(screenShift) && active)
            {
                isHovering = false;
                CallDelegate();

                uiTouched = true;
                Globals.uiTouched = true;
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

            // Runs after the chain so that selected overrides the mouse result; an unselected,
            // unpressed button goes back to frame 0.
            if (selected == true)
            {
                if (!singleImage)
                {
                    currentAnimation = 1;

                }
                else
                {
                    isHovering = true;
                }
            }
            else if (!isPressed)
            {
                currentAnimation = 0;
            }

            // Called last so the animation advances with the currentAnimation chosen above.
            base.Update(screenShift);
        }

        /// <summary>
        /// Raises Globals.uiTouched even when there is no action, so the click still counts as UI
        /// input.
        /// </summary>
        public virtual void CallDelegate()
        {
            Globals.uiTouched = true;
            if (b != null)
            {
                b.Invoke();
            }
        }

        /// <summary>
        /// Returns the button to idle without touching selected or active.
        /// </summary>
        public void Reset()
        {
            isPressed = false;
            isHovering = false;
            currentAnimation = 0;
        }

        /// <summary>
        /// Drawing without a screen shift. Sheet buttons go straight to Animated2d, with no hover
        /// or inactive tint. singleImage buttons pick one case in priority order:
        /// pressed-and-active or selected, then hover, then active, and otherwise a grey
        /// (100,100,100) tint for inactive. The origin is half of myModel's size, so pos is the
        /// centre of the drawn rectangle.
        /// </summary>
        public override void Draw()
        {
            if (!singleImage)
            {
                base.Draw();
            }
            else
            {
                if ((isPressed == true && active == true) || selected == true)
                {
                    Globals.spriteBatch.Draw(pressed, new Rectangle((int)pos.X, (int)pos.Y, (int)dims.X, (int)dims.Y), null,
                                             color, rot,
                                             new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
                else if (isHovering == true)
                {
                    Globals.spriteBatch.Draw(myModel, new Rectangle((int)pos.X, (int)pos.Y, (int)dims.X, (int)dims.Y), null,
                                             hoverColor, rot,
                                             new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
                else if (active == true)
                {
                    Globals.spriteBatch.Draw(myModel, new Rectangle((int)pos.X, (int)pos.Y, (int)dims.X, (int)dims.Y), null,
                                            color, rot,
                                            new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
                else
                {
                    Globals.spriteBatch.Draw(myModel, new Rectangle((int)pos.X, (int)pos.Y, (int)dims.X, (int)dims.Y), null,
                                            new Color(100, 100, 100), rot,
                                            new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
            }
        }

        /// <summary>
        /// Shifted drawing. An active sheet button gets the hover tint only when no UI element has
        /// set Globals.uiTouched, so a press anywhere in the UI suppresses it. An inactive sheet
        /// button is drawn grey. singleImage buttons follow the same priority as Draw(), offset by
        /// screenShift.
        /// </summary>
        public override void Draw(Vector2 screenShift)
        {
            if (!singleImage && active) 
            {
                if (isHovering == true && !Globals.uiTouched)
                {
                    base.Draw(screenShift, hoverColor);
                }
                else
                {
                    base.Draw(screenShift);
                }
            }
            else if (!singleImage)
            {
                base.Draw(screenShift, new Color(100, 100, 100));
            }
            else
            {
                if ((isPressed == true && active == true) || selected == true)
                {
                    Globals.spriteBatch.Draw(pressed, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y),
                                                                            (int)dims.X, (int)dims.Y), null,
                                             color, rot,
                                             new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
                else if (isHovering == true)
                {
                    Globals.spriteBatch.Draw(myModel, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y),
                                                                            (int)dims.X, (int)dims.Y), null,
                                             hoverColor, rot,
                                             new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
                else if (active == true)
                {
                    Globals.spriteBatch.Draw(myModel, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y),
                                                                            (int)dims.X, (int)dims.Y), null,
                                            color, rot,
                                            new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
                else
                {
                    Globals.spriteBatch.Draw(myModel, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y),
                                                                            (int)dims.X, (int)dims.Y), null,
                                            new Color(100, 100, 100), rot,
                                            new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), SpriteEffects.None, 0);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sheet button with a text label drawn over it. Its constructors chain to the base (model, p,
    /// d) constructor, then replace frameSize with f and set their own fields.
    /// </summary>
    public class TextButton : Button2d
    {
        #region Fields
        protected string text = "";
        /// <summary>
        /// Multiplies both the drawn text size and the width used to centre it.
        /// </summary>
        protected float fontScale;
        protected Color textColor;
        protected SpriteFont font;
        #endregion

        #region Properties

        public string Text
        {
            get { return text; }
        }

        #endregion

        #region Constructors

        public TextButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, ButtonClick action, SpriteFont FONT, String TEXT, Color TEXTCOLOR)
            : base(model, p, d)
        {
            active = true;
            delSet = true;
            b = action;
            isPressed = false;

            color = new Color(255, 255, 255);

            singleImage = false;

            frameSize = new Vector2(f.X, f.Y);

            fontScale = 1;

            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;

            font = FONT;

            text = TEXT;
            textColor = TEXTCOLOR;
        }

        public TextButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, ButtonClick action, SpriteFont FONT, String TEXT, Color TEXTCOLOR, float FONTSCALE)
            : base(model, p, d)
        {
            active = true;
            delSet = true;
            b = action;
            isPressed = false;

            color = new Color(255, 255, 255);

            singleImage = false;

            frameSize = new Vector2(f.X, f.Y);

            fontScale = FONTSCALE;

            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;

            font = FONT;

            text = TEXT;
            textColor = TEXTCOLOR;
        }

        /// <summary>
        /// No action is taken, so b stays null and CallDelegate does nothing; ObjectTextButton uses
        /// this constructor and routes clicks through its own delegate.
        /// </summary>
        public TextButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, SpriteFont FONT, String TEXT, Color TEXTCOLOR)
            : base(model, p, d)
        {
            active = true;
            delSet = true;
            isPressed = false;

            color = new Color(255, 255, 255);

            singleImage = false;

            frameSize = new Vector2(f.X, f.Y);

            fontScale = 1;

            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 0), 1, 33));
            frameAnimationList.Add(new FrameAnimation(new Vector2(f.X, f.Y), new Vector2(1, 2), new Vector2(0, 1), 1, 33));
            frameAnimations = true;

            font = FONT;

            text = TEXT;
            textColor = TEXTCOLOR;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike Button2d.CallDelegate, this does not raise Globals.uiTouched; the click branch of
        /// Update has already set it.
        /// </summary>
        public override void CallDelegate()
        {
            if (b != null)
            {
                b.Invoke();
            }
        }

        /// <summary>
        /// Centres the text horizontally on pos by subtracting half its scaled width; for example,
        /// a width of 80 at scale 0.5 moves it 20 to the left. The top of the text sits dims.Y/4 -
        /// 2 above pos.Y, so 8 pixels for dims.Y = 40. Text is drawn after the button, so it lies
        /// on top.
        /// </summary>
        public override void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);
            if (font != null)
            {
                Globals.spriteBatch.DrawString(font, text, new Vector2(pos.X + screenShift.X - ((font.MeasureString(text).X / 2) * fontScale), pos.Y + screenShift.Y - (dims.Y / 4) + 2), textColor, (float)(0), new Vector2(0, 0), fontScale, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Button2d.Draw reaches the tinted Animated2d draw through a non-virtual base call, so
        /// this override is not re-entered from there and the text is drawn only once.
        /// </summary>
        public override void Draw(Vector2 screenShift, Color color)
        {
            base.Draw(screenShift, color);
            if (font != null)
            {
                Globals.spriteBatch.DrawString(font, text, new Vector2(pos.X + screenShift.X - ((font.MeasureString(text).X / 2) * fontScale), pos.Y + screenShift.Y - (dims.Y / 4) + 2), textColor, (float)(0), new Vector2(0, 0), fontScale, SpriteEffects.None, 0);
            }
        }
        #endregion
    }

    public class ObjectTextButton : TextButton
    {
        #region Fields

        /// <summary>
        /// Receives objectHolder on click; it is public and also settable through the write-only
        /// ButtonClick property.
        /// </summary>
        public PassObject buttonClick;

        //object passed to the delegate when the button is clicked
        protected Object objectHolder;

        #endregion

        #region Properties

        public Object ObjectHolder
        {
            get { return objectHolder; }
            set
            {
                objectHolder = value;
            }
        }
        public PassObject ButtonClick
        {
            set { buttonClick = value; }
        }


        #endregion

        #region Constructors

        public ObjectTextButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, PassObject action, SpriteFont FONT, String TEXT, Color TEXTCOLOR, Object OBJECTHOLDER = null)
            : base(model, p, d, f, FONT, TEXT, TEXTCOLOR)
        {
            buttonClick = action;
            objectHolder = OBJECTHOLDER;
        }

        #endregion

        /// <summary>
        /// Replaces the parameterless path: it raises Globals.uiTouched, then passes objectHolder,
        /// which may be null, to buttonClick.
        /// </summary>
        public override void CallDelegate()
        {
            Globals.uiTouched = true;
            if (buttonClick != null)
            {
                buttonClick.Invoke(objectHolder);
            }
        }
    }

    /// <summary>
    /// Text button that becomes inactive, and so is drawn grey and cannot be clicked, when the cash
    /// passed to Update is below price or when disable is set.
    /// </summary>
    public class PurchaseButton : ObjectTextButton
    {
        #region Fields

        /// <summary>
        /// Keeps the button inactive whatever the cash amount, as long as Update(screenShift, cash)
        /// is the overload being called.
        /// </summary>
        public bool disable = false;

        public float price = 0;
        /// <summary>
        /// Last cash value given to Update; CallDelegate compares it against price, so the
        /// single-argument Update would leave it stale.
        /// </summary>
        public float currentCash = 0;

        /// <summary>
        /// Receives the price, boxed as an object, before the purchase delegate runs.
        /// </summary>
        public PassObject ReturnCost;

        #endregion

        #region Constructors

        public PurchaseButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, PassObject RETURNOBJECT, SpriteFont FONT, String TEXT, Color TEXTCOLOR, Object OBJECTHOLDER = null, float PRICE = 0, PassObject RETURNCOST = null)
            : base(model, p, d, f, RETURNOBJECT, FONT, TEXT, TEXTCOLOR, OBJECTHOLDER)
        {
            price = PRICE;
            ReturnCost = RETURNCOST;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: price 50 with cash 40 makes the button inactive; cash 50 makes it active,
        /// because the comparison is strictly less-than. After setting active, it runs Button2d's
        /// input handling.
        /// </summary>
        public virtual void Update(Vector2 screenShift, float CURRENTCASH)
        {
            currentCash = CURRENTCASH;

            if (!disable)
            {
                if (currentCash < price)
                {
                    active = false;
                }
                else
                {
                    active = true;
                }
            }
            else
            {
                active = false;
            }

            base.Update(screenShift);
        }

        /// <summary>
        /// Checks the affordability rule again at click time. If the check passes, it reports the
        /// cost first and then runs ObjectTextButton's path, which raises Globals.uiTouched and
        /// passes objectHolder on. If the check fails, nothing is called.
        /// </summary>
        public override void CallDelegate()
        {
            if (currentCash >= price)
            {
                if (ReturnCost != null)
                {
                    ReturnCost.Invoke(price);
                }

                base.CallDelegate();
            }
        }

        public override void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);
        }

        #endregion
    }

    /// <summary>
    /// Text tip that follows the mouse. Update places it beside the cursor and sets show once the
    /// delay timer passes; Reset hides it again and releases the global active-tip slot.
    /// </summary>
    public class ToolTip
    {
        #region Fields

        //text shown in the tip
        public string tip;
        /// <summary>
        /// Scale applied to the text in Draw only; dims are measured at scale 1.
        /// </summary>
        public float scale;
        public Vector2 pos;
        /// <summary>
        /// Full tip size, meaning the measured text size plus textOffset; set by SetBkgSize.
        /// </summary>
        public Vector2 dims;
        public Vector2 startPos;
        /// <summary>
        /// Total padding: Draw insets the text by half of it on each side, so (24, 12) gives 12
        /// pixels left and right and 6 pixels above and below.
        /// </summary>
        public Vector2 textOffset;
        public bool show = false;
        /// <summary>
        /// show becomes true once this timer's Test passes; Reset restarts it.
        /// </summary>
        public McTimer tipDelayTimer = new McTimer(400);

        public TiledMiddleBkgVert2 bkg;

        public SpriteFont font;

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the font before SetBkgSize, because SetBkgSize measures the tip text with it.
        /// </summary>
        public ToolTip(string TIP)
        {
            tip = TIP;
            scale = 1;

            textOffset = new Vector2(24, 12);

            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");

            SetBkgSize();

            startPos = new Vector2(30, 10);

            Vector2 edgeDim = new Vector2(512 * dims.X / 512, (float)Math.Floor(16 * dims.X / 512));
            Vector2 middleDim = new Vector2(edgeDim.X, dims.Y - edgeDim.Y * 2);

            int thing = 0;

            if (middleDim.Y / 2 != (int)middleDim.Y / 2)
            {
                thing = 1;
            }

            // The background is built once with the dims measured here and is drawn at pos +
            // OFFSET.
            bkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\ToolTipsTop"),
                                        Globals.content.Load<Texture2D>("2d\\Backgrounds\\ToolTipsBottom"),
                                        Globals.content.Load<Texture2D>("2d\\Backgrounds\\ToolTipsMiddle"),
                                        new Vector2(0,0),
                                        dims);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Places the tip above the cursor when it fits below the top edge, otherwise below it, and
        /// flips it to the left side when it would run past the right edge. Draw treats pos as the
        /// tip's centre. Example: dims 124×32, mouse (300,200), screen width 1280 gives pos =
        /// (382,184), so the left edge is 20 pixels right of the cursor and the bottom edge is
        /// level with it.
        /// </summary>
        public void Update(Vector2 OFFSET)
        {
            tipDelayTimer.UpdateTimer(Globals.gameTime);

            if (tipDelayTimer.Test())
            {
                show = true;
            }

            #region mouse position version of tooltip

            if (Globals.mouse.newMousePos.Y - dims.Y > 0)
            {
                //tip should be above mouse position
                if (Globals.mouse.newMousePos.X + dims.X > Globals.screenWidth)
                {
                    // Mirrored case: the centre is at x - 82 for the example, so the right edge
                    // ends 20 pixels left of the cursor.
                    pos = new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y) - new Vector2(dims.X / 2 + 20, dims.Y / 2);
                }
                else
                {
                    pos = new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y) + new Vector2(dims.X / 2 + 20, -dims.Y / 2);
                }
            }
            else
            {
                //tip should be below mouse position
                if (Globals.mouse.newMousePos.X + dims.X > Globals.screenWidth)
                {
                    // Left side, below the cursor: the centre sits 25 pixels below the mouse
                    // rather than a half-height below it.
                    pos = new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y) - new Vector2(dims.X / 2 + 20, -25);
                }
                else
                {
                    pos = new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y) + new Vector2(dims.X / 2 + 20, dims.Y / 2);
                }
            }
            #endregion
        }

        /// <summary>
        /// Releases Globals.activeToolTip only if this tip holds it, so another tip that has
        /// claimed the slot stays active.
        /// </summary>
        public void Reset()
        {
            tipDelayTimer.Reset();
            show = false;

            if (Globals.activeToolTip == this)
            {
                Globals.activeToolTip = null;
            }
        }

        public void SetActiveToolTip()
        {
            Globals.activeToolTip = this;
        }

        /// <summary>
        /// Example: text measuring 100×20 gives dims of 124×32. The bkg object keeps the size it
        /// was built with, so calling this after construction changes dims but not the background.
        /// </summary>
        public void SetBkgSize()
        {
            Vector2 size = font.MeasureString(tip);
            dims = size + textOffset;
        }

        /// <summary>
        /// Text starts at pos - dims/2 + textOffset/2; with pos (382,184) and dims 124×32 that is
        /// (332,174).
        /// </summary>
        public void Draw(Vector2 OFFSET)
        {
            bkg.Draw(pos + OFFSET);

            Globals.spriteBatch.DrawString(font, tip, new Vector2(pos.X - dims.X / 2 + textOffset.X / 2 + OFFSET.X, pos.Y - dims.Y / 2 + textOffset.Y / 2 + OFFSET.Y), Color.LightGray,
                                            0, Vector2.Zero,
                                            1 * scale, SpriteEffects.None, 0);
        }
        #endregion
    }

    #region Old Drag and Drop Button

    /// <summary>
    /// Button that hands a drag item and a drop position to a two-argument delegate. Its Update is
    /// empty, so Button2d's mouse handling never runs for it.
    /// </summary>
    public class DragButtonOld : Button2d
    {
        #region Fields

        protected bool dragging = false;
        protected Texture2D dragModel;

        /// <summary>
        /// Passed to action on drop; Draw casts it to Basic2d to draw a faded copy under the touch
        /// point.
        /// </summary>
        private Object dragItem;
        private ButtonClick click;
        private PassTwoObjects action;

        #endregion


        #region Properties

        public override bool Dragging
        {
            get { return dragging; }
        }

        public PassTwoObjects Action
        {
            set { action = value; }
        }

        #endregion


        #region Constructors

        public DragButtonOld(Texture2D model, Vector2 p, Vector2 d, Vector2 f, PassTwoObjects Action, Object DRAGITEM)
            : base(model, p, d)
        {
            dragging = false;
            dragItem = DRAGITEM;
            click = null;
            action = Action;
            frameSize = new Vector2(f.X, f.Y);
        }

        public DragButtonOld(Texture2D model, Vector2 p, Vector2 d, Vector2 f, ButtonClick CLICK, PassTwoObjects Action, Object DRAGITEM)
            : base(model, p, d)
        {
            dragging = false;
            dragItem = DRAGITEM;
            click = CLICK;
            action = Action;
            frameSize = new Vector2(f.X, f.Y);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Left empty on purpose in effect: overriding it stops Button2d.Update from changing the
        /// state here.
        /// </summary>
        public override void Update(Vector2 screenShift)
        {
        }

        /// <summary>
        /// Expects Globals.touch to hold at least one entry. It drops the item 25 pixels above the
        /// first touch point, then clears the pressed and dragging state and shows the idle frame,
        /// but only when an action is set.
        /// </summary>
        public override void CallDelegate()
        {
            if (action != null)
            {
                action.Invoke(dragItem, new Vector2(Globals.touch[0].Position.X, Globals.touch[0].Position.Y - 25));

                isPressed = false;
                dragging = false;

                if (!singleImage)
                {
                    currentAnimation = 0;
                }
            }
        }
        /// <summary>
        /// Runs the plain click action and resets the same state; with no click action it does
        /// nothing.
        /// </summary>
        public void CallClickDelegate()
        {
            if (click != null)
            {
                click.Invoke();

                isPressed = false;
                dragging = false;

                if (!singleImage)
                {
                    currentAnimation = 0;
                }
            }
        }

        public override void Draw()
        {
            base.Draw();
        }
        /// <summary>
        /// Draws the button, then, while dragging with a touch present, a copy of the item's model
        /// at the button's dims, 25 pixels above the touch. Multiplying the colour by .75 also
        /// lowers alpha, which makes the copy translucent.
        /// </summary>
        public override void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);

            if (Globals.touch.Count > 0)
            {
                if (dragging == true)
                {
                    try
                    {
                        Basic2d draggedItem = (Basic2d)dragItem;
                        Globals.spriteBatch.Draw(draggedItem.MyModel, new Rectangle((int)Globals.touch[0].Position.X, (int)(Globals.touch[0].Position.Y - 25), (int)(dims.X), (int)(dims.Y)), null, color * .75f, rot, new Vector2(draggedItem.MyModel.Bounds.Width / 2, draggedItem.MyModel.Bounds.Height / 2), SpriteEffects.None, 0);
                    }
                    catch
                    {
                        base.Draw(new Vector2(Globals.touch[0].Position.X, Globals.touch[0].Position.Y - 25), color * .75f);
                    }
                }
            }
        }

        /// <summary>
        /// Draws only the button itself, with no dragged copy.
        /// </summary>
        public virtual void BaseDraw(Vector2 screenShift)
        {
            base.Draw(screenShift);
        }

        #endregion
    }

    /// <summary>
    /// Groups drag-and-drop slots and buttons at a shared offset, updates and draws them together,
    /// and reports the ids held by the slots.
    /// </summary>
    public class DragAndDropSet
    {
        #region Fields

        Vector2 pos;

        List<DragAndDropButton> buttons = new List<DragAndDropButton>();
        List<DragAndDropSlot> slots = new List<DragAndDropSlot>();

        /// <summary>
        /// Index of the highlighted button; it starts at 0 and keeps its old value on frames where
        /// no button is highlighted.
        /// </summary>
        int highlightedButton;

        #endregion

        #region Properties

        public List<DragAndDropButton> Buttons
        {
            get { return buttons; }
        }

        public int Highlighted
        {
            get { return highlightedButton; }
        }

        public List<DragAndDropSlot> Slots
        {
            get { return slots; }
        }

        #endregion

        #region Constructors

        public DragAndDropSet(Vector2 POS)
        {
            pos = POS;
            highlightedButton = 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Slots are updated first, so each button sees this frame's slot state. If several buttons
        /// are highlighted, the last one wins.
        /// </summary>
        public void Update(Vector2 OFFSET)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].Update(OFFSET + pos);
            }

            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Update(OFFSET + pos, slots);

                if (buttons[i].highlighted == true)
                {
                    highlightedButton = i;
                }
            }
        }

        public void AddButton(DragAndDropButton BUTTON)
        {
            buttons.Add(BUTTON);
        }
        public void AddSlot(DragAndDropSlot SLOT)
        {
            slots.Add(SLOT);
        }

        /// <summary>
        /// Ids are returned in slot order with empty slots skipped, so an index in the list does
        /// not match the slot index; with no filled slots the list is empty.
        /// </summary>
        public List<string> ReturnIds()
        {
            List<string> ids = new List<string>();

            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].item != null)
                {
                    ids.Add(Convert.ToString(slots[i].item.id));
                }
            }

            return ids;
        }

        /// <summary>
        /// Buttons are issued after the slots, so they draw over them.
        /// </summary>
        public void Draw(Vector2 OFFSET)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].Draw(OFFSET + pos);
            }

            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Draw(OFFSET + pos);
            }
        }

        #endregion
    }

    #endregion
}
