/*
 * Shows a modal yes/no dialog centred on screen that neither updates nor draws until Open is
 * called. The yes button runs the caller's action. The no button runs CompleteClick, which marks
 * the message done and hides it. Close hides it without marking it done.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    public class ErrorMessage : Message
    {
        bool active;
        ObjectTextButton confirm;
        ObjectTextButton deny;

        TiledMiddleBkgVert2 bkg;

        string message;
        public ErrorMessage(string msg, PassObject CONFIRMACTION)
            : base(msg, Color.White)
        {
            active = false;

            timer = new McTimer(1000);
            pos = new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2);
            fading = false;
            font = Globals.content.Load<SpriteFont>("Fonts\\System");
            lockScreen = true;

            message = msg;
            // Buttons sit 110 scaled units either side of centre and 80 below it, yes on the right
            // and no on the left; their labels come from the textures since the text is empty.
            confirm = new ObjectTextButton(
                Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\YesMenuButton"),
                        new Vector2(pos.X + 110 * GameGlobals.scaleX, pos.Y + 80 * GameGlobals.scaleY),
                        new Vector2(175 * GameGlobals.scaleX, 65 * GameGlobals.scaleY),
                        new Vector2(175, 65),
                        CONFIRMACTION, font, "", Color.Black);

            deny = new ObjectTextButton(
                Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\NoMenuButton"),
                        new Vector2(pos.X - 110 * GameGlobals.scaleX, pos.Y + 80 * GameGlobals.scaleY),
                        new Vector2(175 * GameGlobals.scaleX, 65 * GameGlobals.scaleY),
                        new Vector2(175, 65),
                        CompleteClick, font, "", Color.Black);

            bkg = new TiledMiddleBkgVert2(
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
                new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2),
                new Vector2(600 * GameGlobals.scaleX, 400 * GameGlobals.scaleY));
        } // end constructor

        public virtual void Update()
        {
            // Buttons are only polled while open, so clicks on a hidden dialog do nothing.
            if (active)
            {
                confirm.Update(Vector2.Zero);
                deny.Update(Vector2.Zero);
            }
        } // end update

        public void Close()
        {
            active = false;
        }

        /// <summary>
        /// Only the no button calls this; confirming does not set done or hide the dialog here.
        /// </summary>
        public virtual void CompleteClick(Object INFO)
        {
            done = true;
            active = false;
        }

        public void Open()
        {
            active = true;
        }

        public override void Draw()
        {
            if (active)
            {
                // Text is drawn at 0.8 of the game scale, so its width is measured at that same
                // scale for centring.
                Vector2 dims = font.MeasureString(message) * 0.8f * GameGlobals.scale;

                bkg.Draw(Vector2.Zero);
                // Starts from bkgPos minus half bkgDims, then moves 300 scaled units across, half
                // the 600-wide frame, less half the text width to centre it, and 100 scaled units
                // down.
                Globals.spriteBatch.DrawString(font,
                                message,
                                bkg.bkgPos - bkg.bkgDims/2 + new Vector2(300*GameGlobals.scaleX - dims.X/2, 100*GameGlobals.scaleY),
                                Color.White,
                                0,
                                Vector2.Zero,
                                0.8f*GameGlobals.scale,
                                SpriteEffects.None,
                                0);
                confirm.Draw(Vector2.Zero);
                deny.Draw(Vector2.Zero);
            }
        } // end draw

    }
}
