/*
 * Fills a rectangle with repeated copies of one sprite. Draw steps across a grid of tile-sized
 * cells starting at bkgPos, plus the offset, and draws the same tile object in each cell.
 * Positions are tile centres, so half a tile is added to each coordinate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Object2d
{
    public class TiledBKG
    {
        public Vector2 bkgPos;
        public Vector2 bkgDims;

        public Basic2d tile;

        public TiledBKG(Texture2D MODEL, Vector2 MODELDIMS, Vector2 BKGPOS, Vector2 BKGDIMS)
        {
            tile = new Animated2d(MODEL, new Vector2(0, 0), MODELDIMS, MODELDIMS, Color.White);
            bkgPos = BKGPOS;
            bkgDims = BKGDIMS;
        }

        /// <summary>
        /// This overload lets the drawn size DIMS differ from the texture frame size MODELDIMS. The
        /// grid then steps by DIMS.
        /// </summary>
        public TiledBKG(Texture2D MODEL, Vector2 MODELDIMS, Vector2 BKGPOS, Vector2 BKGDIMS, Vector2 DIMS)
        {
            tile = new Animated2d(MODEL, new Vector2(0, 0), DIMS, MODELDIMS, Color.White);
            bkgPos = BKGPOS;
            bkgDims = BKGDIMS;
        }

        public virtual void Draw(Vector2 offset, Color color)
        {
            // Counts round up, so a partial last column or row is drawn whole and overhangs the
            // area. A width of 100 with 30-wide tiles gives 4 columns covering 120.
            for(int i = 0; i< Math.Ceiling(bkgDims.X / tile.Dims.X); i++)
            {
                for(int j = 0; j < Math.Ceiling(bkgDims.Y / tile.Dims.Y); j++)
                {
                    tile.Draw(new Vector2(tile.Dims.X * i, tile.Dims.Y * j) + new Vector2(tile.Dims.X/2 + bkgPos.X + offset.X, tile.Dims.Y/2 + bkgPos.Y + offset.Y), color);
                }
            }
        }
    }
}
