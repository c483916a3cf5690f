/*
 * Animates a sprite that pulses in size and spins about its center, driven by the animation timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Object2d
{
    class ThrobSpin : Animation
    {
        public ThrobSpin(float s, float l, int d) : base(s, l, d) {}

        public override void Formula(Animated2d obj, float s, float l, int d)
        {
            // The rate l / d scales the timer. Scale swings between 0.7 and 1.3 with s as the
            // phase, and rotation grows linearly with time.
            float temp = l / d;
            float scale = (float)(1 + 0.3 * Math.Sin(temp * animationTimer.Timer + s));

            tempDems = new Vector2(obj.Dims.X * scale, obj.Dims.Y * scale);
            tempRot = (float)Math.Abs(temp * 1 * animationTimer.Timer);
        }

        public override void Draw(Animated2d obj, SpriteEffects spriteEffect)
        {
            // Putting the origin at the texture center makes the sprite pulse and rotate around
            // Pos.
            Globals.spriteBatch.Draw(obj.myModel, new Rectangle((int)obj.Pos.X, (int)obj.Pos.Y, (int)tempDems.X, (int)tempDems.Y), null, Color.White, tempRot, new Vector2(obj.myModel.Bounds.Width / 2, obj.myModel.Bounds.Height / 2), spriteEffect, 0);
        }
    }
}
