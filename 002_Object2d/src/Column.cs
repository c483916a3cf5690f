using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Object2d
{
    /// <summary>
    /// Allows you to easily write a list of text with the same spacing between lines
    /// </summary>
    public class Column
    {
        // Members ---------------------------
        protected Vector2 dims; // Height between lines
        protected Vector2 pos; // Position where top line starts
        protected SpriteFont font; // Font that holds characters in a dictionary
        protected List<string> h = new List<string>(); // A list of the writen words/phrases
        protected Basic2d hover; // Basically a box that comes up when a line is picked
        // Members ---------------------------
        
        // Constructors ---------------------------
        /// <summary>
        /// Basic list that uses a standard hover and height
        /// </summary>
        public Column()
        {
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            dims = new Vector2(60, 60);
            hover = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Shade"), new Vector2(0, 0), new Vector2(this.dims.X, this.dims.Y));
        }

        /// <summary>
        /// Basic list that uses a standard hover
        /// </summary>
        /// <param name="W">Width of each line</param>
        /// <param name="H">Height between each line</param>
        public Column(int W, int H)
        {
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            dims.X = W;
            dims.Y = H;
            hover = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\Shade"), new Vector2(240, 100), new Vector2(this.dims.X, this.dims.Y));
        }
        // Constructors ---------------------------

        // Properties ---------------------------
        public List<string> Rows
        {
            get
            {
                return h;
            }
            set
            {
                h = (List<string>)value;
            }
        }
        // Properties ---------------------------

        // Functions ---------------------------
        public virtual void Update()
        {

        }

        public virtual void Draw(Vector2 offset)
        {
            for (int i = 0; i < this.h.Count; i++)
            {
                Globals.spriteBatch.DrawString(font, h[i], new Vector2(offset.X + 2, dims.Y * i + offset.Y + 2), Color.Black, 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Draws the list with given offset and color.
        /// </summary>
        /// <param name="offset">Offsets the entier column by this amount</param>
        /// <param name="color">The color of the text</param>
        public virtual void Draw(Vector2 offset, Color color)
        {
            for (int i = 0; i < this.h.Count; i++)
            {
                Globals.spriteBatch.DrawString(font, h[i], new Vector2(offset.X + 2, dims.Y * i + offset.Y + 2), color, 0.0f, new Vector2(0.0f, 0.0f), 1.0f, SpriteEffects.None, 0.0f);
            }
        }
        // Functions ---------------------------
    }
}
