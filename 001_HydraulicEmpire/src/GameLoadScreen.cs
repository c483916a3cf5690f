/*
 * A loading screen that passes the piece count to LoadScreen and draws only a full-screen
 * background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class GameLoadScreen : LoadScreen
    {
        public GameLoadScreen(int TotalPieces)
            : base(TotalPieces)
        {
            // The background is sized to the screen, centred on the screen's midpoint and tinted
            // black.
            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d//Backgrounds//LoadingScreenBkg"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight), Color.Black);
        }

        public override void Draw()
        {
            bkg.Draw(Vector2.Zero);
        }
    }
}
