/*
 * Runs the credits screen. The constructor loads the font and calls Resize. Resize builds a
 * full-screen background sprite and a framed panel from the current screen size. Update watches
 * for Escape, and Draw paints the background, then the panel, then the text. DrawCredits lays out
 * headings and names in one centered column. Every position is written for a 1920x1080 layout and
 * multiplied by GameGlobals.scaleX or scaleY, so it follows the actual resolution.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;

using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class Credits
    {
        Animated2d bkg;
        Animated2d frame;
        SpriteFont font;
        /// <summary>
        /// Heading strings drawn by DrawCredits; the sound group's heading is written as a literal
        /// there instead of read from a field.
        /// </summary>
        string patch = "Patch Notes Coming Soon!";
        string credit = "Credits";
        string title1 = "Programmers";
        string title2 = "Artist";
        string title3 = "Sound Effects";
        string title4 = "Music";
        string title5 = "Game Tester";
        string title6 = "Story";
        /// <summary>
        /// Name lists passed into DrawCredits by Draw; each heading is followed by one row per
        /// entry, so the column grows with these arrays.
        /// </summary>
        string[] programmers = {"Alex Carter","Sam Rivers" };
        string[] artist = { "Dana Brooks" };
        string[] effects = { "Morgan Hale"};
        string[] music = {"Riley Stone","Casey Ward","Jamie Frost"};
        string[] testers = { "Taylor Reed"};
        string[] novelist = { "Quinn Marsh"};
        /// <summary>
        /// Panel drawn over bkg; it is built from separate top, bottom and middle textures.
        /// </summary>
        TiledMiddleBkgVert2 realBkg;

        public Credits()
        {
            font = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");
            Resize();
        }
        /// <summary>
        /// Rebuilds both backgrounds from the current Globals.screenWidth and screenHeight, so
        /// calling it again re-centres and resizes them for a new resolution.
        /// </summary>
        public void Resize()
        {

            // Centered on the screen and sized to fill it exactly.
            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d\\Backgrounds\\MainMenuBkgOptions"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight), new Vector2(1920, 1080), Color.White);
            Vector2 mainFrameDims = new Vector2(380, 500);


            Vector2 topBarDims= new Vector2(bkg.Dims.X, 35 * GameGlobals.scaleY);
            Vector2 midDarDims = new Vector2(bkg.Dims.X, bkg.Dims.Y - topBarDims.Y * 2);
            // Panel centered on screen at 800x1000 in layout units, scaled per axis; at scale 1 it
            // spans 560 to 1360 horizontally.
            realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(800 * GameGlobals.scaleX, 1000 * GameGlobals.scaleY));
        }
        public void Update()
        {
            // Comparing this frame's keyboard with last frame's reacts only on the frame Escape
            // goes down, so holding the key does not retrigger.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
            {
                Globals.GameState = 0;
            }

        }
        /// <summary>
        /// Takes the lists as parameters, so any arrays can be shown. A running position, tweenVec,
        /// moves down 60 units after each heading and 50 after each name. Text is drawn 100 units
        /// below that position. Example at scale 1: the first heading is at 150 and tweenVec
        /// becomes 110. Two programmers go at 210 and 260, leaving tweenVec at 210, so the next
        /// heading is at 310. An empty array puts the next heading directly 60 below. Count() on a
        /// null array throws.
        /// </summary>
        public void DrawCredits(string[] programmers,string[] artists,string[] sound, string[] music, string[] testers, string[] novelist)
        {
            
            Vector2 tweenVec;
            // Centering: the measured width is multiplied by the same factors used for drawing and
            // half of it is subtracted from x=960. A 200-wide string at scale 1 and factor 1.75
            // becomes 350 wide and starts at 785.
            Vector2 size = font.MeasureString(credit) * GameGlobals.scale * 1.75f;
            // The main title sits at a fixed y of 75 and does not use tweenVec.
            Globals.spriteBatch.DrawString(font, credit, new Vector2(960 * GameGlobals.scaleX - size.X / 2, 75 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.75f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec = new Vector2(960 * GameGlobals.scaleX, 50 * GameGlobals.scaleY);
            size = font.MeasureString(title1) * GameGlobals.scale * 1.35f;
            Globals.spriteBatch.DrawString(font, title1, tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White,0,Vector2.Zero, 1.35f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec.Y += 60 * GameGlobals.scaleY;

            for (int i = 0; i < programmers.Count(); i++)
            {

                // Names are drawn at 0.9 of the scale, headings at 1.35 and the title at 1.75, so
                // each measurement must use the matching factor or centering drifts.
                size = font.MeasureString(programmers[i]) * GameGlobals.scale*0.9f;
                Globals.spriteBatch.DrawString(font, programmers[i], tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.9f * GameGlobals.scale, SpriteEffects.None, 0);
                tweenVec += new Vector2(0, 50*GameGlobals.scaleY);

            }
            size = font.MeasureString(title2) * GameGlobals.scale * 1.35f;
            Globals.spriteBatch.DrawString(font, title2, tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.35f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec.Y += 60 * GameGlobals.scaleY;

            for (int i = 0; i < artists.Count(); i++)
            {

                size = font.MeasureString(artists[i]) * GameGlobals.scale * 0.9f;
                Globals.spriteBatch.DrawString(font, artists[i], tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.9f * GameGlobals.scale, SpriteEffects.None, 0);
                tweenVec += new Vector2(0, 50 * GameGlobals.scaleY);

            }

            size = font.MeasureString("Sound") * GameGlobals.scale * 1.35f;
            Globals.spriteBatch.DrawString(font, "Sound", tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.35f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec.Y += 60 * GameGlobals.scaleY;
            for (int i = 0; i < sound.Count(); i++)
            {
                size = font.MeasureString(sound[i]) * GameGlobals.scale * 0.9f;
                Globals.spriteBatch.DrawString(font, sound[i], tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.9f * GameGlobals.scale, SpriteEffects.None, 0);
                tweenVec += new Vector2(0, 50 * GameGlobals.scaleY);
            }
            size = font.MeasureString(title4) * GameGlobals.scale * 1.35f;
            Globals.spriteBatch.DrawString(font, title4, tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.35f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec.Y += 60 * GameGlobals.scaleY;
            for (int i = 0; i < music.Count(); i++)
            {
                size = font.MeasureString(music[i]) * GameGlobals.scale * 0.9f;
                Globals.spriteBatch.DrawString(font, music[i], tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.9f * GameGlobals.scale, SpriteEffects.None, 0);
                tweenVec += new Vector2(0, 50 * GameGlobals.scaleY);
            }
            size = font.MeasureString(title5) * GameGlobals.scale * 1.35f;
            Globals.spriteBatch.DrawString(font, title5, tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.35f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec.Y += 60 * GameGlobals.scaleY;
            for (int i = 0; i < testers.Count(); i++)
            {
                size = font.MeasureString(testers[i]) * GameGlobals.scale * 0.9f;
                Globals.spriteBatch.DrawString(font, testers[i], tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.9f * GameGlobals.scale, SpriteEffects.None, 0);
                tweenVec += new Vector2(0, 50 * GameGlobals.scaleY);
            }
            size = font.MeasureString(title6) * GameGlobals.scale * 1.35f;
            Globals.spriteBatch.DrawString(font, title6, tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.35f * GameGlobals.scale, SpriteEffects.None, 0);
            tweenVec.Y += 60 * GameGlobals.scaleY;
            for (int i = 0; i < novelist.Count(); i++)
            {
                size = font.MeasureString(novelist[i]) * GameGlobals.scale * 0.9f;
                Globals.spriteBatch.DrawString(font, novelist[i], tweenVec + new Vector2(0 * GameGlobals.scaleX - size.X / 2, 100 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.9f * GameGlobals.scale, SpriteEffects.None, 0);
                tweenVec += new Vector2(0, 50 * GameGlobals.scaleY);
            }

        }
        /// <summary>
        /// Another layout that starts each group at a fixed y (300, 455, 565, 675, 785, 895) plus
        /// 50 per row, rather than a running offset. Group starts stay put whatever the list
        /// lengths are; for example, the second programmer lands at 350*scaleY.
        /// </summary>
        public void DrawCreditsNames(string[] programmers, string[] artists, string[] sound, string[] music, string[] testers, string[] novelist)
        {
           
            Vector2 size;
            for (int i = 0; i < programmers.Count(); i++)
            {
                size = font.MeasureString(programmers[i]) * GameGlobals.scale * 1f;
                Globals.spriteBatch.DrawString(font, programmers[i], new Vector2(960 * GameGlobals.scaleX - size.X / 2, (300+50*i) * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
            }
            for (int i = 0; i < artists.Count(); i++)
            {
                size = font.MeasureString(artists[i]) * GameGlobals.scale * 1f;
                Globals.spriteBatch.DrawString(font, artists[i], new Vector2(960 * GameGlobals.scaleX - size.X / 2, (455+50*i) * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
            }
            for (int i = 0; i < sound.Count(); i++)
            {
                size = font.MeasureString(sound[i]) * GameGlobals.scale * 1f;
                Globals.spriteBatch.DrawString(font, sound[i], new Vector2(960 * GameGlobals.scaleX - size.X / 2, (565+50*i) * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
            }
            for (int i = 0; i < music.Count(); i++)
            {
                size = font.MeasureString(music[i]) * GameGlobals.scale * 1f;
                Globals.spriteBatch.DrawString(font, music[i], new Vector2(960 * GameGlobals.scaleX - size.X / 2, (675+50*i) * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
            }
            for (int i = 0; i < testers.Count(); i++)
            {
                size = font.MeasureString(testers[i]) * GameGlobals.scale * 1f;
                Globals.spriteBatch.DrawString(font, testers[i], new Vector2(960 * GameGlobals.scaleX - size.X / 2, (785+50*i) * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
            }
            for (int i = 0; i < novelist.Count(); i++)
            {
                size = font.MeasureString(novelist[i]) * GameGlobals.scale * 1f;
                Globals.spriteBatch.DrawString(font, novelist[i], new Vector2(960 * GameGlobals.scaleX - size.X / 2, (895 + 50 * i) * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
            }
        }
        /// <summary>
        /// Issues the layers in back-to-front order: full-screen image, panel, then the text drawn
        /// directly with Globals.spriteBatch.
        /// </summary>
        public void Draw()
        {
            bkg.Draw(Vector2.Zero);
            realBkg.Draw(Vector2.Zero);
            DrawCredits(programmers,artist,effects,music,testers,novelist);

        }
    }
}
