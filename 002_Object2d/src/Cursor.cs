/*
 * Wraps a Basic2d sprite that keeps the offset given at construction and exposes its position
 * through a plain get/set Pos override.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class Cursor : Basic2d
    {
        private Vector2 offset;

        public Cursor(Texture2D model, Vector2 p, Vector2 d, Vector2 OFFSET)
            : base(model, p, d)
        {
            offset = OFFSET;
        }

        public override Vector2 Pos 
        { 
            get { return pos; } 
            set { pos = value; } 
        }
    }
}
