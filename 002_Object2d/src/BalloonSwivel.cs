/*
 * Makes an Animated2d rise, sway and grow like a balloon. Formula turns the object's position,
 * size and the inherited animation timer into tempPos and tempDems. Draw renders the object at
 * those values, so Formula has to run before Draw in each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Object2d
{
    class BalloonSwivel : Animation
    {
        public BalloonSwivel(float s, float l, int d)
            : base(s, l, d) { }

        public override void Formula(Animated2d obj, float s, float l, int d)
        {
            float a = l / d;
            // As the timer grows, X drifts away from 240 and Y climbs by (7 + 0.65 × the distance
            // above 800) × timer × 0.01; for example, Pos.Y 600 at timer 100 gives 600 − 137 =
            // 463.
            Vector2 offset = new Vector2(obj.Pos.X - (240f - obj.Pos.X) * animationTimer.Timer * 0.001f,
                    obj.Pos.Y - (7f + (800f - obj.Pos.Y) * 0.65f) * animationTimer.Timer * 0.01f);

            // The sway amplitude is a quarter of the height above 800, so at Y 463 it swings
            // ±84.25 around offset.X; a = l / d sets the sway rate and s its phase.
            tempPos = new Vector2(offset.X + (800f - offset.Y) / 4 * (float)Math.Sin(a * animationTimer.Timer + s),
                    offset.Y);

            // Both sides grow by Dims.Y × 1.75 × the share of the 800 height climbed, which is
            // about 0.74 × Dims.Y at Y 463.
            tempDems = new Vector2(obj.Dims.X + obj.Dims.Y * 1.75f * ((800f - offset.Y) / 800f),
                    obj.Dims.Y + obj.Dims.Y * 1.75f * ((800f - offset.Y) / 800f));
        }

        public override void Draw(Animated2d obj, SpriteEffects spriteEffect)
        {
            if (obj.FrameAnimations && obj.FrameAnimationList[obj.CurrentAnimation].Frames > 0)
            {
                obj.FrameAnimationList[obj.CurrentAnimation].Draw(obj.MyModel, tempDems,
                    Vector2.Zero, tempPos, obj.Rot, obj.color, spriteEffect);
            }
            else
            {
                // Without frame animations, the whole texture fills a tempDems rectangle that is
                // centred on tempPos, with no rotation and no flip.
                Globals.spriteBatch.Draw(obj.myModel,
                    new Rectangle((int)tempPos.X, (int)tempPos.Y,
                        (int)tempDems.X, (int)tempDems.Y),
                    null, obj.color, 0.0f,
                    new Vector2(obj.myModel.Bounds.Width / 2, obj.myModel.Bounds.Height / 2),
                    SpriteEffects.None, 0.0f);
            }
        }
    }
}
