using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace Object2d
{
    /// <summary>
    /// Used to display a list of items (with text) that can be scrolled and picked.
    /// A favorite of the masses, and used in many editing screens.
    /// </summary>
    public class VisualList : Column
    {
        // Memebers ---------------------------------
        protected int height; // The index that we cut the list off at visually
        protected Basic2d menuBG; // The background image
        protected Vector2 menuPos; // The position of the menu
        protected Vector2 menuDims; // Dimensions of the menu on the screen
        protected Vector2 scroll; // The scroll value
        protected SelectableTextButton selected; // The selected item
        protected RightClickMenu rightClickMenu; // Right click menu with move and delete options
        protected bool menu = false;
        protected List<SelectableTextButton> rows = new List<SelectableTextButton>(); // The rows that contain the data

        // Members ---------------------------------

        // Constructors ---------------------------------
        public VisualList()
        {
            height = 5;
            menuDims = new Vector2(200, 400);
            scroll = Vector2.Zero;
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            hover = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Shade"), new Vector2(0, 0), new Vector2(this.dims.X, this.dims.Y));            menuBG = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(0, 0), new Vector2(200, 400));
            rightClickMenu = new RightClickMenu();
            rightClickMenu.Options.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(200, 200), new Vector2(150, 40), new Vector2(150, 40), new PassObject(MoveUp), font, "Move Up", Color.Black, null));
            rightClickMenu.Options.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(200, 200), new Vector2(150, 40), new Vector2(150, 40), new PassObject(MoveDown), font, "Move Down", Color.Black, null));
            rightClickMenu.Options.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(200, 200), new Vector2(150, 40), new Vector2(150, 40), new PassObject(Delete), font, "Delete", Color.Black, null));
            selected = null;

        }

        /// <summary>
        /// Used to create a visual list, sets its shape and position.
        /// </summary>
        /// <param name="POS">Position</param>
        /// <param name="DIMS">The dimensions in pixels</param>
        /// <param name="ITEMSSHOWING">How many items are visually stopped being seen</param>
        public VisualList(Vector2 POS, Vector2 DIMS, int ITEMSSHOWING)
        {
            height = ITEMSSHOWING;
            menuDims = new Vector2(200, 400);
            scroll = Vector2.Zero;
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            pos =  new Vector2(POS.X, POS.Y);
            dims = new Vector2(DIMS.X, DIMS.Y);
            hover = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Shade"), new Vector2(0, 0), new Vector2(this.dims.X, this.dims.Y));
            rightClickMenu = new RightClickMenu();
            rightClickMenu.Options.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(200, 200), new Vector2(150, 40), new Vector2(150, 40), new PassObject(MoveUp), font, "Move Up", Color.Black, null));
            rightClickMenu.Options.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(200, 200), new Vector2(150, 40), new Vector2(150, 40), new PassObject(MoveDown), font, "Move Down", Color.Black, null));
            rightClickMenu.Options.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(200, 200), new Vector2(150, 40), new Vector2(150, 40), new PassObject(Delete), font, "Delete", Color.Black, null));
            if (rows.Count > 0)
            {
                menuBG = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(0, 0), new Vector2(rows[0].Dims.X + 4, rows.Count * rows[0].Dims.Y + 4));
            }
            else
            {
                menuBG = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Solid"), new Vector2(0, 0), new Vector2(204, 4));
            }
            selected = null;

        }
        // Constructors ---------------------------------

        // Properties ---------------------------------
        public SelectableTextButton Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
            }
        }

        public List<SelectableTextButton> Rows
        {
            get
            {
                return rows;
            }
            set
            {
                rows = (List<SelectableTextButton>)value;
            }
        }
        // Properties ---------------------------------

        // Functions ---------------------------------
        /// <summary>
        /// Updates all the parts of the list, checks for right clicking and scrolling
        /// </summary>
        /// <param name="offset">Used for multiple lists, and moving them all by some amount</param>
        public virtual void Update(Vector2 offset)
        {
            //Updates all the parts of the list, checks for right clicking and scrolling
            if (Globals.mouse.New.RightButton == ButtonState.Pressed &&
                Globals.mouse.Old.RightButton != ButtonState.Pressed)
            {
                rightClickMenu.Open = false;
                for (int i = 0; i < rows.Count; i++)
                {
                    if (rows[i].Hover(offset + scroll + new Vector2(0, i * dims.Y)))
                    {
                        rightClickMenu.OpenMenu(i, rows[i]);
                        Globals.firstMouse = Globals.newMouse;
                        Globals.mouse.SetFirst();
                        rightClickMenu.SetPosition();
                        break;
                    }
                }

            }
            if (Globals.mouse.New.LeftButton == ButtonState.Pressed && Globals.touchType == "swipe" && menuBG.Picking2d(new Vector2(Globals.mouse.firstMousePos.X, Globals.mouse.firstMousePos.Y), offset))
            {
                scroll.Y += Globals.mouse.newMousePos.Y - Globals.mouse.oldMousePos.Y;
            }
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Update(offset + scroll + new Vector2(0, i * dims.Y));
            }
            if (rightClickMenu.Open == true)
            {
                rightClickMenu.Update(Vector2.Zero);
            }
        }

        /// <summary>
        /// Adds a row to the visual list
        /// </summary>
        /// <param name="TEXT">Text of the row</param>
        public virtual void AddRow(Texture2D MYMODEL, Vector2 FRAME, SpriteFont FONT, string TEXT, Color COLOR)
        {
            rows.Add(new SelectableTextButton(MYMODEL, new Vector2(pos.X + (dims.X) / 2, pos.Y + (dims.Y) / 2), new Vector2(dims.X, dims.Y), FRAME, new PassObject(SelectButton), font, TEXT, COLOR));
            int shade = 4;
            menuBG.Dims = new Vector2(rows[0].Dims.X + shade, Math.Min(rows.Count, height) * rows[0].Dims.Y + shade);
            menuBG.Pos = new Vector2(pos.X + (menuBG.Dims.X - shade) / 2, pos.Y + (menuBG.Dims.Y - shade) / 2);
        }

        /// <summary>
        /// function that gets passed to the rows commandSet so when they are clicked they know what to do
        /// typically this is set to the rows isSelected property
        /// </summary>
        /// <param name="info">Gets cast to a selecatble text buttom</param>
        public virtual void SelectButton(Object info)
        {
            selected = (SelectableTextButton)info;
        }

        /// <summary>
        /// Moves info up in the list
        /// </summary>
        /// <param name="info">Must be castable to a SelectableTextButton</param>
        public virtual void MoveUp(Object info)
        {
            rightClickMenu.Open = false;
            SelectableTextButton t = (SelectableTextButton)info;
            // can't move it up because it's the first one
            if (t == rows[0])
            {
                return;
            }
            for (int i = 1; i < rows.Count; i++)
            {
                if (t == rows[i])
                {
                    rows[i] = rows[i - 1];
                    rows[i - 1] = t;
                    break;
                }
            }

        }

        /// <summary>
        /// Moves info down 1 in the list (if it isn't at the end)
        /// </summary>
        /// <param name="info">Must be castable to a SelectableTextButton</param>
        public virtual void MoveDown(Object info)
        {
            rightClickMenu.Open = false;
            SelectableTextButton t = (SelectableTextButton)info;
            // can't move it down because it's the last one
            if (t == rows[rows.Count - 1])
            {
                return;
            }
            for (int i = 0; i < rows.Count - 1; i++)
            {
                if (t == rows[i])
                {
                    rows[i] = rows[i + 1];
                    rows[i + 1] = t;
                    break;
                }
            }
        }

        /// <summary>
        /// deletes t from the grid
        /// </summary>
        /// <param name="info">Must be castable to a SelectableTextButton</param>
        public virtual void Delete(Object info)
        {
            rightClickMenu.Open = false;
            SelectableTextButton t = (SelectableTextButton)info;
            rows.Remove(t);
            if (selected == t) selected = null;
            int shade = 4;
            menuBG.Dims = rows.Count > 0 ? new Vector2(rows[0].Dims.X + shade, Math.Min(rows.Count, height) * rows[0].Dims.Y + shade) : new Vector2(menuBG.Dims.X, shade);
            menuBG.Pos = new Vector2(pos.X + (menuBG.Dims.X - shade) / 2, pos.Y + (menuBG.Dims.Y - shade) / 2);
        }

        /// <summary>
        /// Replacement for picking2d. When the scrollable menu is used, 
        /// the pieces button will no longer be hidden from behind the menu.
        /// </summary>
        /// <param name="POS">the position of the rows button</param>
        /// <param name="DIMS">the dimensions of the rows button</param>
        /// <param name="SCROLL">the visual scroll of the grid</param>
        /// <param name="offset">the offset of the list</param>
        /// <returns>True if all corners of the button are inside the background</returns>
        public virtual bool CheckAgainstBackground(Vector2 POS, Vector2 DIMS, Vector2 SCROLL, Vector2 offset)
        {
            Vector2 tl = new Vector2(POS.X - DIMS.X / 2 + offset.X + SCROLL.X, POS.Y - DIMS.Y / 2 + SCROLL.Y + offset.Y);
            Vector2 bl = new Vector2(POS.X - DIMS.X / 2 + offset.X + SCROLL.X, POS.Y + DIMS.Y / 2 + offset.Y + SCROLL.Y);
            Vector2 br = new Vector2(POS.X + DIMS.X / 2 + offset.X + SCROLL.X, POS.Y + DIMS.Y / 2 + offset.Y + SCROLL.Y);
            Vector2 tr = new Vector2(POS.X + DIMS.X / 2 + offset.X + SCROLL.X, POS.Y - DIMS.Y / 2 + offset.Y + SCROLL.Y);
            if (menuBG.Picking2d(tl, offset) && menuBG.Picking2d(bl, offset) && menuBG.Picking2d(br, offset) && menuBG.Picking2d(tr, offset))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Selects the one that matches the passed string
        /// </summary>
        /// <param name="SELECTED">Row name</param>
        /// <returns>If a row was found</returns>
        public virtual bool Select(string SELECTED)
        {
            for (int i = 0; i < this.rows.Count; i++)
            {
                if (rows[i].Text == SELECTED)
                {
                    Selected = rows[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draw the visual list
        /// </summary>
        /// <param name="offset">Used to move the list by some amount</param>
        public override void Draw(Vector2 offset)
        {
            menuBG.Draw(offset, Color.Gray);
            for (int i = 0; i < rows.Count; i++)
            {
                if (selected == rows[i])
                {
                    if (this.CheckAgainstBackground(rows[i].Pos + new Vector2(0, i * dims.Y), rows[i].Dims, scroll, offset))
                    {
                        rows[i].Draw(offset + scroll + new Vector2(0, i * dims.Y), Color.Red);
                    }
                }
                else
                {
                    if (this.CheckAgainstBackground(rows[i].Pos + new Vector2(0, i * dims.Y), rows[i].Dims, scroll, offset))
                    {
                        rows[i].Draw(offset + scroll + new Vector2(0, i * dims.Y));
                    }
                }
            }
            rightClickMenu.Draw();
        }

        // Functions ---------------------------------
    }
}
