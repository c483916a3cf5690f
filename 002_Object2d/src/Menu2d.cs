/*
 * Runs a button menu. Its buttons slide in to the horizontal screen center; once the exit starts,
 * every button except the selected one slides off to the right before the game state switches.
 * Update drives this each frame: it updates the buttons and the selected item's animation, then
 * calls AnimationIn while inOut is 0 and AnimationOut otherwise. Nothing in this class moves inOut
 * off 0 or sets selected and gameStateHold, so a derived class must do that to start the exit.
 * When the exit finishes, ResetMenu clears the selection and returns to the slide-in phase.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Object2d
{
    public class Menu2d
    {
        protected List<Button2d> buttonList = new List<Button2d>();
        protected Animated2d selected;
        /// <summary>
        /// 0 slides the buttons in; any other value slides them out.
        /// </summary>
        protected int inOut = 0;
        /// <summary>
        /// State copied into Globals.GameState when a main menu finishes sliding out.
        /// </summary>
        protected int gameStateHold = 0;
        protected Basic2d background;
        protected bool isMainMenu = true;

        public virtual void Update()
        {
            for (int c = 0; c < buttonList.Count; c++)
                buttonList[c].Update(Vector2.Zero);

            if (selected != null)
                selected.MyAnimate.Update(Globals.gameTime, selected);

            if (inOut == 0)
                AnimationIn();
            else
                AnimationOut();
        }

        public virtual void AnimationIn()
        {
            // Each call moves a button up to 25 pixels toward X = screenWidth / 2 on its own row.
            // RadialMovement clamps the last step, so the != test ends on the exact center, for
            // example 400 on an 800-wide screen.
            for (int c = 0; c < buttonList.Count; c++)
                if (buttonList[c].Pos.X != Globals.screenWidth / 2)
                    buttonList[c].Pos += Globals.RadialMovement(new Vector2(Globals.screenWidth / 2, buttonList[c].Pos.Y), buttonList[c].Pos, 25f);
        }

        public virtual void AnimationOut()
        {
            // The selected button stays in place while the others move to screenWidth + 200, out
            // of view.
            for (int c = 0; c < buttonList.Count; c++)
                if ((buttonList[c].Pos.X != (Globals.screenWidth + 200)) && (selected != buttonList[c]))
                    buttonList[c].Pos += Globals.RadialMovement(new Vector2(Globals.screenWidth + 200, buttonList[c].Pos.Y), buttonList[c].Pos, 25f);

            // The exit is complete when the last button is off screen. If the last button is the
            // selected one, it never moves, so the first button is tested instead. The list must
            // hold at least one button or the indexing throws.
            if (((buttonList[buttonList.Count - 1].Pos.X == (Globals.screenWidth + 200)) && (buttonList[buttonList.Count - 1] != selected))
                || ((buttonList[0].Pos.X == (Globals.screenWidth + 200)) && (buttonList[buttonList.Count - 1] == selected)))
            {
                if (isMainMenu)
                    Globals.GameState = gameStateHold;

                // Resetting sets inOut back to 0, so the next Update starts sliding in again.
                ResetMenu();
            }
        }

        public virtual void ResetMenu()
        {
            selected = null;
            inOut = 0;
            for (int c = 0; c < buttonList.Count; c++)
            {
                buttonList[c].Pos = new Vector2(buttonList[c].Pos.X, buttonList[c].Pos.Y);
                buttonList[c].MyAnimate.animationQueue.Clear();
            }
        }

        public virtual void Draw()
        {
            if (background != null)
                background.Draw();

            for (int c = 0; c < buttonList.Count; c++)
            {
                // Buttons with queued animations are drawn by their animator instead of their
                // plain Draw.
                if (buttonList[c].MyAnimate.animationQueue.Count > 0)
                    buttonList[c].MyAnimate.Draw(buttonList[c], SpriteEffects.None);
                else
                    buttonList[c].Draw(Vector2.Zero);
            }
        }
    }
}
