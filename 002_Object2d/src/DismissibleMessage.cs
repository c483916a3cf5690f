/*
 * Shows a centered message over a tiled panel with a flag that locks the screen. Clicking its
 * button runs CompleteClick, which sets done. Update only polls the button and does not call the
 * base Message update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;

namespace Object2d
{
    public class DismissibleMessage : Message
    {
        #region <<VARIABLES>>
        //********************//
        //*****VARIABLES*****//
        //******************//

        private Button2d button;
        private TiledMiddleBkgVert2 bkg;

        #endregion

        public DismissibleMessage(string msg)
            : base(msg, Color.White)
        {
            timer = new McTimer(1000);
            pos = new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2);
            fading = false;
            font = Globals.content.Load<SpriteFont>("Fonts\\System");
            lockScreen = true;
            // The button sits 20 pixels right of and below the screen center, which places it
            // inside the panel.
            button = new Button2d(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(pos.X + 20, pos.Y + 20), new Vector2(80, 40), new Vector2(2, 2), CompleteClick, Color.White);
            // Panel width scales with screen width over 1920. Height scales with screen height
            // over 1080.
            bkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), Globals.content.Load<Texture2D>("2d\\Misc\\solid"), Globals.content.Load<Texture2D>("2d\\Misc\\shade"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(500 * Globals.screenWidth / 1920, 150 * Globals.screenHeight / 1080));

        }

        public override void Update(GameTime gameTime)
        {
            button.Update(Vector2.Zero);
        }

        public virtual void CompleteClick()
        {
            done = true;
        }

        public override void Draw()
        {
            bkg.Draw(Vector2.Zero);
            // Drawing runs in the order panel, then text, then button, so the button stays on top.
            base.Draw();
            button.Draw(Vector2.Zero);
        }
    }
}
