/*
 * Scales an object's width and height up and down along a sine curve each time Formula runs,
 * leaving the result in tempDems and not changing Dims.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;


namespace Object2d
{
    class Throb : Animation
    {
        public Throb(float s, float l, int d)
            : base(s, l, d)
        {
        }

        public override void Formula(Animated2d obj, float s, float l, int d)
        {
            float percentage = l / d; //determine what percentage of the period has passed
            // With amplitude 0.7 the scale swings between 0.3 and 1.7 times Dims. For example, a
            // sine of 1 gives 1.7 and a sine of -1 gives 0.3.
            float scale = (float)(1 + 0.7 * Math.Sin(percentage * animationTimer.Timer + s)); //determines enlargement based on sine graph
            tempDems = new Vector2(obj.Dims.X * scale, obj.Dims.Y * scale);
        }
    }
}
