/*
 * Defines a moving sprite with a velocity, a speed and a travel timer built from the given time
 * value. One constructor aims at a target point and turns it into a velocity of length speed; the
 * other takes a ready-made velocity. Update is overridden with an empty body.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Object2d
{
    public class Projectile2d : Animated2d
    {
        protected McTimer travelTimer;
        protected Vector2 vel;
        protected float speed;

        public Projectile2d()
        { }

        public Projectile2d(Texture2D model, Vector2 p, Vector2 d, Color c, Vector2 tar, float s, int t)
            : base(model, p, d, c)
        {
            travelTimer = new McTimer(t);

            // speed must be set before Vel below, because the Vel setter scales by it.
            speed = s;

            Vel = tar;
        }

        public Projectile2d(Texture2D model, Vector2 p, Vector2 d, Vector2 v, Color c, float s, int t)
            : base(model, p, d, c)
        {
            travelTimer = new McTimer(t);

            speed = s;

            vel = v;
        }

        /// <summary>
        /// Takes a target point, not a velocity. Pos (0,0), target (3,4) and speed 10 give distance
        /// 5 and vel (6,8). A target equal to pos gives zero velocity.
        /// </summary>
        public Vector2 Vel
        {
            set
            {
                float distance = (float)Math.Sqrt(Math.Pow(value.X - pos.X, 2) + Math.Pow(value.Y - pos.Y, 2));
                vel = distance == 0 ? Vector2.Zero : new Vector2((value.X - pos.X) * (speed / distance), (value.Y - pos.Y) * (speed / distance));
            }
        }

        /// <summary>
        /// Divides each component by the sum of their absolute values, then multiplies by speed and
        /// by the vector's length. For example, (3,4) at speed 2 gives (30/7, 40/7), about (4.29,
        /// 5.71). A zero vector gives zero.
        /// </summary>
        public virtual Vector2 Vel2
        {
            set
            {
                float velocity = (float)Math.Sqrt(Math.Pow(value.X, 2) + Math.Pow(value.Y, 2));
                vel = velocity == 0 ? Vector2.Zero : new Vector2((value.X / (Math.Abs(value.Y) + Math.Abs(value.X))) * speed * velocity, (value.Y / (Math.Abs(value.Y) + Math.Abs(value.X))) * speed * velocity);
            }
        }

        public override void Update(Vector2 OFFSET)
        {
        }
    }
}
