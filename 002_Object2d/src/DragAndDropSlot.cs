/*
 * A slot sprite that holds at most one DragAndDropButton and shows a lock icon when locked. On an
 * unlocked slot holding an item, a fresh right-button press inside the slot calls ToggleUsed on
 * the item and clears the slot. Drawing places the item at the slot's position above the slot
 * sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;

namespace Object2d
{
    public class DragAndDropSlot : Animated2d
    {
        #region <<VARIABLES>>
        //********************//
        //*****VARIABLES*****//
        //******************//

        public bool locked;

        private Animated2d lockIndicator;

        public DragAndDropButton item;

        private PassObject Return;
        #endregion

        public DragAndDropSlot(Texture2D MODEL, Vector2 POS, Vector2 DIMS, Vector2 FRAME, Color C, bool LOCKED)
            : base(MODEL, POS, DIMS, FRAME, C)
        {
            locked = LOCKED;
            // The lock icon is centered on the slot position at a fixed 60x60 size.
            lockIndicator = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\Locked"), POS, new Vector2(60, 60), new Vector2(128, 128), Color.White);

        }

        public virtual void Update(Vector2 OFFSET)
        {
            if (item != null && !locked)
            {
                bool test;
                // A New state of pressed with an Old state of released means the press began this
                // frame, so holding the button acts only once.
                if (Globals.mouse.New.RightButton == ButtonState.Pressed && Globals.mouse.Old.RightButton == ButtonState.Released)
                    test = !Picking2d(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y), OFFSET);
                else
                    test = true;
                // test is false only for a press inside the slot, so clicks outside leave the item
                // in place.
                if (!test)
                {
                    item.ToggleUsed();
                    item = null;
                }
            }
            // The base update runs every frame, even when the slot is locked or empty.
            base.Update(OFFSET);
        }

        public virtual void Draw(Vector2 OFFSET)
        {
            if (item != null) 
            {
                base.Draw(OFFSET);
            }
            else 
            {
                base.Draw(OFFSET);
            }

            if (item != null)
            {
                // The item is drawn after the slot at the slot's pos, so it appears on top.
                item.DrawAt(pos, OFFSET, Color.White);
            }

            if (locked)
            {
                lockIndicator.Draw(OFFSET);
            }
        }
    }
}
