using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Object2d
{
    /// <summary>
    /// Allows the user to load in slides and show them in order. Can be missused for other things.
    /// </summary>
    public class SlideShow
    {
        // Members -------------------------
        public int currentSlide; // The current slide that is displayed
        public PassObject FinishShow; // Called when the slideshow is finished
        public List<Slide2d> slides = new List<Slide2d>();
        // Members -------------------------

        // Constructors ------------------------------
        /// <summary>
        /// Takes in a callback function object for when the slideshow is finished
        /// </summary>
        /// <param name="FINISHSHOW">A callback function for when the slide show finishes</param>
        public SlideShow(PassObject FINISHSHOW)
        {
            FinishShow = FINISHSHOW;
            currentSlide = 0;
        }
        // Constructors ------------------------------

        // Functions ------------------------------
        /// <summary>
        /// Basic update function that updates the current slide
        /// </summary>
        /// <param name="OFFSET">Used to offset the slide by some amount</param>
        public void Update(Vector2 OFFSET)
        {
            if (currentSlide < slides.Count && currentSlide >= 0)
            {

                slides[currentSlide].Update(OFFSET);

            }
            else
            {
                FinishShow(null);
            }
        }

        /// <summary>
        /// Default next slide, just inceases the currentSlide. Can be overridden for other functionality.
        /// </summary>
        /// <param name="ITEM">If anything needs to be passed to this function</param>
        public virtual void NextSlide(object ITEM)
        {
            currentSlide++;
        }

        public void Draw(Vector2 OFFSET)
        {
            if (currentSlide < slides.Count && currentSlide >= 0)
            {
                slides[currentSlide].Draw(OFFSET);
            }

        }
        // Functions ------------------------------
    }
}
