/*
 * Draws the in-level HUD. This covers two top frame images, a mana bar whose width follows a
 * fraction, black text for scrap, lives, the next-wave value and wave progress, and an
 * incoming-mob bar that Ui owns. Update passes the pause flag to the mob bar and updates the left
 * frame, which carries the help tooltip. ProcessWave hands waves to the mob bar. Draw gets every
 * shown value as an argument each frame, so Ui keeps none of that game state itself.
 */
using System;
///TOP MAIN Namespaces
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    class Ui
    {

        SpriteFont mainFont;

        /// <summary>
        /// This is the mana bar's size at 100 percent. Draw changes only its width.
        /// </summary>
        Vector2 manaBarFullSize;

        Animated2d leftTop;
        Animated2d rightTop;
        Animated2d manabar;

        IncomingMobBar mobBar;

        public Ui()
        {
            // The two frames mirror each other, one 242 from the left and one 241 from the right
            // edge, both drawn at 485×115 scaled.
            leftTop = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\LevelMain\\GameStatsUILeft"), new Vector2((242) * GameGlobals.scaleX, (57) * GameGlobals.scaleY), new Vector2(485 * GameGlobals.scaleX, 115 * GameGlobals.scaleY), new Vector2(477, 115), Color.White);
            rightTop = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\LevelMain\\GameStatsUIRight"), new Vector2((Globals.screenWidth - 241 * GameGlobals.scaleX), (57) * GameGlobals.scaleY), new Vector2(485 * GameGlobals.scaleX, 115 * GameGlobals.scaleY), new Vector2(477, 115), Color.White);
            leftTop.toolTip = new ToolTip("Use scrap to build and upgrade your towers in order to fight off incoming mobs!\n Every mob that reaches the end tile takes 1 of your lives!\n If you run out of lives you lose!");

            manaBarFullSize = new Vector2((380) * GameGlobals.scaleX, 18 * GameGlobals.scaleY);
            // A 1×25 source slice is stretched to fill the whole bar area.
            manabar = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\LevelMain\\ManaSlice"), new Vector2((97) * GameGlobals.scaleX, (88) * GameGlobals.scaleY), new Vector2(manaBarFullSize.X , manaBarFullSize.Y), new Vector2(1, 25), Color.White);
            mainFont = Globals.content.Load<SpriteFont>("Fonts\\MV Boli");
            mobBar = new IncomingMobBar();

        }

        public void Update(bool paused)
        {
            mobBar.Update(paused);
            leftTop.Update(Vector2.Zero);
        }

        public void ProcessWave(Wave WAVE)
        {
            mobBar.ProcessWave(WAVE);

        }

        public void Draw(int LIVES,float SCRAP,int WAVE,int TOTALWAVES, float MANAPERCENT, int NEXTWAVE)
        {
            
            // The width is the full width times MANAPERCENT; at scaleX 1, a value of 0.5 gives
            // 190. The origin (0, half height) anchors the bar at its left middle.
            manabar.Dims = new Vector2(manaBarFullSize.X * MANAPERCENT, manaBarFullSize.Y);
            manabar.Draw(Vector2.Zero, new Vector2(0, manabar.Dims.Y / 2), Color.White);

            // The frames are drawn after the bar, so they overlay it.
            leftTop.Draw(Vector2.Zero);
            rightTop.Draw(Vector2.Zero);

            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(SCRAP), new Vector2(130 * GameGlobals.scaleX, 10 * GameGlobals.scaleY), new Color(0, 0, 0), 0, Vector2.Zero, .75f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(LIVES), new Vector2(380 * GameGlobals.scaleX, 10 * GameGlobals.scaleY), new Color(0, 0, 0), 0, Vector2.Zero, .75f * GameGlobals.scale, SpriteEffects.None, 0);
            // The x position subtracts the scaled text width, so the text's right edge stays 380
            // units from the screen edge as digits are added.
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(NEXTWAVE), new Vector2(Globals.screenWidth - 380 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString(NEXTWAVE)).X * .75f * GameGlobals.scale, 10 * GameGlobals.scaleY), new Color(0, 0, 0), 0, Vector2.Zero, .75f * GameGlobals.scale, SpriteEffects.None, 0);

            // Produces text such as "3/10". It is right-aligned 170 units from the edge in the
            // same way.
            string waveText = Convert.ToString(WAVE + "/" + TOTALWAVES);

            Globals.spriteBatch.DrawString(mainFont, waveText, new Vector2(Globals.screenWidth - 170 * GameGlobals.scaleX - mainFont.MeasureString(waveText).X * .75f * GameGlobals.scale, 10 * GameGlobals.scaleY), new Color(0, 0, 0), 0, Vector2.Zero, .75f * GameGlobals.scale, SpriteEffects.None, 0);

            // The mob bar is drawn last, above the rest of the HUD.
            mobBar.Draw();
        }
    }
}
