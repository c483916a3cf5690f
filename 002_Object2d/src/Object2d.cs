/*
 * Provides 2D sprite objects for an XNA/MonoGame game. The base sprite holds a texture, centre
 * position, size, rotation and horizontal flip, and offers hit tests against the mouse, touch
 * points, rectangles and other sprites. Built on it are a right-click menu, a string-with-weight
 * pair, and an animated sprite that chooses between a queued animation, a frame animation and a
 * plain draw. Every sprite treats pos as its centre, so hit tests use pos ± dims/2 and draws pass
 * a texture-centred origin. Content loading, the sprite batch, mouse state and screen size all
 * come from the shared Globals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;

namespace Object2d
{
    /// <summary>
    /// A textured rectangle centred on pos and sized by dims, drawn with rotation rot and an
    /// optional tooltip that Update refreshes while the mouse hovers; Update sets the sprite effect
    /// that later draw calls use, so it belongs before Draw each frame.
    /// </summary>
    public class Basic2d
    {
        public Texture2D myModel;
        /// <summary>
        /// pos is the centre of the sprite, not its corner; dims is the drawn and hit-tested size
        /// in pixels. frameSize and boundingDims start equal to dims in the constructors here and
        /// no Basic2d method reads them.
        /// </summary>
        protected Vector2 pos, dims, frameSize, boundingDims;
        protected float rot;
        protected bool active;
        public ToolTip toolTip;
        
        /// <summary>
        /// Update acts only on 0 and 1: 1 selects FlipHorizontally, 0 selects None, and any other
        /// value keeps the previous spriteEffect.
        /// </summary>
        protected int flipHorizontal = 0;
        /// <summary>
        /// Starts as SpriteEffects.None, the enum default, and changes only in Update, so a flip
        /// set after the last Update shows from the next frame.
        /// </summary>
        protected SpriteEffects spriteEffect;

        /// <summary>
        /// Leaves every field at its default: inactive, zero size, no texture.
        /// </summary>
        public Basic2d() { }
        /// <summary>
        /// Takes an already loaded texture; frameSize and boundingDims both begin as the given
        /// size.
        /// </summary>
        public Basic2d(Texture2D model, Vector2 p, Vector2 d)
        {
            myModel = model;
            active  = true;
            pos     = new Vector2(p.X, p.Y);
            dims    = new Vector2(d.X, d.Y);
            rot     = 0;

            frameSize = new Vector2(d.X, d.Y);
            boundingDims = new Vector2(d.X, d.Y);
        }

        public Basic2d(string model, Vector2 p, Vector2 d)
        {
            // An empty path yields no texture instead of a content load; otherwise the asset loads
            // through the shared content manager and its Name is set to the path it was loaded
            // from.
            if(model != "")
            {
                myModel = Globals.content.Load<Texture2D>(model);
                myModel.Name = model;
            }

            else
            {
                myModel = null;
            }
            
            active = true;
            pos = new Vector2(p.X, p.Y);
            dims = new Vector2(d.X, d.Y);
            rot = 0;

            frameSize = new Vector2(d.X, d.Y);
            boundingDims = new Vector2(d.X, d.Y);
        }

        #region Properties

        public bool Active
        {
            get {return active;}
            set { active = value; }
        }

        public virtual int FlipHorizontal
        {
            get { return flipHorizontal; }
            set { flipHorizontal = value; }
        }

        public virtual Vector2 BoundingDims
        {
            get { return boundingDims; }
            set { boundingDims = value; }
        }

        public float Rot
        {
            get { return rot; }
            set { rot = value; }
        }

        public virtual Vector2 Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        public Vector2 Dims
        {
            get { return dims; }
            set { dims = value; }
        }

        public Texture2D MyModel
        {
            get { return myModel; }
            set { myModel = value; }
        }

        #endregion

        /// <summary>
        /// Turns flipHorizontal into the sprite effect, then, when a tooltip exists, updates it
        /// while Hover is true for the given offset and calls Reset on it on every frame the mouse
        /// is elsewhere.
        /// </summary>
        public virtual void Update(Vector2 OFFSET)
        {
            if (flipHorizontal == 1)
            {
                spriteEffect = SpriteEffects.FlipHorizontally;
            }
            else if (flipHorizontal == 0)
            {
                spriteEffect = SpriteEffects.None;
            }

            if(toolTip != null)
            {
                if(Hover(OFFSET))
                {
                    toolTip.Update(OFFSET);
                }

                else
                {
                    toolTip.Reset();
                }
            }
        }

        /// <summary>
        /// Inclusive box test of the current mouse position against the sprite shifted by offset.
        /// Example: pos (100,50), dims (40,20) and zero offset accept X from 80 to 120 and Y from
        /// 40 to 60, so a mouse at (120,60) counts as hovering.
        /// </summary>
        public bool Hover(Vector2 offset)
        {
            if (Globals.mouse.newMousePos.X >= pos.X + offset.X - dims.X / 2f && Globals.mouse.newMousePos.X <= pos.X + offset.X + dims.X / 2f &&
                Globals.mouse.newMousePos.Y >= pos.Y + offset.Y - dims.Y / 2f && Globals.mouse.newMousePos.Y <= pos.Y + offset.Y + dims.Y / 2f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same box test as Hover, but against the passed MouseState's coordinates and with no
        /// offset.
        /// </summary>
        public virtual bool Picking2d(MouseState mouse)
        {
            if (mouse.X >= pos.X - dims.X / 2f && mouse.X <= pos.X + dims.X / 2f &&
                mouse.Y >= pos.Y - dims.Y / 2f && mouse.Y <= pos.Y + dims.Y / 2f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests only the first touch point; an empty collection returns false and later touches
        /// are ignored.
        /// </summary>
        public virtual bool Picking2d(TouchCollection touch)
        {
            if (touch.Count > 0)
            {
                Vector2 t = touch[0].Position;
                if (t.X >= pos.X - dims.X / 2f && t.X <= pos.X + dims.X / 2f &&
                    t.Y >= pos.Y - dims.Y / 2f && t.Y <= pos.Y + dims.Y / 2f)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool Picking2d(Vector2 touch)
        {
            if (touch.X >= pos.X - dims.X / 2f && touch.X <= pos.X + dims.X / 2f &&
                touch.Y >= pos.Y - dims.Y / 2f && touch.Y <= pos.Y + dims.Y / 2f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any touch point lies in the box; an empty collection returns
        /// false.
        /// </summary>
        public virtual bool Picking2dMulti(TouchCollection touch)
        {
            Vector2 t;
            for (int i = 0; i < touch.Count; i++)
            {
                t = new Vector2(touch[i].Position.X, touch[i].Position.Y);
                if (t.X >= pos.X - dims.X / 2f && t.X <= pos.X + dims.X / 2f &&
                    t.Y >= pos.Y - dims.Y / 2f && t.Y <= pos.Y + dims.Y / 2f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// First-touch test with the box moved by offset, as Hover does for the mouse.
        /// </summary>
        public virtual bool Picking2d(TouchCollection touch, Vector2 offset)
        {
            if (touch.Count > 0)
            {
                Vector2 t = touch[0].Position;
                if (t.X >= pos.X + offset.X - dims.X / 2f && t.X <= pos.X + offset.X + dims.X / 2f &&
                    t.Y >= pos.Y + offset.Y - dims.Y / 2f && t.Y <= pos.Y + offset.Y + dims.Y / 2f)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool Picking2d(Vector2 point, Vector2 offset)
        {
            if (point.X >= pos.X + offset.X - dims.X / 2f && point.X <= pos.X + offset.X + dims.X / 2f &&
                point.Y >= pos.Y + offset.Y - dims.Y / 2f && point.Y <= pos.Y + offset.Y + dims.Y / 2f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports overlap when this sprite's X span contains the other's left or right edge and
        /// its Y span contains the other's top or bottom edge. Example: this at (0,0) with size
        /// (10,10) spans -5 to 5; another at (4,0) with size (4,4) has left edge 2 and top edge -2,
        /// both inside, so true. An other sprite larger on every side has no edge inside this span
        /// and gives false; touching edges count because the comparisons are inclusive.
        /// </summary>
        public virtual bool Picking2d(Animated2d secondObj)
        {
            Vector2 objPos = secondObj.pos;

            if (((pos.X + dims.X / 2f >= objPos.X - secondObj.dims.X / 2f && pos.X - dims.X / 2f <= objPos.X - secondObj.dims.X / 2f) ||
                (pos.X + dims.X / 2f >= objPos.X + secondObj.dims.X / 2f && pos.X - dims.X / 2f <= objPos.X + secondObj.dims.X / 2f)) &&
                (((pos.Y + dims.Y / 2f >= objPos.Y - secondObj.dims.Y / 2f) && (pos.Y - dims.Y / 2f <= objPos.Y - secondObj.dims.Y / 2f)) ||
                (pos.Y + dims.Y / 2f >= objPos.Y + secondObj.dims.Y / 2f && pos.Y - dims.Y / 2f <= objPos.Y + secondObj.dims.Y / 2f)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when any of the four shifted corners, or pos itself taken without the offset, lies
        /// within 0..screenWidth by 0..screenHeight inclusive. A sprite larger than the screen
        /// whose corners and centre all fall outside returns false even while it covers the view.
        /// </summary>
        public bool OnScreen(Vector2 offset)
        {
            Vector2 topLeft = new Vector2(pos.X - dims.X / 2f + offset.X, pos.Y - dims.Y / 2f + offset.Y);
            Vector2 buttonLeft = new Vector2(pos.X - dims.X / 2f + offset.X, pos.Y + dims.Y / 2f + offset.Y);
            Vector2 buttonRight = new Vector2(pos.X + dims.X / 2f + offset.X, pos.Y + dims.Y / 2f + offset.Y);
            Vector2 topRight = new Vector2(pos.X + dims.X / 2f + offset.X, pos.Y - dims.Y / 2f + offset.Y);

            if ((topLeft.X >= 0 && topLeft.X <= Globals.screenWidth && topLeft.Y >= 0 && topLeft.Y <= Globals.screenHeight) ||
                    (buttonLeft.X >= 0 && buttonLeft.X <= Globals.screenWidth && buttonLeft.Y >= 0 && buttonLeft.Y <= Globals.screenHeight) ||
                    (buttonRight.X >= 0 && buttonRight.X <= Globals.screenWidth && buttonRight.Y >= 0 && buttonRight.Y <= Globals.screenHeight) ||
                    (topRight.X >= 0 && topRight.X <= Globals.screenWidth && topRight.Y >= 0 && topRight.Y <= Globals.screenHeight) ||
                    (pos.X >= 0 && pos.X <= Globals.screenWidth && pos.Y >= 0 && pos.Y <= Globals.screenHeight))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the same integer rectangle as GetRectangle: position and size are truncated
        /// separately and the half size uses integer division, so pos.X 10.7 with dims.X 5 gives a
        /// left edge of 10 - 2 = 8 and width 5.
        /// </summary>
        public bool Intersects(Rectangle item)
        {
            return (new Rectangle((int)pos.X - (int)dims.X / 2, (int)pos.Y - (int)dims.Y / 2, (int)dims.X, (int)dims.Y).Intersects(item));
        }

        /// <summary>
        /// As Intersects, but shift is added to pos before truncation.
        /// </summary>
        public bool Intersects(Rectangle item, Vector2 shift)
        {
            return (new Rectangle((int)(pos.X + shift.X) - (int)dims.X / 2, (int)(pos.Y + shift.Y) - (int)dims.Y / 2, (int)dims.X, (int)dims.Y).Intersects(item));
        }

        public Rectangle GetRectangle()
        {
            return new Rectangle((int)pos.X - (int)dims.X / 2, (int)pos.Y - (int)dims.Y / 2, (int)dims.X, (int)dims.Y);
        }

        /// <summary>
        /// Only asks an existing tooltip whose show flag is set to make itself the active one;
        /// nothing is drawn here.
        /// </summary>
        public virtual void DrawToolTip(Vector2 OFFSET)
        {
            if (toolTip != null)
            {
                if(toolTip.show)
                {
                    toolTip.SetActiveToolTip();
                }
            }
        }

        #region Draw Functions
        /// <summary>
        /// With a destination rectangle the origin is in texture pixels, so the texture centre
        /// lands on pos and rotation turns about it; integer division rounds the origin down for
        /// odd texture sizes. myModel must be set, as its Bounds are read.
        /// </summary>
        public virtual void Draw()
        {
            Globals.spriteBatch.Draw(myModel, new Rectangle((int)pos.X, (int)pos.Y, (int)dims.X, (int)dims.Y),
                                null, Color.White, rot, new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), spriteEffect, 0f);
            DrawToolTip(Vector2.Zero);
        }

        /// <summary>
        /// Same as Draw() with the caller's tint in place of white.
        /// </summary>
        public virtual void Draw(Color color)
        {
            Globals.spriteBatch.Draw(myModel, new Rectangle((int)pos.X, (int)pos.Y, (int)dims.X, (int)dims.Y),
                                null, color, rot, new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), spriteEffect, 0f);
            DrawToolTip(Vector2.Zero);
        }

        /// <summary>
        /// screenShift moves only where the sprite is drawn, not pos, and is passed on to the
        /// tooltip step.
        /// </summary>
        public virtual void Draw(Vector2 screenShift)
        {
            Globals.spriteBatch.Draw(myModel, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y), (int)dims.X, (int)dims.Y),
                                null, Color.White, rot, new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), spriteEffect, 0f);
            DrawToolTip(screenShift);
        }

        public virtual void Draw(Vector2 screenShift, Color color)
        {
            Globals.spriteBatch.Draw(myModel, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y), (int)dims.X, (int)dims.Y),
                                null, color, rot, new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), spriteEffect, 0f);
            DrawToolTip(screenShift);
        }

        /// <summary>
        /// The caller's origin, in texture pixels, replaces the texture centre, so that point of
        /// the texture lands on pos + screenShift.
        /// </summary>
        public virtual void Draw(Vector2 screenShift, Vector2 origin, Color color)
        {
            Globals.spriteBatch.Draw(myModel, new Rectangle((int)(pos.X + screenShift.X), (int)(pos.Y + screenShift.Y), (int)dims.X, (int)dims.Y),
                                null, color, rot, origin, spriteEffect, 0f);
            DrawToolTip(screenShift);
        }

        /// <summary>
        /// Draws the texture centred at DRAWPOS + OFFSET, ignoring pos, and skips the tooltip step
        /// that the Draw overloads run.
        /// </summary>
        public virtual void DrawAt(Vector2 DRAWPOS, Vector2 OFFSET, Color color)
        {
            Globals.spriteBatch.Draw(myModel, new Rectangle((int)(DRAWPOS.X + OFFSET.X), (int)(DRAWPOS.Y + OFFSET.Y), (int)dims.X, (int)dims.Y),
                                null, color, rot, new Vector2(myModel.Bounds.Width / 2, myModel.Bounds.Height / 2), spriteEffect, 0f);
        }
        #endregion
    }
    
    /// <summary>
    /// A popup list of text buttons over a solid background sprite; it draws only while open, and a
    /// fresh left click outside the background closes it. Its Update and Draw replace the base ones
    /// without calling them, so Basic2d's flip and tooltip handling do not run for the menu.
    /// </summary>
    public class RightClickMenu : Basic2d
    {
        protected bool open;
        protected Basic2d background;
        protected SpriteFont font;
        /// <summary>
        /// Each option's Dims drives the layout in SetPosition; the Options property hands out this
        /// same list.
        /// </summary>
        protected List<ObjectTextButton> options = new List<ObjectTextButton>();

        /// <summary>
        /// Sets the menu's own size to 150 by 20 and gives the background that size until
        /// SetPosition resizes it.
        /// </summary>
        public RightClickMenu()
        {
            dims = new Vector2(150, 20);
            background = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"),
                new Vector2(0, 0), new Vector2(dims.X, dims.Y));
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
        }

        #region Properties

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public List<ObjectTextButton> Options
        {
            get { return options; }
            set { options = value; }
        }

        #endregion

        #region Main Functions

        /// <summary>
        /// Options are updated with zero offset, matching the screen-coordinate positions
        /// SetPosition gives them. A press counts only on the frame the left button goes from not
        /// pressed to pressed; such a click outside the background closes the menu, while one on
        /// the background leaves it open.
        /// </summary>
        public override void Update(Vector2 OFFSET)
        {
            for (int i = 0; i < options.Count; i++)
            {
                options[i].Update(Vector2.Zero);
            }

            if (Globals.mouse.New.LeftButton == ButtonState.Pressed && Globals.mouse.Old.LeftButton != ButtonState.Pressed)
            {
                if (!background.Picking2d(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y), new Vector2(0, 0)))
                {
                    open = false;
                }
            }
        }

        /// <summary>
        /// Needs at least one option, as options[0] supplies the width and row height. The
        /// background gets one row per option with its top-left corner 10 pixels right of
        /// firstMousePos, and options stack from its top. Example: three 150 by 20 options and
        /// firstMousePos (200,300) give background size (150,60) at centre (285,330) and option
        /// centres at Y 310, 330 and 350.
        /// </summary>
        public void SetPosition()
        {
            background.Dims = new Vector2(options[0].Dims.X, options[0].Dims.Y * options.Count);
            background.Pos = new Vector2(Globals.mouse.firstMousePos.X + background.Dims.X / 2.0f + 10,
                                        Globals.mouse.firstMousePos.Y + background.Dims.Y / 2.0f);

            for (int i = 0; i < options.Count; i++)
            {
                options[i].Pos = new Vector2(background.Pos.X, options[i].Dims.Y * i + background.Pos.Y - background.Dims.Y / 2.0f + options[i].Dims.Y / 2.0f);
            }
        }

        /// <summary>
        /// Opens the menu and hands info to every option's ObjectHolder. The menu's own pos goes
        /// beside the mouse, moved up so its bottom meets the screen edge when the mouse is within
        /// dims.Y of the bottom; Draw uses the background and option positions from SetPosition,
        /// not this pos.
        /// </summary>
        public void OpenMenu(int currentRow, object info)
        {
            open = true;

            if (Globals.mouse.newMousePos.Y + dims.Y > Globals.screenHeight)
            {
                pos = new Vector2(Globals.mouse.newMousePos.X + dims.X / 2.0f + 10, Globals.screenHeight - dims.Y / 2.0f);
            }

            else
            {
                pos = new Vector2(Globals.mouse.newMousePos.X + dims.X / 2.0f + 10, Globals.mouse.newMousePos.Y + dims.Y / 2.0f);
            }

            for (int i = 0; i < options.Count; i++)
            {
                options[i].ObjectHolder = info;
            }
        }

        #endregion
        
        #region Draw Functions

        /// <summary>
        /// Draws nothing while closed; the background, tinted WhiteSmoke, is submitted before the
        /// options.
        /// </summary>
        public override void Draw()
        {
            if (open)
            {
                background.Draw(Color.WhiteSmoke);

                for (int i = 0; i < options.Count; i++)
                {
                    options[i].Draw(Vector2.Zero);
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Pairs a string with a float weight; nothing here checks or normalises the weight.
    /// </summary>
    public class WeightedItem
    {
        public string item;
        public float weight;

        public WeightedItem(string ITEM, float WEIGHT)
        {
            item = ITEM;
            weight = WEIGHT;
        }
    }

    /// <summary>
    /// A Basic2d whose drawing picks, in order, a queued Animate animation, the current
    /// FrameAnimation when frame animations are on and it has frames, or the plain draw tinted by
    /// color. Draw(Color) is not overridden, so calling it draws the plain texture and bypasses
    /// animations.
    /// </summary>
    public class Animated2d : Basic2d
    {
        protected Animate myAnimate;
        public Color color;

        /// <summary>
        /// When frameAnimations is true, currentAnimation must be a valid index into
        /// frameAnimationList, since Update and the draw overloads read that element directly.
        /// </summary>
        protected bool frameAnimations;
        protected List<FrameAnimation> frameAnimationList = new List<FrameAnimation>();
        protected int currentAnimation = 0;

        public Animated2d()
        {
            myAnimate = new Animate();
            color = Color.White;
        }

        /// <summary>
        /// Copies texture, position, size, frame size, rotation, active flag and tint; the frame
        /// animation list, flip setting, tooltip and bounding size are not taken over, and the copy
        /// gets a new Animate of its own.
        /// </summary>
        public Animated2d(Animated2d copy)
        {
            myModel = copy.myModel;
            pos = new Vector2(copy.Pos.X, copy.Pos.Y);
            dims = new Vector2(copy.Dims.X, copy.Dims.Y);
            frameSize = new Vector2(copy.FrameSize.X, copy.FrameSize.Y);
            rot = copy.Rot;
            active = copy.Active;
            color = copy.color;
            myAnimate = new Animate();
        }

        /// <summary>
        /// Unlike the Basic2d constructors, these constructors leave boundingDims at zero;
        /// frameSize equals dims unless given separately, and the tint defaults to white.
        /// </summary>
        public Animated2d(Texture2D model, Vector2 p, Vector2 d)
        {
            myModel = model;
            active = true;
            pos = new Vector2(p.X, p.Y);
            dims = new Vector2(d.X, d.Y);
            frameSize = new Vector2(d.X, d.Y);
            rot = 0;
            color = Color.White;
            myAnimate = new Animate();
        }

        public Animated2d(Texture2D model, Vector2 p, Vector2 d, Color c)
        {
            myModel = model;
            active = true;
            pos = new Vector2(p.X, p.Y);
            dims = new Vector2(d.X, d.Y);
            frameSize = new Vector2(d.X, d.Y);
            rot = 0;
            color = c;
            myAnimate = new Animate();
        }

        /// <summary>
        /// f sets the size of one frame independently of the drawn size dims.
        /// </summary>
        public Animated2d(Texture2D model, Vector2 p, Vector2 d, Vector2 f, Color c)
        {
            myModel = model;
            active = true;
            pos = new Vector2(p.X, p.Y);
            dims = new Vector2(d.X, d.Y);
            frameSize = f;
            rot = 0;
            color = c;
            myAnimate = new Animate();
        }

        #region Properties

        public bool FrameAnimations
        {
            get { return frameAnimations; }
            set { frameAnimations = value; }
        }

        public int CurrentAnimation
        {
            get { return currentAnimation; }
            set { currentAnimation = value; }
        }

        public Animate MyAnimate
        {
            get { return myAnimate; }
        }

        public Vector2 FrameSize
        {
            get { return frameSize; }
            set { frameSize = value; }
        }

        public List<FrameAnimation> FrameAnimationList
        {
            get { return frameAnimationList; }
            set { frameAnimationList = value; }
        }

        #endregion

        #region Main Functions

        /// <summary>
        /// Advances the current frame animation before the base step computes the sprite effect and
        /// tooltip state.
        /// </summary>
        public override void Update(Vector2 OFFSET)
        {
            if (frameAnimations)
            {
                frameAnimationList[currentAnimation].Update();
            }

            base.Update(OFFSET);

        }

        /// <summary>
        /// Appends a default animation built from frameSize and turns frame animations on.
        /// currentAnimation becomes 0, so if the list already held animations, the first existing
        /// one is current rather than the one just added.
        /// </summary>
        public virtual void SetAnimation()
        {
            frameAnimationList.Add(new FrameAnimation(new Vector2(frameSize.X, frameSize.Y), 
                                                    new Vector2(1,1), new Vector2(0, 0), 1, 100));

            frameAnimations = true;
            currentAnimation = 0;
        }

        #endregion

        #region Draw Functions

        /// <summary>
        /// The queued-animation branch receives this object and the sprite effect but runs no
        /// tooltip step; the frame branch draws with the color field and then the tooltip;
        /// otherwise the base draw uses color.
        /// </summary>
        public override void Draw()
        {

            if (myAnimate.animationQueue.Count > 0)
            {
                myAnimate.Draw(this, spriteEffect);
            }

            else if (frameAnimations && frameAnimationList[currentAnimation].Frames > 0)
            {
                frameAnimationList[currentAnimation].Draw(myModel, dims, frameSize, Vector2.Zero, pos, rot, color, spriteEffect);
                DrawToolTip(Vector2.Zero);
            }

            else
            {
                base.Draw(color);
            }
        }

        /// <summary>
        /// Same choice as Draw(), but screenShift reaches the frame animation and the base draw;
        /// the queued animation is given no shift.
        /// </summary>
        public override void Draw(Vector2 screenShift)
        {

            if (myAnimate.animationQueue.Count > 0)
            {
                myAnimate.Draw(this, spriteEffect);
            }

            else if (frameAnimations && frameAnimationList[currentAnimation].Frames > 0)
            {
                frameAnimationList[currentAnimation].Draw(myModel, dims, frameSize, screenShift, pos, rot, color, spriteEffect);
                DrawToolTip(screenShift);
            }

            else
            {
                base.Draw(screenShift, color);
            }
        }

        /// <summary>
        /// As the screenShift overload, with c replacing the color field in the frame and plain
        /// branches.
        /// </summary>
        public override void Draw(Vector2 screenShift, Color c)
        {

            if (myAnimate.animationQueue.Count > 0)
            {
                myAnimate.Draw(this, spriteEffect);
            }

            else if (frameAnimations && frameAnimationList[currentAnimation].Frames > 0)
            {
                frameAnimationList[currentAnimation].Draw(myModel, dims, frameSize, screenShift, pos, rot, c, spriteEffect);
                DrawToolTip(screenShift);
            }

            else
            {
                base.Draw(screenShift, c);
            }
        }

        /// <summary>
        /// Passes origin to the frame animation and the base draw; here the frame branch runs no
        /// tooltip step, though the base draw does.
        /// </summary>
        public override void Draw(Vector2 screenShift, Vector2 origin, Color c)
        {

            if (myAnimate.animationQueue.Count > 0)
            {
                myAnimate.Draw(this, spriteEffect);
            }

            else if (frameAnimations && frameAnimationList[currentAnimation].Frames > 0)
            {
                frameAnimationList[currentAnimation].Draw(myModel, dims, frameSize, screenShift, pos, rot, c, spriteEffect, origin);
            }

            else
            {
                base.Draw(screenShift, origin, c);
            }
        }
        #endregion
    }
}
