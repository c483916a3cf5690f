/*
 * Draws a vertically stretchable panel from three textures: a top cap, a bottom cap and a middle
 * tile that repeats to fill the gap. Each piece is as wide as the panel, and its height is scaled
 * to keep its texture's aspect ratio, with a minimum of 1. bkgPos is the panel's centre, and each
 * piece's Pos is its top-left corner. Resize sets both the size and the position; the BkgPos
 * setter only moves the pieces.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class TiledMiddleBkgVert2
    {
        /// <summary>
        /// Writing these public fields directly doesn't move the pieces; go through BkgPos or
        /// Resize.
        /// </summary>
        public Vector2 bkgPos, bkgDims;

        private Animated2d top, bot, mid;

        public TiledMiddleBkgVert2(Texture2D TOP, Texture2D BOT, Texture2D MID,
            Vector2 BKGPOS,
            Vector2 BKGDIMS)
        {
            bkgPos = BKGPOS;
            bkgDims = BKGDIMS;

            // The pieces start with zero position and size; the Resize call at the end of the
            // constructor sets both.
            top = new Animated2d(TOP, new Vector2(0, 0),
                new Vector2(0, 0));

            bot = new Animated2d(BOT, new Vector2(0, 0),
                new Vector2(0, 0));

            mid = new Animated2d(MID, new Vector2(0, 0),
                new Vector2(0, 0));

            Resize(bkgPos, bkgDims);
        }

        public Vector2 BkgPos
        {
            get { return bkgPos; }
            set
            {
                bkgPos = value;
                // The top cap sits at the panel's top-left corner, and the middle starts just
                // below it.
                top.Pos = bkgPos - bkgDims / 2;
                SetBotPos();
                mid.Pos = top.Pos + new Vector2(0, top.Dims.Y);
            }
        }

        public Vector2 GetTopLeft()
        {
            return bkgPos - bkgDims / 2;
        }

        /// <summary>
        /// Tests the panel rectangle shifted by offset, edges included.
        /// </summary>
        public virtual bool Picking2d(Vector2 point, Vector2 offset)
        {
            if (point.X >= bkgPos.X + offset.X - bkgDims.X / 2 &&
                point.X <= bkgPos.X + offset.X + bkgDims.X / 2 &&
                point.Y >= bkgPos.Y + offset.Y - bkgDims.Y / 2 &&
                point.Y <= bkgPos.Y + offset.Y + bkgDims.Y / 2)
            {
                return true;
            }
            else { return false; }
        }

        public void Resize(Vector2 POS, Vector2 DIMS)
        {
            bkgPos = POS; bkgDims = DIMS;

            // r scales the texture to the panel width; a 50-wide panel with a 100×20 texture gives
            // r 0.5 and a height of 10.
            float r = bkgDims.X / top.myModel.Bounds.Width;

            Vector2 tempDims = new Vector2(bkgDims.X,
                (float)Math.Max(Math.Round(r * top.myModel.Bounds.Height), 1));

            top.Pos = bkgPos - bkgDims / 2;
            top.Dims = new Vector2(tempDims.X, tempDims.Y);

            r = bkgDims.X / bot.myModel.Bounds.Width;

            tempDims = new Vector2(bkgDims.X,
                (float)Math.Max(Math.Round(r * bot.myModel.Bounds.Height), 1));

            SetBotPos();
            bot.Dims = new Vector2(tempDims.X, tempDims.Y);

            r = bkgDims.X / mid.myModel.Bounds.Width;

            tempDims = new Vector2(bkgDims.X,
                (float)Math.Max(Math.Round(r * mid.myModel.Bounds.Height), 1));

            mid.Pos = top.Pos + new Vector2(0, top.Dims.Y);
            mid.Dims = new Vector2(tempDims.X, tempDims.Y);
        }

        public void SetBotPos()
        {
            float r = bkgDims.X / bot.myModel.Bounds.Width;

            Vector2 tempDims = new Vector2(bkgDims.X,
                (float)Math.Max(Math.Round(r * bot.myModel.Bounds.Height), 1));

            // The bottom cap's top is placed one cap height above the panel's bottom edge.
            bot.Pos = bkgPos + new Vector2(-bkgDims.X / 2, bkgDims.Y / 2 - tempDims.Y);
        }

        public virtual void Draw(Vector2 offset)
        {
            top.Draw(offset, Vector2.Zero, Color.White);

            // Tiles are stacked every mid.Dims.Y from mid.Pos down to the bottom cap, and the
            // minimum height of 1 keeps the step positive. With a 10 top, 10 bottom, 100 panel and
            // 30 tile, tiles start at 0, 30 and 60 and reach 100, overlapping the cap.
            for (int i = 0; i < bot.Pos.Y - mid.Pos.Y; i += (int)mid.Dims.Y)
            {
                mid.Draw(offset + new Vector2(0, i), Vector2.Zero, Color.White);
            }

            // The bottom cap is drawn last, so it covers the overlap left by the last middle tile.
            bot.Draw(offset, Vector2.Zero, Color.White);
        }
    }
}
