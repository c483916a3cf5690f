/*
 * Keeps a loading count (total pieces, pieces loaded and a loading flag) and draws a full-screen
 * black background, a white capsule and a red bar, all from one solid texture. The counters and
 * flag are only stored and exposed through properties, and Update does nothing here. Only the
 * constructor that takes a piece count builds the three sprites. Update and Draw are virtual, so a
 * derived screen can replace them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class LoadScreen
    {
        protected bool loading;
        protected int total;
        protected int loaded;

        protected Animated2d bkg;
        protected Animated2d capsule;
        protected Animated2d bar;

        public LoadScreen()
        {
        }

        public LoadScreen(int TotalPieces)
        {
            loading = false;
            total = TotalPieces;
            loaded = 0;
            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d//Misc//solid"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight), Color.Black);
            // The capsule and bar use fixed pixel positions and sizes, while the background is
            // sized from the screen dimensions.
            capsule = new Animated2d(Globals.content.Load<Texture2D>("2d//Misc//solid"), new Vector2(240, 400), new Vector2(400, 50), Color.White);
            bar = new Animated2d(Globals.content.Load<Texture2D>("2d//Misc//solid"), new Vector2(42, 377), new Vector2(396, 46), Color.Red);
        }

        public bool Loading
        {
            get { return loading; }
            set { loading = value; }
        }

        public int Total
        {
            get { return total; }
            set { total = value; }
        }

        public int Loaded
        {
            get { return loaded; }
            set { loaded = value; }
        }

        public virtual void Update()
        {
        }

        public virtual void Draw()
        {
            bkg.Draw();
            capsule.Draw();
            bar.Draw(Vector2.Zero, Vector2.Zero, bar.color); 
        }
    }
}
