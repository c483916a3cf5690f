/*
 * Steps through the frames of a sprite sheet. The sheet is SHEETDIMS frames wide and high; the
 * animation starts at STARTFRAME (column, row) and runs FRAMES frames in reading order, each shown
 * for FRAMETIME ms, then wraps. A frame's source rectangle is the texture split by the sheet
 * dimensions, so a sheet of 1x2 shows its top half at (0, 0) and its bottom half at (0, 1).
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object2d
{
    public class FrameAnimation
    {
        protected int frames, currentFrame;
        protected Vector2 frameSize, sheetDims, startFrame;
        protected McTimer frameTimer;

        public FrameAnimation(Vector2 FRAMESIZE, Vector2 SHEETDIMS, Vector2 STARTFRAME, int FRAMES, int FRAMETIME)
        {
            frameSize = FRAMESIZE;
            sheetDims = SHEETDIMS;
            startFrame = STARTFRAME;
            frames = FRAMES;
            currentFrame = 0;
            frameTimer = new McTimer(FRAMETIME);
        }

        public int Frames
        {
            get { return frames; }
        }

        public void Update()
        {
            frameTimer.UpdateTimer(Globals.gameTime);
            if (frameTimer.Test())
            {
                currentFrame++;
                if (currentFrame >= frames)
                {
                    currentFrame = 0;
                }
                frameTimer.Reset();
            }
        }

        /// <summary>
        /// The current frame's rectangle in a sheet texture WIDTH x HEIGHT pixels large.
        /// </summary>
        public Rectangle SourceRect(int WIDTH, int HEIGHT)
        {
            int columns = Math.Max(1, (int)sheetDims.X), rows = Math.Max(1, (int)sheetDims.Y);
            int index = ((int)startFrame.Y * columns + (int)startFrame.X + currentFrame) % (columns * rows);
            int w = WIDTH / columns, h = HEIGHT / rows;
            return new Rectangle((index % columns) * w, (index / columns) * h, w, h);
        }

        public void Draw(Texture2D MODEL, Vector2 DIMS, Vector2 SCREENSHIFT, Vector2 POS, float ROT, Color COLOR, SpriteEffects SPRITEEFFECT)
        {
            Draw(MODEL, DIMS, frameSize, SCREENSHIFT, POS, ROT, COLOR, SPRITEEFFECT);
        }

        public void Draw(Texture2D MODEL, Vector2 DIMS, Vector2 FRAMESIZE, Vector2 SCREENSHIFT, Vector2 POS, float ROT, Color COLOR, SpriteEffects SPRITEEFFECT)
        {
            Rectangle source = SourceRect(MODEL.Width, MODEL.Height);
            Draw(MODEL, DIMS, FRAMESIZE, SCREENSHIFT, POS, ROT, COLOR, SPRITEEFFECT, new Vector2(source.Width / 2, source.Height / 2));
        }

        public void Draw(Texture2D MODEL, Vector2 DIMS, Vector2 FRAMESIZE, Vector2 SCREENSHIFT, Vector2 POS, float ROT, Color COLOR, SpriteEffects SPRITEEFFECT, Vector2 ORIGIN)
        {
            Globals.spriteBatch.Draw(MODEL, new Rectangle((int)(POS.X + SCREENSHIFT.X), (int)(POS.Y + SCREENSHIFT.Y), (int)DIMS.X, (int)DIMS.Y),
                                SourceRect(MODEL.Width, MODEL.Height), COLOR, ROT, ORIGIN, SPRITEEFFECT, 0f);
        }
    }
}
