/*
 * Provides a button that can be dragged onto DragAndDropSlot targets. Update runs once per frame:
 * a press that starts over the button begins a drag, and later frames hand off to DraggingUpdate,
 * which follows the mouse. On release, the button drops into each unlocked slot under the cursor
 * and evicts that slot's previous item. The flag used and the inherited active flag always hold
 * opposite values, so a placed button can't be dragged again until it is evicted.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class DragAndDropButton : Button2d
    {
        /// <summary>
        /// highlighted records whether the most recent mouse release happened over the button; used
        /// means the button currently sits in a slot.
        /// </summary>
        public bool dragging, used, highlighted;
        public int id;

        private Vector2 dragPos;

        private Animated2d lockIndicator;

        public DragAndDropButton(Texture2D model, Vector2 p,
            Vector2 d, Vector2 FRAME, ButtonClick action, Color c, 
        int ID)
            : base(model, p, d, FRAME, action, c)
        {
            id = ID;

            used = false;
            dragging = false;
            dragPos = Vector2.Zero;
        }

        public virtual void Update(Vector2 screenShift,
            List<DragAndDropSlot> SLOTS)
        {
            // A release edge is the mouse up this frame and down in the previous frame; every such
            // release either sets or clears the highlight.
            if (Globals.mouse.New.LeftButton == ButtonState.Released &&
                Globals.mouse.Old.LeftButton == ButtonState.Pressed &&
                Hover(screenShift))
            {
                highlighted = true;
            }
            else if (Globals.mouse.New.LeftButton == ButtonState.Released &&
                Globals.mouse.Old.LeftButton == ButtonState.Pressed &&
                !Hover(screenShift))
            {
                highlighted = false;
            }

            // A drag starts only on the press edge, and because of the else, DraggingUpdate first
            // runs on the following frame.
            if (Globals.mouse.New.LeftButton == ButtonState.Pressed &&
                Globals.mouse.Old.LeftButton != ButtonState.Pressed &&
                Hover(screenShift) && !dragging && !used)
            {
                dragging = true;
            }
            else if (dragging && !used)
            {
                DraggingUpdate(screenShift, SLOTS);
            }

            base.Update(screenShift);
        }

        /// <summary>
        /// With an empty body, calling CallDelegate on this button runs no action.
        /// </summary>
        public override void CallDelegate()
        {
        }

        public void DraggingUpdate(Vector2 OFFSET,
            List<DragAndDropSlot> SLOTS)
        {
            // The ghost position tracks the mouse every frame while dragging.
            dragPos = new Vector2(Globals.mouse.newMousePos.X,
                Globals.mouse.newMousePos.Y);

            if (Globals.mouse.New.LeftButton ==
                ButtonState.Released &&
                Globals.mouse.Old.LeftButton !=
                ButtonState.Released)
            {
                // The loop doesn't stop at the first hit, so ToggleUsed runs once for each
                // unlocked slot under the cursor.
                for (int c = 0; c < SLOTS.Count; c++)
                {
                    if (SLOTS[c].Picking2d(
                        new Vector2(
                        Globals.mouse.newMousePos.X,
                        Globals.mouse.newMousePos.Y), OFFSET) &&
                        !SLOTS[c].locked)
                    {
                        // The evicted item gets ToggleUsed, which makes it active and draggable
                        // again.
                        if (SLOTS[c].item != null)
                        {
                            SLOTS[c].item.ToggleUsed();
                            SLOTS[c].item = null;
                        }

                        SLOTS[c].item = this;
                        ToggleUsed();
                    }
                }

                // The drag ends on release whether or not any slot was hit.
                dragging = false;
                dragPos = Vector2.Zero;
            }
        }

        /// <summary>
        /// Flips used and sets active to its opposite.
        /// </summary>
        public void ToggleUsed()
        {
            if (used)
            {
                used = false;
                active = true;
            }
            else
            {
                used = true;
                active = false;
            }
        }

        public virtual void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);

            // The Zero check skips the frame on which dragging has just begun, before
            // DraggingUpdate has set dragPos.
            if (dragging && dragPos != Vector2.Zero)
            {
                base.DrawAt(dragPos, Vector2.Zero, Color.Blue);
            }
        }
    }
}
