/*
 * Keeps one player's saved progress for a given game id: it loads the save into fields (research
 * points, experience, hero level, towers, improvements, tutorials, talents), edits an in-memory
 * XML document, and writes it back to disk. Every write goes through HandleSaveFormates, which
 * stores the XML as text made of '0'/'1' digits, eight per character, in a file named by the game
 * id with no extension. GetSaveFile reads a plain "<id>.xml" file first, converts it to the
 * encoded form, and otherwise decodes the encoded file. User id lookup, score posting and id
 * validation each use a three-step callback chain through Globals.mcIo, and the volatile loadingID
 * flag links the id lookup to ValidateUserID, which waits on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Object2d;
using Microsoft.Xna.Framework;
using System.Xml.Linq;
using System.IO;
namespace Hydraulic_Empire
{
    public class EngineSave
    {
        /// <summary>
        /// Names the save file on disk, both as "&lt;gameId&gt;.xml" and as the extensionless
        /// encoded file.
        /// </summary>
        public int gameId;
        public int userId;
        /// <summary>
        /// Stays true while a user id lookup is pending; LoadId, StartGetUser's catch and
        /// UserResponse's finally clear it, and ValidateUserID waits for it. It is volatile because
        /// a callback clears it while another method polls it.
        /// </summary>
        public volatile bool loadingID = true;
        /// <summary>
        /// Derived from exp by loadHeroLevel and kept between 1 and 25.
        /// </summary>
        public int heroLevel;
        public float researchPoints;
        public float exp;
        public List<Improvement> improvements = new List<Improvement>();
        public List<string> towers = new List<string>();
        public List<string> tutorialsCompleted = new List<string>();
        /// <summary>
        /// Filled by SaveLevelProgress before StartPostScores, and read later by the SendRequest
        /// callback.
        /// </summary>
        public ScorePacket currentPacket;
        /// <summary>
        /// In-memory copy of the save. Methods edit it and then call HandleSaveFormates; methods
        /// that start with GetSaveFile replace it with the disk copy, so edits that were never
        /// written are dropped at that point.
        /// </summary>
        public XDocument saveFile;
        public Talents heroTalents;
        /// <summary>
        /// heroLevel starts at 1 here, but LoadGame recomputes it from the saved experience.
        /// </summary>
        public EngineSave(int GAMEID)
        {
            gameId = GAMEID;
            heroLevel = 1;
            LoadGame();

        }
        /// <summary>
        /// Creates the folder chain on every call, then returns true if either the plain .xml save
        /// or the encoded save exists.
        /// </summary>
        public bool CheckIfFileExists()
        {
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + @"\Hydraulic Empire");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + @"\Hydraulic Empire\XML");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames");
            bool toReturn = File.Exists(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames\" + Convert.ToString(gameId) + ".xml") || File.Exists(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames\" + Convert.ToString(gameId));
            return toReturn;
        }
        /// <summary>
        /// Clears both the in-memory list and the Tutorials element, then writes the file, so
        /// memory and disk agree.
        /// </summary>
        public void ClearTutorials()
        {
            tutorialsCompleted.Clear();
            saveFile.Element("Root").Element("Tutorials").Value = "";
            HandleSaveFormates(saveFile);
        }
        /// <summary>
        /// Builds a fresh save: a level 1 record at difficulty 0 with zero score and stars, zero
        /// research points and experience, tower "1" unlocked, and an empty Tutorials element. It
        /// has no userId element, so LoadId will then ask the server for one.
        /// </summary>
        public void CreateSaveFile()
        {
            XDocument skeleton = new XDocument(
             new XElement("Root",
               new XElement("Completed", 
                  new XElement("Lvl", 
                     new XAttribute("id", "1"),
                     new XAttribute("diff", "0"),
                     new XElement("score", Convert.ToString("0")),
                     new XElement("stars", Convert.ToString("0"))
                  )
               ),
                new XElement("researchPoints", "0"),
                new XElement("heroExp", "0"),
               new XElement("Towers",
                   new XElement("tower","1")
               ),
               new XElement("Tutorials"
                  , ""
                  )
               )
            );
            HandleSaveFormates(skeleton);

        }
        /// <summary>
        /// Loads a plain XML file by path; SaveLevelProgress uses it for level definitions relative
        /// to the working directory.
        /// </summary>
        public XDocument GetFile(string FILE)
        {
            return XDocument.Load(FILE);
        }

        /// <summary>
        /// On the first load of a plain .xml save, that file is deleted and rewritten encoded, so
        /// every later call takes the catch path. The catch also runs when the .xml is missing or
        /// cannot be parsed. It then decodes the extensionless file, and if that file is missing
        /// too the read throws to the caller.
        /// </summary>
        public XDocument GetSaveFile()
        {
            try
            {
                XDocument XSaveFile = XDocument.Load(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames\" + Convert.ToString(gameId) + ".xml");
                File.Delete(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames\" + Convert.ToString(gameId) + ".xml");
                HandleSaveFormates(XSaveFile);
                return XSaveFile;
                
            }
            catch
            {
                string file = File.ReadAllText(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames\" + Convert.ToString(gameId));
                string newStr = BinaryToString(file);
                return XDocument.Load(new MemoryStream(Encoding.ASCII.GetBytes(newStr)));
            }
        }
        /// <summary>
        /// The order matters: the document must be loaded before any Load step, hero level before
        /// points, and CalculateSpentPoints before calculatePointsAvailable reads TalentsSpent.
        /// ValidateUserID comes last because it waits for any user id lookup started by LoadId.
        /// </summary>
        public void LoadGame()
        {
            if (!CheckIfFileExists())
            {
                CreateSaveFile();
            }
                saveFile = GetSaveFile();
                LoadId();
                LoadTowers();
                LoadImprovements();
                LoadTutorials();
                researchPoints = (float)Convert.ToDecimal(saveFile.Element("Root").Element("researchPoints").Value, Globals.culture);
                exp = (float)Convert.ToDecimal(saveFile.Element("Root").Element("heroExp").Value, Globals.culture);
                loadHeroLevel();
                loadTalents();
                heroTalents.CalculateSpentPoints();
                calculatePointsAvailable();
                ValidateUserID();
        }
        /// <summary>
        /// Looks for a userId element anywhere in the document and uses the first one. With none,
        /// it starts the asynchronous lookup and leaves loadingID true until that lookup ends.
        /// </summary>
        public void LoadId()
        {
            List<XElement> query = (from t in saveFile.Descendants("userId")
                                    select t).ToList();
            if (query.Count == 0)
            {
                StartGetUser();
            }
            else
            {
                loadingID = false;
                userId = Convert.ToInt32(query[0].Value, Globals.culture);
            }
        }
        /// <summary>
        /// Rebuilds each Improvement element by reflection. The class name gets the namespace
        /// prefix, and GetType is told to throw on an unknown name. The constructor receives a
        /// Vector2 made from GridPos x and y parsed as integers, then the id, parent, level and
        /// type strings. Unlike LoadTowers, it does not clear the list first, so loaded entries are
        /// appended to whatever is already there.
        /// </summary>
        public void LoadImprovements()
        {
            if (CheckIfFileExists())
            {
                List<XElement> query = (from t in saveFile.Descendants("Improvement")
                                        select t).ToList();
                for (int i = 0; i < query.Count; i++)
                {
                    Type t =
                                Type.GetType("Hydraulic_Empire." + query[i].Element("class").Value, true);
                    // Create an instance of that type
                    improvements.Add((Improvement)Activator.CreateInstance(t, new Vector2((float)Convert.ToInt32(
                        query[i].Element("GridPos").Element("x").Value, Globals.culture), (float)Convert.ToInt32(query[i].Element("GridPos").Element("y").Value, Globals.culture)),
                        query[i].Attribute("id").Value, query[i].Element("parent").Value, query[i].Element("level").Value, query[i].Element("type").Value));
                }

            }

        }
        /// <summary>
        /// Replaces the towers list with the text of every tower element under Towers, in document
        /// order.
        /// </summary>
        public void LoadTowers()
        {
            if (CheckIfFileExists())
            {
                towers.Clear();
                List<XElement> query = (from t in saveFile.Descendants("Towers").Descendants("tower")
                                        select t).ToList();
                for (int i = 0; i < query.Count; i++)
                {
                    towers.Add(query[i].Value);
                }

            }

        }
        /// <summary>
        /// Leaves tutorialsCompleted empty when the save has no Tutorials element.
        /// </summary>
        public void LoadTutorials()
        {
            tutorialsCompleted.Clear();
            List<XElement> query = (from t in saveFile.Descendants("Tutorials")
                                        select t).ToList();
            if (query.Count > 0)
            {
                List<XElement> secondQuery = (from t in query.Descendants("tutorial")
                                        select t).ToList();
                for (int i = 0; i < secondQuery.Count; i++)
                {
                    tutorialsCompleted.Add(secondQuery[i].Value);
                }
            }
        }
        /// <summary>
        /// Reloads the save from disk first, so only researchPoints and the improvements come from
        /// memory. Experience, towers and tutorials already in the file are kept. Only Improvement
        /// elements directly under Root are removed, and then all current improvements are added
        /// back.
        /// </summary>
        public void SaveState()
        {
            if (!CheckIfFileExists())
            {
                CreateSaveFile();
            }
                saveFile = GetSaveFile();
                saveFile.Element("Root").Element("researchPoints").Value = Convert.ToString(researchPoints);
                saveFile.Element("Root").Elements("Improvement").Remove();
                for (int i = 0; i < improvements.Count; i++)
                {
                    saveFile.Element("Root").Add(new XElement("Improvement",
                       new XAttribute("id", improvements[i].id),
                       new XElement("GridPos",
                           new XElement("x", Convert.ToString(improvements[i].pos.X)),
                           new XElement("y", Convert.ToString(improvements[i].pos.Y))
                        ),
                        new XElement("class", improvements[i].objectClass),
                        new XElement("level", Convert.ToString(improvements[i].level)),
                        new XElement("type", Convert.ToString(improvements[i].type)),
                       new XElement("parent", improvements[i].parent)));
                }
                HandleSaveFormates(saveFile);
        }
        /// <summary>
        /// Adds CORES to research points and EXP to experience whether or not the level was won. On
        /// a win it updates the record for this level and difficulty, keeping the higher score and
        /// the higher star count separately. For example, a stored 500 score and 3 stars with a new
        /// 700 and 2 becomes 700 and 3. If no record exists, a new one is added. Scores are posted
        /// only on a win. Towers and tutorials listed in the level file are applied either way.
        /// </summary>
        public void SaveLevelProgress(int LevelId, int score, int EXP, int CORES, int STARS,int DIFFICULTY, bool WIN)
        {
            currentPacket = new ScorePacket(GameGlobals.username, userId, score,
                LevelId, STARS, DIFFICULTY, "<data>Beat the level with 3 lives left</data>");
            saveFile = GetSaveFile();
                researchPoints += CORES;
                saveFile.Element("Root").Element("researchPoints").Value = Convert.ToString(researchPoints);
                exp += EXP;
                saveFile.Element("Root").Element("heroExp").Value = Convert.ToString(exp);
                // Difficulty is matched as a string against the "diff" attribute, so it only
                // matches text written by Convert.ToString or an XAttribute holding the same
                // integer.
                List<XElement> query = (from t in saveFile.Descendants("Completed").Descendants("Lvl")
                                        where Convert.ToInt32(t.Attribute("id").Value, Globals.culture) == LevelId
                                        && t.Attribute("diff").Value == Convert.ToString(DIFFICULTY)
                                        select t).ToList();
               if (WIN)
                {

                if (query.Count > 0)
                {
                    if (Convert.ToInt32(query[0].Element("score").Value, Globals.culture) < Convert.ToInt32(score, Globals.culture))
                    {
                        query[0].Element("score").Value = Convert.ToString(score);
                    }
                    if (Convert.ToInt32(query[0].Element("stars").Value, Globals.culture) < Convert.ToInt32(Convert.ToString(STARS), Globals.culture))
                    {
                        query[0].Element("stars").Value = Convert.ToString(STARS);
                    }

                }
                else
                {
                    saveFile.Element("Root").Element("Completed").Add(new XElement("Lvl",
                      new XAttribute("id", LevelId),
                      new XAttribute("diff", DIFFICULTY),
                      new XElement("score", Convert.ToString(score)),
                      new XElement("stars", Convert.ToString(STARS))
                      ));
                }
                StartPostScores();
                }
                // If this level file is missing, an exception here leaves researchPoints and exp
                // raised in memory without writing the file.
                XDocument Levels = GetFile("XML\\Levels\\" + Convert.ToString(LevelId) + ".xml");
                List<XElement> newTowerXML = (from t in Levels.Descendants("Level").Descendants("newTower")
                                            select t).ToList();
                bool newTower = false;
                // A tower from the level file is added only if no tower element already has the
                // same text. newTower records whether LoadTowers must refresh the list.
                for (int i = 0; i < newTowerXML.Count; i++)
                {
                    if (((from t in saveFile.Descendants("Towers").Descendants("tower")
                                            where t.Value == newTowerXML[i].Value
                                            select t).ToList().Count == 0))
                    {
                        saveFile.Element("Root").Element("Towers").Add(new XElement("tower", newTowerXML[i].Value));
                        newTower = true;
                    }
                } //see new towers
                List<XElement> tutorials = (from t in Levels.Descendants("Level").Descendants("tutorial")
                                       select t).ToList();
                for (int i = 0; i < tutorials.Count; i++)
                {
                    SaveTutorialCompletion(saveFile, tutorials[i].Value);
                } //see new tutorials
                // Writes the file and then reads it back, so saveFile matches disk before the
                // fields are refreshed.
                HandleSaveFormates(saveFile);
                saveFile = GetSaveFile();
                if (newTower)
                {
                    LoadTowers();
                }
                // Hero level is recomputed from the new experience before talent points, because
                // points depend on level.
                loadHeroLevel();
                calculatePointsAvailable();
                LoadTutorials();
        }
        /// <summary>
        /// Overwrites the encoded save with the document. Each character becomes eight binary
        /// digits, and those digits are stored as ASCII bytes.
        /// </summary>
        public void HandleSaveFormates(XDocument xml)
        {
           string s = StringToBinary(xml.ToString());
            Byte[] b = Encoding.ASCII.GetBytes(s);
            File.WriteAllBytes(Globals.appDataFilePath + @"\Hydraulic Empire\XML\SavedGames\" + Convert.ToString(gameId), b);
        }
        /// <summary>
        /// Writes each character in base 2, left-padded to eight digits; for example 'A' (65)
        /// becomes "01000001". A round trip through BinaryToString is exact only for characters
        /// below 128, because decoding uses ASCII.
        /// </summary>
        public static string StringToBinary(string data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in data.ToCharArray())
            {
                sb.Append
                    (Convert.ToString(c, 2).PadLeft(8, '0'));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads eight digits at a time and turns each group into one byte, so the input length
        /// must be a multiple of eight or Substring throws.
        /// </summary>
        public static string BinaryToString(string data)
        {
            List<Byte> byteList = new List<byte>();

            for (int i = 0; i < data.Length; i += 8)
            {
                byteList.Add(Convert.ToByte(data.Substring(i, 8), 2));
            }
            return Encoding.ASCII.GetString(byteList.ToArray());
        }
        /// <summary>
        /// Adds a LastDifficulty element the first time, overwrites its value after that, and
        /// writes immediately.
        /// </summary>
        public void saveLastDifficulty(int DIFFICULTY)
        {
            List<XElement> query = (from t in saveFile.Element("Root").Descendants("LastDifficulty")
                        select t).ToList();
            if (query.Count == 0)
            {
                saveFile.Element("Root").Add(new XElement("LastDifficulty", DIFFICULTY));
            }
            else
            {
                saveFile.Element("Root").Element("LastDifficulty").Value = DIFFICULTY.ToString();
            }
            HandleSaveFormates(saveFile);
        }

        /// <summary>
        /// The parameter hides the towers field. Setting Value to "" removes the old children, and
        /// each id is then added as a towerID child. The setTower elements only carry the values
        /// across.
        /// </summary>
        public void saveTowerSetUp(List<int> towers)
        {
            List<XElement> query = (from t in saveFile.Element("Root").Descendants("LastTowerSetup")
                                    select t).ToList();
            List<XElement> toSave = new List<XElement>();
            for (int i = 0; i < towers.Count; i++)
            {
                toSave.Add(new XElement("setTower", towers[i]));
            }
            if (query.Count == 0)
            {
                saveFile.Element("Root").Add(new XElement("LastTowerSetup", ""));
                for (int i = 0; i < toSave.Count; i++)
                {
                    saveFile.Element("Root").Element("LastTowerSetup").Add(new XElement("towerID", toSave[i].Value));
                }
            }
            else
            {
                saveFile.Element("Root").Element("LastTowerSetup").Value = "";
                for (int i = 0; i < toSave.Count; i++)
                {
                    saveFile.Element("Root").Element("LastTowerSetup").Add(new XElement("towerID", toSave[i].Value));
                }
            }
            HandleSaveFormates(saveFile);
        }
        /// <summary>
        /// Works on a fresh disk copy rather than on saveFile, writes it, then reloads saveFile and
        /// the tutorial list from disk.
        /// </summary>
        public void SaveTutorialFromAnyWhere(string TUTORIALID)
        {
            XDocument FILE = GetSaveFile();
                SaveTutorialCompletion(FILE, TUTORIALID);
                HandleSaveFormates(FILE);
                saveFile = GetSaveFile();
                LoadTutorials();
        }
        /// <summary>
        /// Skips ids that are already recorded and does not write the file; callers must call
        /// HandleSaveFormates.
        /// </summary>
        public void SaveTutorialCompletion(XDocument XML, string TUTORIALID)
        {
            List<XElement> query = (from t in XML.Descendants("Tutorials").Descendants("tutorial")
                                    where t.Value == TUTORIALID
                                    select t).ToList();
            if (query.Count == 0)
            {
                XML.Element("Root").Element("Tutorials").Add(new XElement("tutorial", TUTORIALID));
            }
        }
        /// <summary>
        /// Exceptions thrown while starting the request are swallowed, so a failed score post never
        /// interrupts SaveLevelProgress.
        /// </summary>
        public void StartPostScores()
        {
           
            try
            {
                    Globals.mcIo.SendAndRecieveXMLweb(SendRequest, "http://games.example/scores/post-scores.php");
            }
            catch
            {
            }
            
        }

        /// <summary>
        /// Request-stream callback: sends the fields of currentPacket as XML and names
        /// ScoreResponse as the next callback.
        /// </summary>
        public void SendRequest(IAsyncResult ascb)
        {
            XDocument xDocData = new XDocument(
                    new XElement("Root",
                    new XElement("Entry",
                        new XElement("userid", currentPacket.User),
                        new XElement("score", currentPacket.Score),
                        new XElement("level", currentPacket.Level),
                        new XElement("stars", currentPacket.Stars),
                        new XElement("difficulty", currentPacket.Difficulty),
                        new XElement("info", currentPacket.Info)
                    )
            )
        );
            Globals.mcIo.OnGetRequestStream(ascb, ScoreResponse, xDocData.ToString());
        }
        /// <summary>
        /// Sets the message from the reply. A null reply gives the connection message, no Root
        /// gives the no-scores message, and Result equal to 1 gives the success message. Any other
        /// reply leaves the message empty.
        /// </summary>
        public void ScoreResponse(IAsyncResult ascb)
        {
            XDocument XDocResponse;
            XDocResponse = Globals.mcIo.ReadAsyncXML(ascb);
            bool hasError = false;
            string toPrint = "";
            if (XDocResponse != null)
            {
                List<XElement> query = (from t in XDocResponse.Descendants("Root")
                                        select t).ToList();

                if (query.Count > 0 && query[0].Element("Result") != null && Convert.ToInt32(query[0].Element("Result").Value, Globals.culture) == 1)
                {
                    toPrint = "Score successfully posted!";
                }
                if (query.Count == 0)
                {
                    hasError = true;

                    toPrint = "No Scores available for this game.";
                }
            }
            else
            {
                hasError = true;

                toPrint = "Could not connect to database check your connection and try again.";
            }
        }





        /// <summary>
        /// If starting the request throws, loadingID is cleared here; otherwise ValidateUserID
        /// would wait with no callback coming to clear it.
        /// </summary>
        public void StartGetUser()
        {
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(SendUserRequest, "http://games.example/scores/get-user.php");
            }
            catch
            {
                loadingID = false;
            }
        }

        /// <summary>
        /// Request-stream callback asking the server for a user id for the current username, with
        /// UserResponse as the next callback.
        /// </summary>
        public void SendUserRequest(IAsyncResult ascb)
        {
            XDocument xDocData = new XDocument(
                    new XElement("Root",
                    new XElement("Entry",
                        new XElement("Request", "userId"),
                        new XElement("RequestUser", GameGlobals.username),
                        new XElement("Type", "Steam")
                    )
            )
        );
            Globals.mcIo.OnGetRequestStream(ascb, UserResponse, xDocData.ToString());
        }
        /// <summary>
        /// Only a positive id is kept; it is stored in userId, added as a userId element, and
        /// written. The finally block clears loadingID on every path, including parse errors, which
        /// still propagate afterwards.
        /// </summary>
        public void UserResponse(IAsyncResult ascb)
        {
            try
            {
                XDocument XDocResponse;
                XDocResponse = Globals.mcIo.ReadAsyncXML(ascb);
                bool hasError = false;
                string toPrint = "";
                if (XDocResponse != null)
                {
                    List<XElement> query = (from t in XDocResponse.Descendants("Root")
                                            select t).ToList();

                    if (query.Count > 0 && Convert.ToInt32(query[0].Element("id").Value, Globals.culture) > 0)
                    {
                        toPrint = "User ID successfully generated!";
                        userId = Convert.ToInt32(query[0].Element("id").Value, Globals.culture);
                        saveFile.Element("Root").Add(new XElement("userId", userId));
                        HandleSaveFormates(saveFile);
                    }
                    if (query.Count == 0)
                    {
                        hasError = true;

                        toPrint = "ID could not be generated.";
                    }
                }
                else
                {
                    hasError = true;

                    toPrint = "Could not connect to database check your connection and try again.";
                }
            }
            finally
            {
                loadingID = false;
            }
        }

        //leveling functions
        public void loadHeroLevel()
        {
            int level = 1;
            double expSum = 0;
            while (true)
            {
                expSum += calcExpNeeded(level);
                if (expSum <= exp && level < 25)
                    level++;
                else
                    break;

            }
            heroLevel = level;
        }
        /// <summary>
        /// The cost has a linear part of 30 per level, so level 3 adds 90 on top of 50 times the
        /// square root of Globals.Fibonacci(3, 1, 2).
        /// </summary>
        public double calcExpNeeded(int level)
        {
            return Math.Sqrt(Globals.Fibonacci(level, 1, 2)) * 50 + 30 * level;
        }
        /// <summary>
        /// Sums the costs of levels 1 through level minus 1, which is the experience at which
        /// loadHeroLevel reaches that level; it returns 0 for level 1.
        /// </summary>
        public double calcTotalExpNeeded(int level)
        {
            double expSum = 0;
            for (int i = 1; i < level; i++)
            {
                expSum += calcExpNeeded(i);
            }
            return expSum;
        }
        /// <summary>
        /// Saved values are assigned by position in document order, and their id attributes are
        /// ignored. This assumes there are no more saved Talent entries than heroTalents.talents
        /// holds.
        /// </summary>
        public void loadTalents()
        {
            heroTalents = new Talents(9,3,3);
            List<XElement> savedTalents = (from t in saveFile.Element("Root").Descendants("heroTalents").Descendants("Talent")
                                                select t).ToList();
            for (int i = 0; i < savedTalents.Count; i++)
            {
               heroTalents.talents[i] = Convert.ToInt32(savedTalents[i].Value, Globals.culture);
            }
        }
        /// <summary>
        /// Rebuilds heroTalents from scratch, giving each Talent a 1-based id in list order, and
        /// writes the file.
        /// </summary>
        public void saveTalents()
        {
              List<XElement> savedTalents = (from t in saveFile.Element("Root").Descendants("heroTalents")
                                                select t).ToList();
                if (savedTalents.Count == 0)
                {
                    saveFile.Element("Root").Add(new XElement("heroTalents", ""));
                }
                else
                {
                    saveFile.Element("Root").Element("heroTalents").Value = "";
                }
                for (int i = 0; i < heroTalents.talents.Count; i++)
                {
                    saveFile.Element("Root").Element("heroTalents").Add(new XElement("Talent", new XAttribute("id", i+1), heroTalents.talents[i]));
                }
                HandleSaveFormates(saveFile);
        }
        /// <summary>
        /// One talent point per hero level; for example, level 5 with 3 spent leaves 2 available.
        /// </summary>
        public void calculatePointsAvailable()
        {
            heroTalents.TalentPoints = heroLevel - heroTalents.TalentsSpent;
        }
        /// <summary>
        /// Changes only memory; saveTalents must be called to make the reset last.
        /// </summary>
        public void resetPoints()
        {
            for (int i = 0; i < heroTalents.talents.Count; i++)
            {
                heroTalents.talents[i] = 0;
            }
            heroTalents.TalentPoints = heroLevel;
            heroTalents.TalentsSpent = 0;
        }

        //validation
        public void ValidateUserID()
        {
            while (loadingID) { }
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(ValidateUserRequest, "http://games.example/scores/validate-user.php");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Request-stream callback sending the current userId and username, with
        /// ValidateUserResponse as the next callback.
        /// </summary>
        public void ValidateUserRequest(IAsyncResult ascb)
        {
            XDocument xDocData = new XDocument(
                    new XElement("Root",
                    new XElement("Entry",
                        new XElement("userId", userId),
                        new XElement("userName", GameGlobals.username)
                    )
            )
        );
            Globals.mcIo.OnGetRequestStream(ascb, ValidateUserResponse, xDocData.ToString());
        }
        /// <summary>
        /// Only result code 3 changes anything: the id in the reply replaces userId and the
        /// existing userId element, and the file is written.
        /// </summary>
        public void ValidateUserResponse(IAsyncResult ascb)
        {
            XDocument XDocResponse;
            XDocResponse = Globals.mcIo.ReadAsyncXML(ascb);
            if (XDocResponse != null)
            {
                List<XElement> query = (from t in XDocResponse.Descendants("Root")
                                        select t).ToList();
                if (query.Count > 0)
                {
                    int result = Convert.ToInt32(query[0].Element("result").Value, Globals.culture);
                    if (result == 3)
                    {
                        userId = Convert.ToInt32(query[0].Element("id").Value, Globals.culture);
                        saveFile.Element("Root").Element("userId").Value = userId.ToString();
                        HandleSaveFormates(saveFile);
                    }
                }
            }
        } 

    }
}
