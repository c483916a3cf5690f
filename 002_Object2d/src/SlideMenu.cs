/*
 * Provides a drop-down panel that slides between start (240, −100) and moveTo (240, 150) at 40
 * units per Update; active 1 means open. Update checks for touches to set Globals.uiTouched, picks
 * a target from active and steps toward it. It then stores offset, the distance moved from start,
 * and updates options only once the panel has stopped. Draw shows the background away from start,
 * then the options, then the menu button. Background, options and hit tests are all shifted by
 * offset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class SlideMenu
    {
        protected Vector2 pos;
        /// <summary>
        /// Everything attached to the panel is laid out at start and shifted by offset when updated
        /// or drawn.
        /// </summary>
        protected Vector2 start, moveTo, offset, tempTarget;

        protected float speed;
        /// <summary>
        /// Only the values 0 (closed) and 1 (open) are expected.
        /// </summary>
        protected int active = 0;

        protected bool moving = false;
        protected bool touched = false;

        protected Basic2d bkg;

        protected Button2d menuButton;

        protected List<Button2d> optionList = new List<Button2d>();

        public SlideMenu()
        {
            active = 0;

            speed = 40f;
            start = new Vector2(240f, -100f);
            moveTo = new Vector2(240f, 150f);
            pos = new Vector2(start.X, start.Y);

            // The 480×300 background is created at the start position.
            bkg = new Basic2d(
                Globals.content.Load<Texture2D>("2d\\Misc\\shade"),
                new Vector2(pos.X, pos.Y), new Vector2(480, 300));
        }

        public bool Touched { get { return touched; } }
        public int Active { get { return active; } set { active = value; } }
        public Basic2d Bkg { get { return bkg; } set { bkg = value; } }

        public Vector2 Offset { get { return offset; } }

        public virtual void Update()
        {
            touched = TouchedUpdate();
            // Globals.uiTouched is only set to true here, never cleared.
            if (touched) { Globals.uiTouched = touched; }

            if (active == 1)
            {
                tempTarget = moveTo;
            }
            else
            {
                tempTarget = start;
            }

            // Exact equality works because RadialMovement clamps the last step so that it lands on
            // the target.
            if (pos != tempTarget)
            {
                RadialMovement(tempTarget);

                moving = true;
            }
            else { moving = false; }

            offset = pos - start;

            OptionListUpdate();
        }

        public virtual void Close()
        {
            if (Active != 0) { Active = 0; }

            // A global tooltip that belongs to one of the options is cleared, so it won't linger
            // after the menu closes.
            for (int c = 0; c < optionList.Count; c++)
            {
                if (Globals.activeToolTip == optionList[c].toolTip)
                {
                    Globals.activeToolTip = null;
                }
            }
        }

        public void FlopActive()
        {
            // 1 − active swaps 0 and 1.
            active = 1 - active;
        }

        public virtual void OptionListUpdate()
        {
            for (int c = 0; c < optionList.Count; c++)
            {
                // Options update while the menu is open, or when an option is pressed, and only
                // once the panel has stopped at this frame's target.
                if ((active == 1 || optionList[c].IsPressed) && pos == tempTarget)
                {
                    optionList[c].Update(offset);
                }
            }
        }

        public virtual bool TouchedUpdate()
        {
            // The menu button sits at a fixed screen spot, so it is updated and drawn with a zero
            // offset.
            if (menuButton != null) 
            { menuButton.Update(Vector2.Zero); }

            // A touch counts when the mouse is down this frame or the last one, over the
            // background while the menu is open; a press that began on the menu button also
            // counts.
            if (((Globals.mouse.New.LeftButton == ButtonState.Pressed ||
                   Globals.mouse.Old.LeftButton == ButtonState.Pressed) &&
                   bkg.Picking2d(new Vector2(Globals.mouse.newMousePos.X,
                   Globals.mouse.newMousePos.Y), offset) && active == 1) ||
                   (menuButton != null && menuButton.Picking2d(
                   new Vector2(Globals.mouse.firstMousePos.X,
                   Globals.mouse.firstMousePos.Y))))
            {
                return true;
            }
            else { return false; }
        }

        public virtual void ActivateButtonDraw()
        {
            if (menuButton != null) 
            { menuButton.Draw(Vector2.Zero); }
        }

        public virtual void ActivateMenu()
        {
            FlopActive();
        }

        /// <summary>
        /// Moves one step toward target: the longer axis moves by speed and the shorter axis moves
        /// in proportion, so the path is a straight line. From (240, −100) to (240, 150), six steps
        /// of 40 reach 140, and the seventh step is cut to 10.
        /// </summary>
        public void RadialMovement(Vector2 target)
        {
            Vector2 end = target;
            Vector2 pos2 = pos;

            float deltaX = end.X - pos2.X;
            float deltaY = end.Y - pos2.Y;

            float posX = 0, posY = 0;

            if (Math.Abs(deltaX) > Math.Abs(deltaY))
            {
                posX = (deltaX / Math.Abs(deltaX)) * speed;
                posY = (deltaY / Math.Abs(deltaX)) * speed;
            }
            else if (Math.Abs(deltaX) < Math.Abs(deltaY))
            {
                posY = (deltaY / Math.Abs(deltaY)) * speed;
                posX = (deltaX / Math.Abs(deltaY)) * speed;
            }
            else
            {
                // Equal, non-zero deltas move both axes by speed; a zero delta means the panel is
                // already there, and it doesn't move.
                if (deltaY != 0)
                {
                    posY = (deltaY / Math.Abs(deltaY)) * speed;
                    posX = (deltaX / Math.Abs(deltaY)) * speed;
                }
                else
                {
                    posY = 0;
                    posX = 0;
                }
            }

            // Each axis is capped at its remaining distance so the final step lands exactly on the
            // target.
            if (Math.Abs(posX) > Math.Abs(deltaX))
            {
                posX = deltaX;
            }
            if (Math.Abs(posY) > Math.Abs(deltaY))
            {
                posY = deltaY;
            }

            pos.X += posX;
            pos.Y += posY;
        }

        public virtual void DrawOptionList()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                // Options show once the panel has left start, or while an option is pressed.
                if (pos != start || optionList[i].IsPressed)
                {
                    optionList[i].Draw(offset);
                }
            }
        }

        public virtual void Open()
        {
            if (Active != 1)
            {
                Active = 1;
            }
        }

        public virtual void Draw()
        {
            if (pos != start)
            {
                bkg.Draw(offset);
            }

            DrawOptionList();

            ActivateButtonDraw();
        }
    }
}
