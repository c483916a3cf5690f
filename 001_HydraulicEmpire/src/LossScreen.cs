/*
 * Shows a game-over panel over the middle of the screen with a message and an "Ok" button;
 * clicking the button calls the PassObject callback from the caller with null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class LossScreen
    {
        string lossTxt;
        Basic2d bkg;
        TextButton confirm;
        PassObject Return;
        SpriteFont mainFont;

        public LossScreen(PassObject RETURN)
        {
            Return = RETURN;

            lossTxt = "You lose NOOB!!!";

            mainFont = Globals.content.Load<SpriteFont>("Fonts\\Arial16");

            // The background sits at the screen centre and is half the screen's width and height.
            bkg = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2));
            confirm = new TextButton(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth / 12, Globals.screenHeight / 12), new Vector2(1, 1), ConfirmClick, Globals.content.Load<SpriteFont>("Fonts\\Arial24"), "Ok", Color.Black);
        }

        public void Update()
        {
            confirm.Update(Vector2.Zero);
        }

        public void ConfirmClick()
        {
            // Null is passed because the caller needs only the signal, not a value.
            Return(null);
        }

        public void Draw()
        {
            bkg.Draw();
            confirm.Draw(Vector2.Zero);
            // The text is centred on the panel horizontally and set 0.45 of the panel height above
            // its centre; with a 720-pixel screen the panel is 360 high at Y 360, so the text sits
            // at Y 198.
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(lossTxt), new Vector2(bkg.Pos.X - mainFont.MeasureString(lossTxt).X / 2, bkg.Pos.Y - bkg.Dims.Y / 2 * 9 / 10), new Color(255, 138, 0));
        }
    }
}
