using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace Object2d
{
    /// <summary>
    /// Used to animate a 2d object (sprite) by adding different animations to its queue
    /// </summary>
    public class Animate
    {
        // Members -------------------------
        protected List<Animation> animationList = new List<Animation>(); // List of all the possible animations
        public List<int> animationQueue = new List<int>(); // Where the index is in reference to animationList
        protected Animated2d returnState; // Copy of the Animated2d as it was before animating
        // Members -------------------------

        // Constructors ------------------------
        public Animate()
        {
            Init(0, MathHelper.PiOver2 * 3, 750);
        }
        /// <summary>
        /// Used to animate all animations inside of object2d
        /// </summary>
        /// <param name="original">The object2d that will be changed to animate it</param>
        public Animate(Animated2d original)
        {
            returnState = new Animated2d(original);
            Init(0, MathHelper.PiOver2 * 3, 750);
            
        }

        /// <summary>
        /// Sets the rotating start/stop and duration of all animations
        /// </summary>
        /// <param name="s">Starting rotation for all animations</param>
        /// <param name="l">Ending rotation for all animations</param>
        /// <param name="d">Duration of the animation in milliseconds</param>
        public void Init(float s, float l, int d)
        {
            animationList.Add(new Throb(s, l, d));
            animationList.Add(new ThrobSpin(s, l, d));
            animationList.Add(new Grow(s, l, d));
            animationList.Add(new BalloonSwivel(s, l, d));
        }
        // Constructors ------------------------

        // Functions ---------------------------
        /// <summary>
        /// Updates the front animation in the queue, pops it off if it is finished.
        /// </summary>
        /// <param name="gameTime">Delta time</param>
        /// <param name="obj">The sprite that is being animated</param>
        public void Update(GameTime gameTime, Animated2d obj)
        {
            // If there are animations in the queue
            if (animationQueue.Count > 0)
            {
                // update animation
                animationList[animationQueue[0]].AnimationTimer.UpdateTimer(gameTime);
                if (animationList[animationQueue[0]].AnimationTimer.Test())
                {
                    animationList[animationQueue[0]].AnimationTimer.Reset();
                    animationQueue.RemoveAt(0);
                }
                else
                {
                    animationList[animationQueue[0]].Update(obj);
                }
            }
        }

        /// <summary>
        /// Used to reset the specific animation in the queue to the specified constructor values.
        /// </summary>
        /// <param name="pos">Position in the queue of the animation</param>
        /// <param name="s">Rotational start for rotation animations</param>
        /// <param name="l">Rotational end for roatation animations</param>
        /// <param name="d">Duration of the animation</param>
        public void ResetAnimation(int pos, float s, float l, int d)
        {
            animationList[pos].ResetAnimation(s, l, d);
        }

        /// <summary>
        /// Adds the animation to the queue and resets it to the starting constructor values.
        /// </summary>
        /// <param name="type">animation type</param>
        /// <param name="s">Rotational start if rotating animation</param>
        /// <param name="l">Rotational stop if rotating animation</param>
        /// <param name="d">Time the animation should last</param>
        public void AddAndReset(int type, float s, float l, int d)
        {
            animationQueue.Add(type);
            ResetAnimation(type, s, l, d);
        }

        /// <summary>
        /// Draws the specific animation at the sprites position
        /// </summary>
        /// <param name="obj">The sprite to draw the animation at</param>
        public void Draw(Animated2d obj, SpriteEffects spriteEffect)
        {
            if (animationQueue.Count > 0)
                animationList[animationQueue[0]].Draw(obj, spriteEffect);
        }
        // Functions ---------------------------
    }
}
