/*
 * End-of-level results screen: the constructor loads the panel art, buttons, star icons and
 * victory/defeat banners, and reads the level's closing story from XML/WorldMapNodes.xml. Update
 * is called each frame with the level's results. It recomputes the score lines every time, but
 * computes stars and cores and calls SaveLevelProgress only on the first call, while saved is
 * false. It then compares heroLevel before and after that save to decide whether to show the
 * level-up badge. Draw only renders what Update stored, so Update must run at least once before
 * Draw shows real numbers. The two buttons hand control back through the PassObject delegates
 * given to the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class WinScreen
    {
        /// <summary>
        /// Guards the single save in Update; once true, stars, cores and levelUp stay as first
        /// computed.
        /// </summary>
        public bool saved;
        public bool firstPlay;
        /// <summary>
        /// Starts false and is only ever set to true in Update, when any lives remain.
        /// </summary>
        public bool win;
        public bool levelUp;


        /// <summary>
        /// The LevelStartInfo handed back to the Reload delegate by ReloadLevel; Update has an int
        /// parameter of the same name that hides this field.
        /// </summary>
        LevelStartInfo levelId;
        float livesScore;
        float heroScore;
        float scrapScore;
        float totalScore;
        float totalExp;
        float cores;
        float stars;

        string scrapStr;
        string heroStr;
        string livesStr;
        string totalStr;
        Basic2d bkg;
        Animated2d fullStar;
        Animated2d emptyStar;
        Animated2d victory;
        Animated2d defeat;
        Animated2d levelUpLogo;
        TextButton confirm;
        TextButton replay;
        PassObject Return;
        PassObject Reload;
        SpriteFont mainFont;
        /// <summary>
        /// Phase of the level-up badge's pulse, advanced once per Update.
        /// </summary>
        float alpha;
        Color originalColor;
        PassObject ShowTalentTree;

        public WinScreen(LevelStartInfo ID, PassObject RETURN, PassObject RELOAD, PassObject SHOWTALENTTREE)
        {
            saved = false;
            alpha = 0;
            ShowTalentTree = SHOWTALENTTREE;
            levelId = ID;
            Return = RETURN;
            Reload = RELOAD;
            win = false;
            levelUp = false;

            mainFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");
            bkg = new Basic2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\EndLevelMenu"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(800 * GameGlobals.scaleX, 600 * GameGlobals.scaleY));
            confirm = new TextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ContinueButton"),
                                     new Vector2(Globals.screenWidth / 2 + 170 * GameGlobals.scaleX, Globals.screenHeight / 2 + 110 * GameGlobals.scaleY),
                                     new Vector2(222 * GameGlobals.scaleX, 43 * GameGlobals.scaleY),
                                     new Vector2(256, 47),
                                     ConfirmClick, Globals.content.Load<SpriteFont>("Fonts\\Arial24"),
                                     "", Color.Black);
            replay = new TextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ReplayButton"),
                                     new Vector2(Globals.screenWidth / 2 - 170 * GameGlobals.scaleX, Globals.screenHeight / 2 + 110 * GameGlobals.scaleY),
                                     new Vector2(222 * GameGlobals.scaleX, 43 * GameGlobals.scaleY),
                                     new Vector2(256, 47),
                                     ReloadLevel, Globals.content.Load<SpriteFont>("Fonts\\Arial24"),
                                     "", Color.Black);
            scrapStr = "Scrap:";
            heroStr = "Hero:";
            livesStr = "Lives:";
            totalStr = "Total:";
            victory = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\Victory"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2 - 195 * GameGlobals.scaleY),
                                     new Vector2(300 * GameGlobals.scaleX, 72 * GameGlobals.scaleY), new Vector2(300, 72), Color.White);
            defeat = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\Defeat"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2 - 195 * GameGlobals.scaleY),
                                    new Vector2(300 * GameGlobals.scaleX, 72 * GameGlobals.scaleY), new Vector2(300, 72), Color.White);
            fullStar = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\StarLit"), new Vector2(Globals.screenWidth / 2 - 162 * GameGlobals.scaleX, Globals.screenHeight / 2 + 195 * GameGlobals.scaleY),
                                      new Vector2(70 * GameGlobals.scaleX, 70 * GameGlobals.scaleY), new Vector2(256, 256), Color.White);
            emptyStar = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\StarUnlit"), new Vector2(Globals.screenWidth / 2 - 162 * GameGlobals.scaleX, Globals.screenHeight / 2 + 195 * GameGlobals.scaleY),
                                       new Vector2(70 * GameGlobals.scaleX, 70 * GameGlobals.scaleY), new Vector2(256, 256), Color.White);
            levelUpLogo = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\LevelUp"), new Vector2(Globals.screenWidth / 2 + 265 * GameGlobals.scaleX, Globals.screenHeight / 2 - 200 * GameGlobals.scaleY),
                                         new Vector2(425 * GameGlobals.scaleX, 173 * GameGlobals.scaleY), new Vector2(355, 145), Color.White);
            levelUpLogo.toolTip = new ToolTip("You have gained a talent point by leveling up!\n Click here to go to the talent tree screen to spend it!");

            levelUpLogo.Rot += (float)Math.PI / 5;
            originalColor = levelUpLogo.color;

            Vector2 bkgDims = new Vector2(400, 190);

            XDocument save = XDocument.Load("XML/WorldMapNodes.xml");

            // Picks the Level elements whose id attribute matches ID.id; the next statement uses
            // the first one, so the file must contain a matching level.
            List<XElement> thisLevelMap = save.Element("Root").Descendants("Level").Where(t => t.Attribute("id").Value == Convert.ToString(ID.id)).ToList();

            // The "[Player]" placeholder in the story text is replaced with the username. The
            // rectangle here only sets the wrapping area; the real position is assigned after the
            // frame is laid out.
            endStory = new TutorialBit(mainFont, thisLevelMap[0].Element("storyend").Value.Replace("[Player]", GameGlobals.username), new Rectangle(0, 0, (int)(bkgDims.X - 45 * GameGlobals.scaleX), (int)(bkgDims.Y - 120 * GameGlobals.scaleY)), false, 0.77f * GameGlobals.scale);
            endStory.vertCentered = false;
           
            // The frame's height is the scaled base height plus the measured height of the wrapped
            // story, so longer stories get a taller frame.
            storyBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
                                               Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"),
                                               Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
                                               new Vector2(1600 * GameGlobals.scaleX, 500 * GameGlobals.scaleY),
                                               new Vector2(bkgDims.X * GameGlobals.scaleX, bkgDims.Y * GameGlobals.scaleY + endStory.GetDims().Y));
            // The portrait and story text are placed relative to this top-left corner, so storyBkg
            // must be built before them.
            Vector2 topLeft = storyBkg.bkgPos - storyBkg.bkgDims / 2;
            keeperPortrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\BuilderPortrait"), new Vector2(topLeft.X + storyBkg.bkgDims.X / 2, topLeft.Y + 95 * GameGlobals.scaleY),
                                            new Vector2(125 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), new Vector2(512, 128), Color.White);
            endStory.pos = new Rectangle((int)(topLeft.X + 20 * GameGlobals.scaleX), (int)(topLeft.Y + 160 * GameGlobals.scaleY), (int)storyBkg.bkgDims.X, (int)(storyBkg.bkgDims.Y - 120 * GameGlobals.scaleY));
        }

        public void Update(int id, int levelId, int scrap, int STARTINGSCRAP, int SCRAPEDITS, int LIVES, int HEROSCORE, int TOWERVALUE, float EXP, float WAVEPERCENT, int DIFFICULTY)
        {
            int oldLevel = GameGlobals.save.heroLevel;
            // These score lines are recomputed from the arguments on every call. For example,
            // LIVES = 8 gives a lives score of 40000.
            livesScore = 5000 * LIVES;
            scrapScore = scrap + TOWERVALUE;
            heroScore = HEROSCORE;
            totalScore = scrapScore + heroScore + livesScore;
            // EXP is truncated to a whole number before being stored.
            totalExp = (int)EXP;

            if (levelUp)
            {
                // Counts a click on the frame the left button is released over the badge, having
                // been pressed on the previous frame.
                if (levelUpLogo.Hover(Vector2.Zero) && Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed)
                {
                    ShowTalentTree(win);
                }
                levelUpLogo.Update(Vector2.Zero);
                alpha += 0.08f;
                // The brightness factor is sin(alpha) * 0.25 + 0.75, so it swings between 0.5 and
                // 1.0 of the original color.
                levelUpLogo.color = originalColor * (((float)Math.Sin(alpha) * 0.25f) + 0.75f);
            }

           
            // Set before the save block, so SaveLevelProgress and the first-time check see the
            // current outcome.
            if (LIVES > 0) { win = true; }
            if (!saved)
            {
                // Check for the amount of stars to be rewarded
                stars = 1;
                if (LIVES >= 3) { stars++; }
                if (LIVES >= 7) { stars++; }
                if (LIVES >= 10) { stars++; }
                // Extra star for beating the level's score
                XDocument save = GameGlobals.save.GetFile("XML/WorldMapNodes.xml");
                // This local hides the saved field, which is why the flag is later set through
                // this.saved. Level ids here come from the int parameter, not the LevelStartInfo
                // field.
                var saved = save.Descendants("Level").Where(t => t.Attribute("id").Value == Convert.ToString(levelId)).ToList();
                if (saved.Count > 0)
                {
                    // The stored score is parsed with Globals.culture. If no matching Level is
                    // found, no score star is added.
                    if (totalScore > ((float)Convert.ToDecimal(saved[0].Element("score").Value, Globals.culture))) stars += 1;
                }

                // Get the first time bonus
                var previouslyBeaten = GameGlobals.save.saveFile.Descendants("Completed").Descendants("Lvl").Where(t => Convert.ToInt32(t.Attribute("id").Value, Globals.culture) == levelId && t.Attribute("diff").Value == Convert.ToString(DIFFICULTY)).ToList();
                // The bonus counts only when the level was won and has no Completed/Lvl entry with
                // the same id and difficulty.
                int firstTime = 1;
                if (previouslyBeaten.Count > 0 || !win) firstTime = 0;
                // Get the cores to add to the save
                cores = 9 + levelId + stars * 1.5f + (firstTime) * (19 + levelId) * WAVEPERCENT;

                // Call the save function with all the required data
                GameGlobals.save.SaveLevelProgress(levelId, (int)totalScore, (int)totalExp, (int)cores, (int)stars, scrap, STARTINGSCRAP, SCRAPEDITS, LIVES, DIFFICULTY, win);

                this.saved = true;

                // Check if levelled up
                int newLevel = GameGlobals.save.heroLevel;
                if (newLevel > oldLevel) levelUp = true;
                else levelUp = false;
            }
            confirm.Update(Vector2.Zero);
            replay.Update(Vector2.Zero);
        }

        // Button functions
        public void ConfirmClick()
        {
            // Passes null; the Return delegate receives no level information.
            Return(null);
        }
        public void ReloadLevel()
        {
            // Sends back the LevelStartInfo given to the constructor so the same level can be
            // restarted.
            Reload(levelId);
        }
        /// <summary>
        /// Story panel parts, created in the constructor and drawn only on a win.
        /// </summary>
        TutorialBit endStory;
        Basic2d keeperPortrait;
        TiledMiddleBkgVert2 storyBkg;
        // DRAW METHODS
        public void Draw()
        {
            float fontScale = 0.8f * GameGlobals.scale;
            float statScale = 1f * GameGlobals.scale;
            bkg.Draw();
            confirm.Draw(Vector2.Zero);
            replay.Draw(Vector2.Zero);
            Globals.spriteBatch.DrawString(mainFont, scrapStr, new Vector2(bkg.Pos.X - 285 * GameGlobals.scaleX, bkg.Pos.Y - 96 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, fontScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, heroStr, new Vector2(bkg.Pos.X - 285 * GameGlobals.scaleX, bkg.Pos.Y - 55 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, fontScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, livesStr, new Vector2(bkg.Pos.X - 285 * GameGlobals.scaleX, bkg.Pos.Y - 16 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, fontScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, totalStr, new Vector2(bkg.Pos.X - 292 * GameGlobals.scaleX, bkg.Pos.Y + 24 * GameGlobals.scaleY), new Color(255, 172, 90), 0, Vector2.Zero, statScale, SpriteEffects.None, 0);

            // Each value is right-aligned by subtracting its scaled text width from a fixed right
            // edge, so numbers of any length end at the same x.
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(scrapScore), new Vector2(bkg.Pos.X - 45 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString(scrapScore)).X * fontScale, bkg.Pos.Y - 96 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, fontScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(heroScore), new Vector2(bkg.Pos.X - 45 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString(heroScore)).X * fontScale, bkg.Pos.Y - 55 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, fontScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(livesScore), new Vector2(bkg.Pos.X - 45 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString(livesScore)).X * fontScale, bkg.Pos.Y - 16 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, fontScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(totalScore), new Vector2(bkg.Pos.X - 38 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString(totalScore)).X * statScale, bkg.Pos.Y + 24 * GameGlobals.scaleY), new Color(255, 172, 90), 0, Vector2.Zero, statScale, SpriteEffects.None, 0);

            // Exp and cores sit in the right-hand column, aligned the same way.
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString(totalExp), new Vector2(bkg.Pos.X + 293 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString(totalExp)).X * statScale, bkg.Pos.Y - 83 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, statScale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, Convert.ToString((int)cores), new Vector2(bkg.Pos.X + 293 * GameGlobals.scaleX - mainFont.MeasureString(Convert.ToString((int)cores)).X * statScale, bkg.Pos.Y + 8 * GameGlobals.scaleY), new Color(255, 255, 255), 0, Vector2.Zero, statScale, SpriteEffects.None, 0);

            // Always draws five slots, each 82 scaled pixels right of the last. Slot i is lit when
            // stars > i, so 3 stars lights slots 0 to 2.
            for (int i = 0; i < 5; i++)
            {
                if (stars > i) { fullStar.Draw(new Vector2(82 * GameGlobals.scaleX * i, 0)); }
                else { emptyStar.Draw(new Vector2(82 * GameGlobals.scaleX * i, 0)); }
            }

            if (levelUp)
            {
                levelUpLogo.Draw(Vector2.Zero);
            }

            // The story frame, portrait and closing text appear only on a win. A loss shows just
            // the defeat banner.
            if (win) { 
                victory.Draw(Vector2.Zero); 
                storyBkg.Draw(Vector2.Zero);
                keeperPortrait.Draw(Vector2.Zero);
                endStory.Draw(Vector2.Zero);
            }
            else { defeat.Draw(Vector2.Zero); }
        }
    }
}
