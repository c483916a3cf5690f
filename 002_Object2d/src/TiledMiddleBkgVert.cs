/*
 * Draws a vertical strip in three pieces, all moved by the same offset: the top sprite, then the
 * repeated middle tile from TiledBKG, then the bottom sprite. Only the middle uses bkgPos, bkgDims
 * and the color argument. The top and bottom keep their own positions and colours.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class TiledMiddleBkgVert : TiledBKG
    {
        Animated2d top;
        Animated2d bot;

        public TiledMiddleBkgVert(Animated2d TOP, Animated2d BOT, Texture2D MID, Vector2 MODELDIMS, Vector2 BKGPOS, Vector2 BKGDIMS, Vector2 DIMS) :
            base(MID, MODELDIMS, BKGPOS, BKGDIMS, DIMS)
        {
            top = TOP;
            bot = BOT;

            tile = new Animated2d(MID, new Vector2(0, 0), DIMS, MODELDIMS, Color.White);
            bkgPos = BKGPOS;
            bkgDims = BKGDIMS;
        }


        public override void Draw(Vector2 offset, Color color)
        {
            top.Draw(offset);

            base.Draw(offset, color);

            bot.Draw(offset);
        }
    }
}
