/*
 * Shows a paged online high-score table for one level and difficulty inside a scroll box. Update
 * sends the first request once, and each send callback posts an XML query to Globals.mcIo whose
 * minrange is the number of pages already received. The response handlers append rank, name and
 * score rows to both the scores list and scrollBox.Entries. The scores list serves as the lock
 * around every use of those rows, because responses arrive through async callbacks while Update
 * and Draw run the scroll box. Loading another page blocks the caller until the response handler
 * raises finishedReloading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

using System.Xml.Linq;
using Steamworks;
using Microsoft.Xna.Framework.Audio;

namespace Hydraulic_Empire
{
    class HighScores
    {
        /// <summary>
        /// Every Score received so far, in arrival order; also the lock object guarding the scroll
        /// box rows.
        /// </summary>
        List<Score> scores = new List<Score>();
        /// <summary>
        /// Set once Update has started the first request; after that, only reloadScores requests
        /// the first page again.
        /// </summary>
        bool loadFlag;
        bool finishedLoading;
        /// <summary>
        /// Written by the load-more callback or its failure path and spun on by LoadMoreScores,
        /// hence volatile.
        /// </summary>
        volatile bool finishedReloading;
        /// <summary>
        /// Added to every drawn position; it is zero from the constructor, and nothing in this
        /// class changes it.
        /// </summary>
        Vector2 offset;
 
        /// <summary>
        /// Number of response pages processed so far, sent as minrange in each request.
        /// </summary>
        int LoadRange;
        public Animated2d bkg;
        SpriteFont mainFont;
        int scoreLevel;
        /// <summary>
        /// Row counts before and after a load-more page, handed to ResizeList.
        /// </summary>
        float oldEntries;
        float newEntries;
        int stars;
        /// <summary>
        /// Index into the four names in parseDifficulty; also sent in each request.
        /// </summary>
        int difficulty;
        int userId;
        string levelName;
        ScrollBox scrollBox;

        /// <summary>
        /// SCORE is the level id matched against the save file and sent as level. The scroll box
        /// takes bkg's position and dimensions, so the list occupies the panel.
        /// </summary>
        public HighScores(int SCORE,string LEVEL)
        {
            finishedReloading = false;
            loadFlag = false;
            LoadRange = 0;
            scoreLevel = SCORE;
            levelName = LEVEL;
            oldEntries = 0;
            newEntries = 0;
            offset = new Vector2(0, 0);
            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(260 * GameGlobals.scaleX, 655 * GameGlobals.scaleY), new Vector2(440 * GameGlobals.scaleX, 530 * GameGlobals.scaleY),new Vector2(1,1), Color.White);
            mainFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");
            scrollBox = new ScrollBox("2d\\Misc\\ScrollBar\\ScrollBKGTop", "2d\\Misc\\ScrollBar\\ScrollBKGBottom", "2d\\Misc\\ScrollBar\\ScrollBKGMiddle", "2d\\Misc\\ScrollBar\\ScrollBKGTop", "2d\\Misc\\ScrollBar\\ScrollBKGBottom", "2d\\Misc\\ScrollBar\\ScrollBKGMiddle", "2d\\Misc\\ScrollBar\\ScrollBarTop", "2d\\Misc\\ScrollBar\\ScrollBarBottom", "2d\\Misc\\ScrollBar\\ScrollBarMiddle", bkg.Pos, bkg.Dims);

        }
        /// <summary>
        /// Sends the first request on the first call and updates the scroll box under the rows
        /// lock. It then services a load-more click from the scroll bar, which blocks this call
        /// until the page arrives or the request fails.
        /// </summary>
        public void Update()
        {
            if (!loadFlag)
            {
                StartGetScores();
                loadFlag = true;

            }
            lock (scores)
                scrollBox.Update(offset);
            if (scrollBox.scrollBar.loadMore == true)//load more
            {
                // Cleared before loading, so one click triggers one page.
                scrollBox.scrollBar.loadMore = false;
                LoadMoreScores();
            }

        }
        /// <summary>
        /// Busy-waits until LoadMoreResponse's finally block or StartLoadMoreScores's catch sets
        /// finishedReloading, then resets the flag for the next page.
        /// </summary>
        public void LoadMoreScores()
        {
            // Captured before the request so that ResizeList can compare the old and new row
            // counts.
            oldEntries = scrollBox.Entries.Count;
            StartLoadMoreScores();
            while (finishedReloading == false)
            {

            }
            finishedReloading = false;
        }
        public void setDifficulty(int DIFF)
        {
            difficulty = DIFF;
        }
        /// <summary>
        /// Maps 0 Easy, 1 Medium, 2 Hard, 3 Very Hard; any other index throws
        /// ArgumentOutOfRangeException, which Draw would also hit.
        /// </summary>
        public string parseDifficulty(int diff)
        {
            List<string> diffNames = new List<string>() { "Easy", "Medium", "Hard", "Very Hard" };
            return diffNames[diff];
        }
        /// <summary>
        /// Clears the paging state and all rows under the lock, then requests page one again with
        /// the current difficulty, e.g. after setDifficulty.
        /// </summary>
        public void reloadScores()
        {
            lock (scores)
            {
                LoadRange = 0;
                scrollBox.scrollBar.noMoreToLoad = false;

                scores.Clear();
                scrollBox.Entries.Clear();
            }
            StartGetScores();

        }
        /// <summary>
        /// Also overwrites the difficulty field, so later requests and Draw use DIFFICULTY. It
        /// returns the stars value of the first save-file Lvl whose id equals scoreLevel and whose
        /// diff equals DIFFICULTY, or 0 if none match. A missing attribute or element throws
        /// NullReferenceException, and a non-numeric value throws FormatException.
        /// </summary>
        public int getStarCount(int DIFFICULTY)
        {
            difficulty = DIFFICULTY;
            List<XElement> x = new List<XElement>();
            x = GameGlobals.save.saveFile.Descendants("Lvl").Where(t => Convert.ToInt32(t.Attribute("id").Value, Globals.culture) == scoreLevel &&  Convert.ToInt32(t.Attribute("diff").Value, Globals.culture) == difficulty).ToList<XElement>();
            if (x.Count > 0)
            {
                int i = Convert.ToInt32(x[0].Element("stars").Value, Globals.culture);
                return (i);
            }
            else
            {
                return 0;
            }
        }
        public int ScoreLevel
        {
            get
            {
                return scoreLevel;
            }
            set
            {
                scoreLevel = value;
            }
        }
        #region Scores
        /// <summary>
        /// Any exception while starting the request is discarded; because Update has already set
        /// loadFlag, no retry happens until reloadScores.
        /// </summary>
        public void StartGetScores()
        {
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(SendInitialRequest,"http://games.example/scores/get-scores.php");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Builds Root/Entry with a fixed id of 1, the level, the difficulty and LoadRange as
        /// minrange, then hands it to mcIo with InitialResponse as the reply callback.
        /// </summary>
        public void SendInitialRequest(IAsyncResult ascb)
        {
            XDocument mcRequestDoc = new XDocument(
                 new XElement("Root",
                    new XElement("Entry",
                       new XElement("id", "1"),
                       new XElement("level", ScoreLevel),
                       new XElement("difficulty", difficulty),
                       new XElement("minrange", LoadRange)//minimum entry to display
                    )
                 )
             );


            Globals.mcIo.OnGetRequestStream(ascb, InitialResponse, mcRequestDoc.ToString());
        }
        /// <summary>
        /// Handles the first page; a null document means the request failed, and no rows are added.
        /// </summary>
        public void InitialResponse(IAsyncResult ascb)
        {
            XDocument responseDoc = Globals.mcIo.ReadAsyncXML(ascb);

            string errorString = "";
            bool errorFlag = false;

            

            if (responseDoc != null)
            {
                List<XElement> scoreDoc = responseDoc.Descendants("Entry").Select(t => t).ToList<XElement>();
                lock (scores)
                {
                    // Fewer than 50 rows marks the last page, so the scroll bar stops offering
                    // more.
                    if (scoreDoc.Count() < 50)//reset load more button if found end of scores
                    {
                        scrollBox.scrollBar.noMoreToLoad = true;
                    }
                    // Rows are written at index i, which presumes Entries is empty before this
                    // page, as reloadScores leaves it. Each row holds the rank (i = 0 gives "1."),
                    // the name and the score.
                    for (int i=0;i < scoreDoc.Count();i++)
                    {

                        scores.Add(new Score(Convert.ToInt32(scoreDoc[i].Element("score").Value, Globals.culture), i, Convert.ToInt32(scoreDoc[i].Element("id").Value, Globals.culture), scoreDoc[i].Element("name").Value));
                        scrollBox.Entries.Add(new List<string>());
                        scrollBox.Entries[i].Add((i+1)+".");
                        scrollBox.Entries[i].Add(scores[scores.Count - 1].name);
                        scrollBox.Entries[i].Add(Convert.ToString(scores[scores.Count - 1].score));



                    }
                    // Called with true here, whereas the load-more path passes false together with
                    // the old and new row counts.
                    scrollBox.ResizeList(true);
                    // Incremented on every non-null response, even an empty one, so the next
                    // request after the first page asks for minrange 1.
                    LoadRange += 1;//increase load range as it doesn't know what size the list is becasue the sql query limits only to the top 50
                }
                
                

                if (scoreDoc.Count == 0)//no high scores, only new ones possibled
                {
                    errorFlag = true;
                    errorString = "No Scores available for this game.";
                }




                List<XElement> userScore;
                userScore = responseDoc.Descendants("YourScore").Select(t => t).ToList<XElement>();
                try
                {
                    if (userScore.Count > 0)
                    {
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else//connection error
            {
                errorFlag = true;
                errorString = "Could not retrieve scores.";
            }
        }
        /// <summary>
        /// If starting the request throws, finishedReloading is set here so that the loop waiting
        /// in LoadMoreScores still ends.
        /// </summary>
        public void StartLoadMoreScores()
        {
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(SendLoadMoreRequest, "http://games.example/scores/get-scores.php");
            }
            catch (Exception ex)
            {
                finishedReloading = true;
            }
        }
        /// <summary>
        /// Same query as SendInitialRequest, but LoadRange now counts the pages already shown, so
        /// the server is asked for the next one.
        /// </summary>
        public void SendLoadMoreRequest(IAsyncResult ascb)
        {
            XDocument mcRequestDoc = new XDocument(
                 new XElement("Root",
                    new XElement("Entry",
                       new XElement("id", "1"),
                       new XElement("level", ScoreLevel),
                       new XElement("difficulty", difficulty),
                       new XElement("minrange", LoadRange)//minimum entry to display
                    )
                 )
             );


            Globals.mcIo.OnGetRequestStream(ascb, LoadMoreResponse, mcRequestDoc.ToString());
        }
        /// <summary>
        /// The finally block raises finishedReloading whether the read succeeds, returns null or
        /// throws, which releases LoadMoreScores.
        /// </summary>
        public void LoadMoreResponse(IAsyncResult ascb)
        {
            try
            {
                XDocument responseDoc = Globals.mcIo.ReadAsyncXML(ascb);

                string errorString = "";
                bool errorFlag = false;

            

                if (responseDoc != null)
                {
                    List<XElement> scoreDoc = responseDoc.Descendants("Entry").Select(t => t).ToList<XElement>();
                    lock (scores)
                    {
                        if (scoreDoc.Count() < 50)//reset load more button if found end of scores
                        {
                            scrollBox.scrollBar.noMoreToLoad = true;
                        }
                        for (int i = 0; i < scoreDoc.Count(); i++)
                        {

                            scores.Add(new Score((Convert.ToInt32(scoreDoc[i].Element("score").Value, Globals.culture)), i, Convert.ToInt32(scoreDoc[i].Element("id").Value, Globals.culture), scoreDoc[i].Element("name").Value));
                            scrollBox.Entries.Add(new List<string>());
                            // Rows go to index LoadRange*50+i, ranked one higher; with LoadRange
                            // 1, i = 0 lands at index 50 as "51.". This relies on every earlier
                            // page holding exactly 50 rows, so indexes line up with Entries.Count.
                            scrollBox.Entries[LoadRange * 50 + i].Add((LoadRange * 50 + i + 1) + ".");
                            scrollBox.Entries[LoadRange * 50 + i].Add(scores[scores.Count - 1].name);
                            scrollBox.Entries[LoadRange * 50 + i].Add(Convert.ToString(scores[scores.Count - 1].score));



                        }
                        //redefine bkg height
                        newEntries = scrollBox.Entries.Count;
                        // newEntries is the count after appending, e.g. 50 before and 80 after a
                        // 30-row page.
                        scrollBox.ResizeList(false, oldEntries, newEntries);

                        LoadRange += 1;//increase load range as it doesn't know what size the list is becasue the sql query limits only to the top 50
                    }



                    if (scoreDoc.Count == 0)//no high scores, only new ones possibled
                    {
                        errorFlag = true;
                        errorString = "No Scores available for this game.";
                    }




                    List<XElement> userScore;
                    userScore = responseDoc.Descendants("YourScore").Select(t => t).ToList<XElement>();
                    try
                    {
                        if (userScore.Count > 0)
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                else//connection error
                {
                    errorFlag = true;
                    errorString = "Could not retrieve scores.";
                }
            }
            finally
            {
                finishedReloading = true;//to break the while loop
            }
        }

        #endregion
        /// <summary>
        /// Draws a header such as "Canal Scores on Medium" for difficulty 1, plus two column
        /// titles, at scaled positions shifted by offset. It then draws the rows under the lock, so
        /// a callback cannot change them mid-draw.
        /// </summary>
        public void Draw()
        {
            string title1 = levelName;
            title1 += " Scores on " + parseDifficulty(difficulty);
            string title2 = "Username";
            string title3 = "Score";
            Globals.spriteBatch.DrawString(mainFont, title1, new Vector2(100 * GameGlobals.scaleX, 300* GameGlobals.scaleY) + offset, new Color(255, 172, 90), 0, Vector2.Zero, .7f *GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, title2, new Vector2(50 * GameGlobals.scaleX, 350 * GameGlobals.scaleY) + offset, new Color(255, 172, 90), 0, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(mainFont, title3, new Vector2(400 * GameGlobals.scaleX, 350 * GameGlobals.scaleY) + offset, new Color(255, 172, 90), 0, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0);
      
            lock (scores)
                scrollBox.Draw(offset);
        }
    }
}
