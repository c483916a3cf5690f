/*
 * Changes a sprite's drawn size over time. Update calls the overridable Formula with the stored
 * start, length and duration. Formula writes the working size into tempDems, and Draw renders the
 * object at that size. The base Formula does nothing, so a plain Animation keeps tempDems at zero,
 * while Grow widens it. init creates the McTimer from the duration, and ResetAnimation reruns init
 * to restart with new values. Nothing in this class advances animationTimer, so its Timer value
 * comes from whoever updates it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class Animation
    {
        protected float start;
        protected float length;
        protected int duration;

        protected Vector2 tempDems;
        protected Vector2 tempPos;
        protected float tempRot;

        protected McTimer animationTimer;

        public Animation(float s, float l, int d)
        {
            init(s, l, d);

            tempDems = Vector2.Zero;
        }

        public virtual void init(float s, float l, int d)
        {
            start = s;
            length = l;
            duration = d;

            animationTimer = new McTimer(d);

            tempDems = Vector2.Zero;
        }

        public McTimer AnimationTimer
        {
            get { return animationTimer; }
        }

        public virtual void Update(Animated2d obj)
        {
            Vector2 dems = new Vector2(obj.Dims.X, obj.Dims.Y);

            Formula(obj, start, length, duration);
        }

        public virtual void Formula(Animated2d obj, float s, float l, int d)
        {
            
        }

        public void ResetAnimation(float s, float l, int d)
        {
            init(s, l, d);
        }

        public virtual void Draw(Animated2d obj, SpriteEffects spriteEffect)
        {
            // An object with frame animations and at least one frame draws through its current
            // FrameAnimation. Anything else is drawn as one texture, stretched to tempDems and
            // rotated about the texture's centre.
            if (obj.FrameAnimations && obj.FrameAnimationList[obj.CurrentAnimation].Frames > 0)
            {
                obj.FrameAnimationList[obj.CurrentAnimation].Draw(obj.MyModel, tempDems, Vector2.Zero, obj.Pos, obj.Rot, obj.color, spriteEffect);
            }
            else
            {
                Globals.spriteBatch.Draw(obj.myModel, new Rectangle((int)obj.Pos.X, (int)obj.Pos.Y, (int)tempDems.X, (int)tempDems.Y), null, obj.color, obj.Rot, new Vector2(obj.myModel.Bounds.Width / 2, obj.myModel.Bounds.Height / 2), spriteEffect, 0.0f);
            }
        }
    }

    class Grow : Animation
    {
        public Grow(float s, float l, int d): base(s, l, d)
        {
            
        }

        public override void Formula(Animated2d obj, float s, float l, int d)
        {
            // Width grows linearly with the timer. With l = 100 and d = 50, each timer unit adds
            // 2, so at Timer 25 the width is 50. Height always follows the object's own Dims.Y.
            float incrementPerFrame = l / d;


            // The start offset s is added only while tempDems.X is still zero. Once a non-zero
            // width exists, later calls use the increment alone.
            if (tempDems.X != 0)
            {
                tempDems = new Vector2(incrementPerFrame * animationTimer.Timer, obj.Dims.Y);
            }
            else
            {
                tempDems = new Vector2(s + incrementPerFrame * animationTimer.Timer, obj.Dims.Y);
            }

        }
    }
}
