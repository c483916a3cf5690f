/*
 * Keeps the player's save as one XML document held in saveFile and mirrored to a file named after
 * gameId. HandleSaveFormates always rewrites that file whole, as a string of eight-digit binary
 * groups with one group per character. The constructor calls LoadGame, which creates a default
 * document when neither the encoded file nor a plain .xml copy exists, reads everything into the
 * fields, then derives hero level and talent points. Most setters edit saveFile and write it
 * straight back, while SaveLevelProgress, SaveState and SaveTutorialFromAnyWhere reload a fresh
 * copy from disk, edit it, write it and reload saveFile. Leaderboard calls go through Globals.mcIo
 * as chained callbacks: a Start or Validate method opens the request, a Send method writes the XML
 * body, and a Response method reads the reply, with loadingID tying the user-ID request to
 * ValidateUserID.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

#endregion

namespace Hydraulic_Empire
{
    public class Save
    {
        /// <summary>
        /// Stays true while the user ID is unknown. LoadId clears it when the save already holds an
        /// ID, UserResponse clears it once the server answers, and ValidateUserID spins until it is
        /// false.
        /// </summary>
        public volatile bool loadingID = true;
        /// <summary>
        /// Filled by LoadImprovements and written back as Improvement elements by SaveState.
        /// </summary>
        public List<Improvement> improvements = new List<Improvement>();
        public List<string> towers = new List<string>();
        public List<String> tutorialsCompleted = new List<String>();
        /// <summary>
        /// Incremented on each LoadGame and stored as timesplayed; it is also sent inside score
        /// packets.
        /// </summary>
        public int timesLoaded;
        public int gameId;
        public int userId;
        public int heroLevel;
        /// <summary>
        /// 1 when the stored intro flag was 1 or missing on this load; the stored flag is reset to
        /// 0 at once, so only one load sees 1.
        /// </summary>
        public int runIntro;
        public int reviewAsked;
        public float researchPoints;
        public float exp;
        /// <summary>
        /// Built by SaveLevelProgress before StartPostScores; SendRequest reads it later on a
        /// callback, so it must be set before posting.
        /// </summary>
        public ScorePacket currentPacket;
        /// <summary>
        /// In-memory copy of the save; write-through methods edit it and then call
        /// HandleSaveFormates.
        /// </summary>
        public XDocument saveFile;
        public Talents heroTalents;
        /// <summary>
        /// These defaults survive only where LoadGame finds no stored value, e.g. reviewAsked stays
        /// 0 when the reviewed element is missing.
        /// </summary>
        public Save(int GAMEID)
        {
            gameId = GAMEID;
            timesLoaded = 0;
            reviewAsked = 0;
            heroLevel = 1;
            runIntro = 0;
            LoadGame();
        }
        /// <summary>
        /// Asks Globals.mcIo to create each level of the save folder first, then reports true if
        /// either the plain gameId.xml file or the encoded extensionless file exists; GetSaveFile
        /// reads whichever one is there.
        /// </summary>
        public Boolean CheckIfFileExists()
        {
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire/XML");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames");

            bool test;
            test = System.IO.File.Exists(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId) + ".xml") || System.IO.File.Exists(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId));
            return test;
        }
        /// <summary>
        /// Emptying the Tutorials element's Value removes all its tutorial children, and the change
        /// is written at once.
        /// </summary>
        public void ClearTutorials()
        {
            this.tutorialsCompleted.Clear();
            this.saveFile.Element("Root").Element("Tutorials").Value = "";
            HandleSaveFormates(this.saveFile);
        }
        public void CreateSaveFile()
        {
            // Default save: level 1 on difficulty 0 with score and stars 0, intro flag 1 so the
            // first load reports runIntro 1, zero research points and experience, tower 1 unlocked
            // and no tutorials.
            XDocument newXml = new XDocument(
           new XElement("Root",
                                new XElement("Completed",
                                            new XElement("Lvl", new XAttribute("id", "1"), new XAttribute("diff", "0"), new XElement("score", Convert.ToString("0")), new XElement("stars", Convert.ToString("0")))),
                                new XElement("intro", "1"),
                                new XElement("researchPoints", "0"),
                                new XElement("heroExp", "0"),
                                new XElement("Towers", new XElement("tower", "1")),
                                new XElement("Tutorials", "")
                                ));
            // Written straight to the encoded file, so the GetSaveFile call that LoadGame makes
            // next takes the catch path.
            HandleSaveFormates(newXml);
        }
        public void DeleteFile(int SAVEID)
        {
            System.IO.File.Delete(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId));
        }
        /// <summary>
        /// SaveLevelProgress passes a relative path into the level definitions here.
        /// </summary>
        public XDocument GetFile(String FILE)
        {
            return XDocument.Load(FILE);
        }
        public XDocument GetSaveFile()
        {
            // If a plain gameId.xml exists it is parsed, deleted and rewritten in encoded form, so
            // this branch succeeds at most once per save; the parsed document is returned.
            try
            {
                XDocument xml;
                xml = XDocument.Load(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId) + ".xml");
                System.IO.File.Delete(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId) + ".xml");
                HandleSaveFormates(xml);
                return xml;
            }
            catch
            {
                // Reached whenever the plain file is absent or fails to load: the encoded file is
                // read, each eight-digit group is turned back into a character, and the text is
                // parsed from an ASCII stream.
                string ss = System.IO.File.ReadAllText(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId));
                String str = BinaryToString(ss);
                return XDocument.Load(new System.IO.MemoryStream(Encoding.ASCII.GetBytes(str)));
            }
        }
        /// <summary>
        /// Order matters: the file must exist before GetSaveFile, saveFile must be set before the
        /// Load readers, hero level must be known before loadTalents and calculatePointsAvailable,
        /// and ValidateUserID comes last because it blocks until the user-ID request finishes.
        /// </summary>
        public void LoadGame()
        {
            if (!CheckIfFileExists())
            {
                CreateSaveFile();
            }
            this.saveFile = GetSaveFile();
            LoadTowers();
            LoadImprovements();
            LoadTutorials();
            // A missing intro element throws here; the catch treats that as a first run, sets
            // runIntro to 1 and stores 0.
            try
            {
                runIntro = Convert.ToInt32(this.saveFile.Element("Root").Element("intro").Value, Globals.culture);
                // Example: a stored 1 gives runIntro 1 and the file now holds 0, so the next load
                // gives 0.
                if (runIntro == 1)
                {
                    this.saveFile.Element("Root").Element("intro").Value = "0";
                    HandleSaveFormates(this.saveFile);
                }
            }
            catch
            {
                runIntro = 1;
                this.saveFile.Element("Root").Add(new XElement("intro", "0"));
                HandleSaveFormates(this.saveFile);
            }
            // A missing reviewed element is added as 0, and reviewAsked keeps its constructor
            // value 0.
            try
            {
                reviewAsked = Convert.ToInt32(this.saveFile.Element("Root").Element("reviewed").Value, Globals.culture);
            }
            catch
            {
                this.saveFile.Element("Root").Add(new XElement("reviewed", 0));
                HandleSaveFormates(this.saveFile);
            }
            // Example: timesplayed 4 on disk becomes timesLoaded 5 and is written back; with no
            // element the count starts at 1.
            try
            {
                timesLoaded = Convert.ToInt32(this.saveFile.Element("Root").Element("timesplayed").Value, Globals.culture);
                timesLoaded++;
                this.saveFile.Element("Root").Element("timesplayed").Value = timesLoaded.ToString();
                HandleSaveFormates(this.saveFile);
            }
            catch
            {
                timesLoaded = 0;
                timesLoaded++;
                this.saveFile.Element("Root").Add(new XElement("timesplayed", timesLoaded));
                HandleSaveFormates(this.saveFile);
            }

            // Parsed as decimal with Globals.culture, then narrowed to float. These elements are
            // required, and a missing one makes the Value access throw.
            researchPoints = (float)System.Convert.ToDecimal(this.saveFile.Element("Root").Element("researchPoints").Value, Globals.culture);
            exp = (float)System.Convert.ToDecimal(this.saveFile.Element("Root").Element("heroExp").Value, Globals.culture);
            // Level is derived from exp; loadTalents needs it, and calculatePointsAvailable
            // subtracts the spent points from it.
            this.loadHeroLevel();
            this.loadTalents();
            heroTalents.CalculateSpentPoints();
            this.calculatePointsAvailable();
            // May start an asynchronous user-ID request that writes userId into saveFile and the
            // file: started after this method's own writes, which it would otherwise race.
            LoadId();
            this.ValidateUserID();
        }
        /// <summary>
        /// Uses the first userId element anywhere in the document. With none, loadingID stays true
        /// and a request is sent to get one.
        /// </summary>
        public void LoadId()
        {
            List<XElement> elements = (from t in this.saveFile.Descendants("userId")
                                       select t).ToList();
            if (elements.Count == 0)
            {
                StartGetUser();
            }
            else
            {
                loadingID = false;
                userId = Convert.ToInt32(elements[0].Value, Globals.culture);
            }
        }
        /// <summary>
        /// Rebuilds improvements by reflection: each Improvement element's class is looked up in
        /// the Hydraulic_Empire namespace and constructed with grid position, id, parent, level and
        /// type, so every such class needs a constructor taking that order. Entries are appended,
        /// so the list keeps anything already in it.
        /// </summary>
        public void LoadImprovements()
        {
            if (CheckIfFileExists())
            {
                List<XElement> elements = (from t in saveFile.Descendants("Improvement")
                                           select t).ToList();

                for (int x = 0; x < elements.Count; x++)
                {
                    string className = elements[x].Element("class").Value;
                    // Class names starting with Builder get Keeper in front of the same suffix
                    // before the lookup, e.g. BuilderX becomes KeeperX.
                    if (className.Substring(0, 7) == "Builder")
                    {
                        className = "Keeper" + className.Substring(7);
                    }
                    // throwOnError is true, so an unknown class name raises an exception and stops
                    // the load.
                    System.Type classType = System.Type.GetType("Hydraulic_Empire." + className, true);

                    improvements.Add((Improvement)System.Activator.CreateInstance(classType,
                        new Microsoft.Xna.Framework.Vector2(Convert.ToInt32(elements[x].Element("GridPos").Element("x").Value, Globals.culture), Convert.ToInt32(elements[x].Element("GridPos").Element("y").Value, Globals.culture)),
                                                                                elements[x].Attribute("id").Value,
                                                                                elements[x].Element("parent").Value,
                                                                                elements[x].Element("level").Value,
                                                                                elements[x].Element("type").Value));
                }
            }
        }
        /// <summary>
        /// Replaces towers with the text of every tower element under Towers, in document order;
        /// repeated values are kept as they appear.
        /// </summary>
        public void LoadTowers()
        {
            if (CheckIfFileExists())
            {
                this.towers.Clear();
                List<XElement> elements = (from t in this.saveFile.Descendants("Towers").Descendants("tower")
                                           select t).ToList();
                for (int x = 0; x < elements.Count; x++)
                {
                    this.towers.Add(elements[x].Value);
                }
            }
        }
        /// <summary>
        /// Clears and refills tutorialsCompleted from tutorial elements under any Tutorials
        /// element; with no Tutorials element the list stays empty.
        /// </summary>
        public void LoadTutorials()
        {
            this.tutorialsCompleted.Clear();
            List<XElement> elements = (from t in this.saveFile.Descendants("Tutorials")
                                       select t).ToList();

            if (elements.Count > 0)
            {
                List<XElement> elements2 = (from t in elements.Descendants("tutorial")
                                            select t).ToList();
                for (int z = 0; z < elements2.Count; z++)
                {
                    this.tutorialsCompleted.Add(elements2[z].Value);
                }
            }
        }
        /// <summary>
        /// Needs the reviewed element, which LoadGame adds when it is missing.
        /// </summary>
        public void SaveReviewAsked(int ASKED)
        {
            this.reviewAsked = ASKED;
            this.saveFile.Element("Root").Element("reviewed").Value = this.reviewAsked.ToString();
            HandleSaveFormates(this.saveFile);

        }
        /// <summary>
        /// Reloads the save from disk rather than using saveFile, so it relies on every other
        /// change having been written already. It then writes researchPoints and replaces all
        /// Improvement elements under Root with the current improvements list.
        /// </summary>
        public void SaveState()
        {
            if (!CheckIfFileExists())
            {
                CreateSaveFile();
            }
            this.saveFile = GetSaveFile();
            this.saveFile.Element("Root").Element("researchPoints").Value = Convert.ToString(researchPoints);
            // Removing before adding keeps one element per improvement; otherwise each save would
            // append the list again.
            this.saveFile.Element("Root").Elements("Improvement").Remove();
            for (int i = 0; i < this.improvements.Count; i++)
            {
                this.saveFile.Element("Root").Add(new XElement("Improvement",
                new XAttribute("id", this.improvements[i].id),
                new XElement("GridPos", new XElement("x", Convert.ToString(this.improvements[i].pos.X)), new XElement("y", Convert.ToString(this.improvements[i].pos.Y))),
                new XElement("class", this.improvements[i].objectClass),
                new XElement("level", Convert.ToString(this.improvements[i].level)),
                new XElement("type", Convert.ToString(this.improvements[i].type)),
                new XElement("parent", this.improvements[i].parent)));
            }
            HandleSaveFormates(this.saveFile);
        }
        /// <summary>
        /// Records one finished level on a fresh disk copy. Research points and experience are
        /// added whether or not the level was won, and achievements are checked. On a win, the best
        /// score and stars for the level and difficulty are kept and posted. Towers and tutorials
        /// named in the level file are added either way, then the copy is written and the in-memory
        /// state reloaded.
        /// </summary>
        public void SaveLevelProgress(int LevelId, int score, int EXP, int CORES, int STARS, int SCRAP, int STARTINGSCRAP, int SCRAPEDITS, int LIVES, int DIFFICULTY, bool WIN)
        {
            // The info field is an XML fragment built by concatenation, holding lives, scrap
            // values, talent data, load count and review flag.
            this.currentPacket = new ScorePacket(GameGlobals.username, this.userId, score, LevelId, STARS, DIFFICULTY, "<data><lives>" + LIVES + "</lives><scrap>" + SCRAP + "</scrap><ss>" + STARTINGSCRAP + "</ss><se>" + SCRAPEDITS + "</se>" + this.heroTalents.GenerateTalentData() + "<timesloaded>" + this.timesLoaded + "</timesloaded><askedforreview>" + this.reviewAsked + "</askedforreview></data>");

            XDocument xml;
            xml = GetSaveFile();
            // Example: researchPoints 40 plus CORES 15 stores 55.
            researchPoints += CORES;
            xml.Element("Root").Element("researchPoints").Value = Convert.ToString(researchPoints);
            exp += EXP;
            xml.Element("Root").Element("heroExp").Value = Convert.ToString(exp);
            if (GameGlobals.achievementFlags.heroKills >= 100)
            {
                GameGlobals.steamManager.SetAchievement("KILL_100_BOTS_WITH_KEEPER");
            }
            if (GameGlobals.mobsKilled.Contains("Hydraulic_Empire.SwarmMother") && !(GameGlobals.mobsKilled.Contains("Hydraulic_Empire.Swarmie")) && DIFFICULTY > 0)
            {
                GameGlobals.steamManager.SetAchievement("ARACHNOPHOBIA");
            }
            if (GameGlobals.achievementFlags.sniper && DIFFICULTY > 0)
            {
                GameGlobals.steamManager.SetAchievement("SNIPER");
            }
            // Matches both id and diff, so each difficulty of a level has its own Lvl entry; only
            // the first match is used below.
            List<XElement> currLevelInXML = (from t in xml.Descendants("Completed").Descendants("Lvl")
                                             where Convert.ToInt32(t.Attribute("id").Value, Globals.culture) == LevelId && t.Attribute("diff").Value == Convert.ToString(DIFFICULTY)
                                             select t).ToList();

            if (WIN)
            {
                if (LevelId == 1)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_1");
                    if (GameGlobals.achievementFlags.noTowersBuilt && DIFFICULTY > 0)
                    {
                        GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_1_NO_BUILT_TOWERS");
                    }
                }
                else if (LevelId == 5)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_5");
                    if (GameGlobals.achievementFlags.waypointsReached == 0 && DIFFICULTY > 0)
                    {
                        GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_5_NO_WAYPOINTS");
                    }
                }
                else if (LevelId == 8)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_8");
                }
                else if (LevelId == 11)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_11");
                }
                else if (LevelId == 14)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_14");
                }
                else if (LevelId == 17)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_17");
                }
                else if (LevelId == 21)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_LEVEL_21");
                }

                // Counts Lvl entries with id up to 21 and diff 2 or above. Entries are counted
                // rather than distinct ids, and reaching 21 unlocks the hard and the normal
                // achievement together.
                List<XElement> allLevelsInXMLAboveDifficulty1 = (from t in xml.Descendants("Completed").Descendants("Lvl")
                                                                 where Convert.ToInt32(t.Attribute("id").Value, Globals.culture) <= 21 && Convert.ToInt32(t.Attribute("diff").Value) >= 2
                                                                 select t).ToList();
                if (allLevelsInXMLAboveDifficulty1.Count >= 21)
                {
                    GameGlobals.steamManager.SetAchievement("BEAT_ALL_LEVELS_ON_HARD");
                    GameGlobals.steamManager.SetAchievement("BEAT_ALL_LEVELS_ON_NORMAL");
                }
                else
                {
                    List<XElement> allLevelsInXMLAboveDifficulty2 = (from t in xml.Descendants("Completed").Descendants("Lvl")
                                                                     where Convert.ToInt32(t.Attribute("id").Value, Globals.culture) <= 21 && Convert.ToInt32(t.Attribute("diff").Value) >= 1
                                                                     select t).ToList();
                    // Here the ids of entries with diff 1 or above go into a WeightedList, and the
                    // size of its itemList is compared with 21.
                    WeightedList idsAdded = new WeightedList();
                    for (int i = 0; i < allLevelsInXMLAboveDifficulty2.Count; i++)
                    {
                        idsAdded.AddOrChangeItem(Convert.ToString(allLevelsInXMLAboveDifficulty2[i].Attribute("id").Value), 1f);
                    }
                    if (idsAdded.itemList.Count >= 21)
                    {
                        GameGlobals.steamManager.SetAchievement("BEAT_ALL_LEVELS_ON_NORMAL");
                    }
                }
                // Only higher values are stored. A stored score of 1200 and a new score of 900
                // leave 1200, while new stars 3 over stored 2 write 3. A first win at this
                // difficulty adds a new Lvl entry instead.
                if (currLevelInXML.Count > 0)
                {
                    if (Convert.ToInt32(currLevelInXML[0].Element("score").Value, Globals.culture) < Convert.ToInt32(score, Globals.culture))
                    {
                        currLevelInXML[0].Element("score").Value = Convert.ToString(score);
                    }
                    if (Convert.ToInt32(currLevelInXML[0].Element("stars").Value, Globals.culture) < Convert.ToInt32(Convert.ToString(STARS), Globals.culture))
                    {
                        currLevelInXML[0].Element("stars").Value = Convert.ToString(STARS);
                    }
                }
                else
                {
                    xml.Element("Root").Element("Completed").Add(new XElement("Lvl", new XAttribute("id", LevelId), new XAttribute("diff", DIFFICULTY), new XElement("score", Convert.ToString(score)), new XElement("stars", Convert.ToString(STARS))));
                }
                // currentPacket was set at the top of this method, and SendRequest reads it when
                // the request stream is ready.
                StartPostScores();
            }

            // Both newTower and tutorial entries from this level file are processed even on a
            // loss.
            XDocument level = GetFile("XML/Levels/" + Convert.ToString(LevelId) + ".xml");
            //if a new tower was added in the level add it to the save
            List<XElement> newTowerXML = (from t in level.Descendants("Level").Descendants("newTower")
                                          select t).ToList();
            bool hasTowerBeenAdded = false;
            // A tower is added only when no tower element with the same text exists;
            // hasTowerBeenAdded decides whether LoadTowers must run after saving.
            for (int aa = 0; aa < newTowerXML.Count; aa++)
            {
                if ((from t in xml.Descendants("Towers").Descendants("tower")
                     where t.Value == newTowerXML[aa].Value
                     select t).ToList().Count == 0)
                {
                    xml.Element("Root").Element("Towers").Add(new XElement("tower", newTowerXML[aa].Value));
                    hasTowerBeenAdded = true;
                }
            }


            //Save Tutorial Completion
            List<XElement> tutorialsInXML = (from t in level.Descendants("Level").Descendants("tutorial")
                                             select t).ToList();
            for (int k = 0; k < tutorialsInXML.Count; k++)
            {
                SaveTutorialCompletion(xml, tutorialsInXML[k].Value);
            }
            // Writes the edited copy, then reloads saveFile from disk so the in-memory document
            // matches what was written.
            HandleSaveFormates(xml);
            this.saveFile = GetSaveFile();
            if (hasTowerBeenAdded)
            {
                LoadTowers();
            }
            // Experience changed above, so level and free talent points are recomputed; talents
            // themselves are not reloaded.
            loadHeroLevel();
            calculatePointsAvailable();
            LoadTutorials();
        }
        /// <summary>
        /// Replaces the whole encoded file on each call; the output is eight ASCII bytes per
        /// character of the XML text.
        /// </summary>
        public void HandleSaveFormates(XDocument xml)
        {
            Byte[] bytes = Encoding.ASCII.GetBytes(StringToBinary(xml.ToString()));
            System.IO.File.WriteAllBytes(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId), bytes);
        }
        /// <summary>
        /// Same as the other overload, but writes to the file named by SAVEID.
        /// </summary>
        public void HandleSaveFormates(XDocument xml, int SAVEID)
        {
            Byte[] bytes = Encoding.ASCII.GetBytes(StringToBinary(xml.ToString()));
            System.IO.File.WriteAllBytes(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(SAVEID), bytes);
        }
        /// <summary>
        /// Each character becomes its code in base 2, padded to eight digits, e.g. 'A' (65) gives
        /// 01000001. Codes up to 255 fit exactly in eight digits, the width BinaryToString expects.
        /// </summary>
        public static String StringToBinary(String data)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in data.ToCharArray())
            {
                sb.Append(Convert.ToString(c, 2).PadLeft(8, '0'));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Reads the text in fixed eight-character groups, parses each as a base-2 byte and decodes
        /// the bytes as ASCII, so only codes 0 to 127 come back unchanged. A length that is not a
        /// multiple of eight makes the last Substring throw.
        /// </summary>
        public static String BinaryToString(String data)
        {
            List<Byte> byteList = new List<Byte>();

            for (int i = 0; i < data.Length; i += 8)
            {
                byteList.Add(Convert.ToByte(data.Substring(i, 8), 2));
            }
            return Encoding.ASCII.GetString(byteList.ToArray());
        }
        /// <summary>
        /// Adds LastDifficulty on first use and overwrites it afterwards, then writes the save.
        /// </summary>
        public void saveLastDifficulty(int DIFFICULTY)
        {
            List<XElement> lastDif = (from t in this.saveFile.Element("Root").Descendants("LastDifficulty")
                                      select t).ToList();
            if (lastDif.Count == 0)
            {
                this.saveFile.Element("Root").Add(new XElement("LastDifficulty", DIFFICULTY));
            }
            else
            {
                this.saveFile.Element("Root").Element("LastDifficulty").Value = DIFFICULTY.ToString();
            }
            HandleSaveFormates(this.saveFile);
        }
        /// <summary>
        /// Replaces the children of LastTowerSetup with one towerID per entry in towers, in list
        /// order; setting Value to empty clears the old children. The setTower elements only carry
        /// each value across.
        /// </summary>
        public void saveTowerSetUp(List<int> towers)
        {
            List<XElement> ele = (from t in this.saveFile.Element("Root").Descendants("LastTowerSetup")
                                  select t).ToList();
            List<XElement> towerSetups = new List<XElement>();
            for (int x = 0; x < towers.Count; x++)
            {
                towerSetups.Add(new XElement("setTower", towers[x]));
            }

            if (ele.Count == 0)
            {
                this.saveFile.Element("Root").Add(new XElement("LastTowerSetup", ""));
                for (int i = 0; i < towerSetups.Count; i++)
                {
                    this.saveFile.Element("Root").Element("LastTowerSetup").Add(new XElement("towerID", towerSetups[i].Value));
                }
            }
            else
            {
                this.saveFile.Element("Root").Element("LastTowerSetup").Value = "";
                for (int i = 0; i < towerSetups.Count; i++)
                {
                    this.saveFile.Element("Root").Element("LastTowerSetup").Add(new XElement("towerID", towerSetups[i].Value));
                }
            }
            HandleSaveFormates(this.saveFile);
        }
        /// <summary>
        /// Works on a fresh disk copy, so saveFile must already be up to date on disk. It writes,
        /// then reloads saveFile and the tutorial list.
        /// </summary>
        public void SaveTutorialFromAnyWhere(string TUTORIALID)
        {
            XDocument xml;
            xml = GetSaveFile();
            SaveTutorialCompletion(xml, TUTORIALID);
            HandleSaveFormates(xml);
            this.saveFile = GetSaveFile();
            LoadTutorials();
        }
        /// <summary>
        /// Adds the id only if no tutorial with that exact text exists, so repeats are ignored. It
        /// does not write; the caller does that.
        /// </summary>
        public void SaveTutorialCompletion(XDocument XML, String TUTORIALID)
        {
            List<XElement> tutorialsInXML = (from t in XML.Descendants("Tutorials").Descendants("tutorial")
                                             where t.Value == TUTORIALID
                                             select t).ToList();
            if (tutorialsInXML.Count == 0)
            {
                XML.Element("Root").Element("Tutorials").Add(new XElement("tutorial", TUTORIALID));
            }
        }
        /// <summary>
        /// Any exception from starting the request is caught and ignored, so saving carries on;
        /// SendRequest runs as the callback.
        /// </summary>
        public void StartPostScores()
        {
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(new AsyncCallback(SendRequest), "http://scores.example/scores/post-scores.php");
            }
            catch
            {

            }
        }
        /// <summary>
        /// Called by Globals.mcIo with the pending request. It serialises currentPacket into one
        /// Entry and hands it on with ScoreResponse as the next callback.
        /// </summary>
        public void SendRequest(IAsyncResult ascb)
        {
            XDocument xml = new XDocument(
           new XElement("Root",
            new XElement("Entry",
                new XElement("userid", this.currentPacket.User),
                new XElement("score", this.currentPacket.Score),
                new XElement("level", this.currentPacket.Level),
                new XElement("stars", this.currentPacket.Stars),
                new XElement("difficulty", this.currentPacket.Difficulty),
                new XElement("info", this.currentPacket.Info))));
            Globals.mcIo.OnGetRequestStream(ascb, new System.AsyncCallback(ScoreResponse), xml.ToString());
        }
        /// <summary>
        /// Reads the server reply: a Result of 1 sets the success message, and a null document sets
        /// the connection error.
        /// </summary>
        public void ScoreResponse(IAsyncResult ascb)
        {
            Boolean hasError = false;
            String message = "";
            XDocument resultXML = Globals.mcIo.ReadAsyncXML(ascb);
            if (resultXML != null)
            {
                List<XElement> elements = (from t in resultXML.Descendants("Root")
                                           select t).ToList();
                if (elements[0].Element("Result") != null)
                {
                    if (Convert.ToInt32(elements[0].Element("Result").Value, Globals.culture) == 1)
                    {
                        message = "Score successfully posted!";
                    }
                }
                if (elements.Count == 0)
                {
                    hasError = true;
                    message = "No Scores available for this game.";
                }
            }
            else
            {
                hasError = true;
                message = "Could not connect to database check your connection and try again.";
            }
        }
        //user busisness
        public void StartGetUser()
        {
            // Asks the server for an ID for GameGlobals.username; SendUserRequest and UserResponse
            // complete the exchange on callbacks.
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(new AsyncCallback(SendUserRequest), "http://scores.example/scores/get-user.php");
            }
            catch
            {
                loadingID = false;
            }
        }
        /// <summary>
        /// The request body names the wanted value, the user name and the account type Steam.
        /// </summary>
        public void SendUserRequest(IAsyncResult ascb)
        {
            XDocument xml = new XDocument(
           new XElement("Root",
            new XElement("Entry",
                new XElement("Request", "userId"),
                new XElement("RequestUser", GameGlobals.username),
                new XElement("Type", "Steam"))));
            Globals.mcIo.OnGetRequestStream(ascb, new System.AsyncCallback(UserResponse), xml.ToString());
        }
        /// <summary>
        /// A positive id is stored in userId, added to the save as a userId element and written.
        /// loadingID is cleared at the end, which releases ValidateUserID.
        /// </summary>
        public void UserResponse(IAsyncResult ascb)
        {
            try
            {
                Boolean hasError = false;
                String message = "";
                XDocument resultXML = Globals.mcIo.ReadAsyncXML(ascb);
                if (resultXML != null)
                {
                    List<XElement> elements = (from t in resultXML.Descendants("Root")
                                               select t).ToList();
                    if (Convert.ToInt32(elements[0].Element("id").Value, Globals.culture) > 0)
                    {
                        message = "User ID successfully generated!";
                        userId = Convert.ToInt32(elements[0].Element("id").Value, Globals.culture);
                        this.saveFile.Element("Root").Add(new XElement("userId", userId));
                        HandleSaveFormates(this.saveFile);
                    }
                    if (elements.Count == 0)
                    {
                        hasError = true;
                        message = "ID could not be generated.";
                    }
                }
                else
                {
                    hasError = true;
                    message = "Could not connect to database check your connection and try again.";
                }
            }
            finally
            {
                loadingID = false;
            }
        }
        /// <summary>
        /// Adds the cost of levels 1, 2, 3 and so on until the running total exceeds exp, capping
        /// at 25, and the level reached becomes heroLevel. So level n means exp is at least
        /// calcTotalExpNeeded(n) but below that plus calcExpNeeded(n), except at the cap. For
        /// example, exp between the cost of level 1 and the cost of levels 1 and 2 together stops
        /// the loop at 2. The achievements for 15, 20 and 25 are set from the result on every call.
        /// </summary>
        public void loadHeroLevel()
        {
            int levelFoundIn = 1;
            double totalExpNeeded = 0;
            while (true)
            {
                totalExpNeeded += calcExpNeeded(levelFoundIn);
                // Stops as soon as the cumulative cost is strictly greater than exp, so exp
                // exactly equal to a total moves on to the next level.
                if (totalExpNeeded > exp || levelFoundIn >= 25)
                {
                    break;
                }
                levelFoundIn++;
            }
            this.heroLevel = levelFoundIn;
            if (heroLevel >= 15)
            {
                GameGlobals.steamManager.SetAchievement("KEEPER_LEVEL_15");
            }
            if (heroLevel >= 20)
            {
                GameGlobals.steamManager.SetAchievement("KEEPER_LEVEL_20");
            }
            if (heroLevel >= 25)
            {
                GameGlobals.steamManager.SetAchievement("KEEPER_MAX");
            }
        }
        /// <summary>
        /// Cost of one level: 31 times the square root of Globals.Fibonacci(level, 1, 2), plus 30
        /// for each level above 1, e.g. level 3 adds 60 to the root term.
        /// </summary>
        public double calcExpNeeded(int level)
        {
            return (System.Math.Sqrt(Globals.Fibonacci(level, 1, 2)) * 31) + ((30) * (level - 1));
        }
        /// <summary>
        /// Sum of the costs for levels 1 to level minus 1, the experience at which level begins;
        /// level 1 gives 0.
        /// </summary>
        public double calcTotalExpNeeded(int level)
        {
            double sum = 0;
            for (int x = 1; x < level; x++)
            {
                sum += calcExpNeeded(x);
            }
            return sum;
        }
        /// <summary>
        /// Creates fresh Talents and fills talents by position from the Talent elements in document
        /// order, ignoring their id attributes. When the stored values add up to more than 25, they
        /// are all reset to 0 in memory only and nothing is written.
        /// </summary>
        public void loadTalents()
        {
            int levelsGiven = 0;
            this.heroTalents = new Talents(9, 3, 3);

            List<XElement> talents = (from t in this.saveFile.Element("Root").Descendants("heroTalents").Descendants("Talent")
                                      select t).ToList();
            for (int x = 0; x < talents.Count; x++)
            {
                this.heroTalents.talents[x] = Convert.ToInt32(talents[x].Value, Globals.culture);
                levelsGiven += this.heroTalents.talents[x];
            }
            if (levelsGiven > 25)
            {
                this.loadHeroLevel();
                for (int x = 0; x < talents.Count; x++)
                {
                    this.heroTalents.talents[x] = 0;
                }
            }
        }
        /// <summary>
        /// Rewrites heroTalents from scratch with one Talent per slot, ids starting at 1, and
        /// writes the save; loadTalents reads them back by position.
        /// </summary>
        public void saveTalents()
        {
            List<XElement> ele = (from t in this.saveFile.Element("Root").Descendants("heroTalents")
                                  select t).ToList();

            if (ele.Count == 0)
            {
                this.saveFile.Element("Root").Add(new XElement("heroTalents", ""));
            }
            else
            {
                this.saveFile.Element("Root").Element("heroTalents").Value = "";
            }

            for (int x = 0; x < this.heroTalents.talents.Count; x++)
            {
                this.saveFile.Element("Root").Element("heroTalents").Add(new XElement("Talent", new XAttribute("id", (x + 1)), this.heroTalents.talents[x]));
            }
            HandleSaveFormates(this.saveFile);
        }
        /// <summary>
        /// Free points are heroLevel minus TalentsSpent, e.g. level 7 with 4 spent gives 3.
        /// TalentsSpent must be current, which LoadGame ensures by calling CalculateSpentPoints
        /// first.
        /// </summary>
        public void calculatePointsAvailable()
        {
            this.heroTalents.TalentPoints = this.heroLevel - this.heroTalents.TalentsSpent;
        }
        /// <summary>
        /// Clears every talent and returns all points in memory only; saveTalents must run for the
        /// change to reach the file.
        /// </summary>
        public void resetPoints()
        {
            for (int x = 0; x < heroTalents.talents.Count; x++)
            {
                heroTalents.talents[x] = 0;
            }
            heroTalents.TalentPoints = heroLevel;
            heroTalents.TalentsSpent = 0;
        }
        //user busisness
        public void ValidateUserID()
        {
            // Busy-waits on the calling thread until LoadId or UserResponse clears loadingID, so
            // the user ID is settled before validation is sent.
            while (loadingID) { }
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(new AsyncCallback(ValidateUserRequest), "http://scores.example/scores/validate-user.php");
            }
            catch
            {

            }
        }
        /// <summary>
        /// Sends the stored userId together with the current user name for the server to check.
        /// </summary>
        public void ValidateUserRequest(IAsyncResult ascb)
        {
            XDocument xml = new XDocument(
           new XElement("Root",
            new XElement("Entry",
                new XElement("userId", this.userId),
                new XElement("userName", GameGlobals.username))));
            Globals.mcIo.OnGetRequestStream(ascb, new System.AsyncCallback(ValidateUserResponse), xml.ToString());
        }
        /// <summary>
        /// Only a result of 3 changes anything: the returned id replaces userId and the existing
        /// userId element, and the save is written. Any other result, or an unreadable reply,
        /// leaves the ID as it is.
        /// </summary>
        public void ValidateUserResponse(IAsyncResult ascb)
        {
            XDocument resultXML = Globals.mcIo.ReadAsyncXML(ascb);
            if (resultXML != null)
            {
                List<XElement> elements = (from t in resultXML.Descendants("Root")
                                           select t).ToList();
                if (elements.Count > 0)
                {
                    int result = Convert.ToInt32(elements[0].Element("result").Value, Globals.culture);
                    if (result == 3)
                    {
                        this.userId = Convert.ToInt32(elements[0].Element("id").Value, Globals.culture);
                        this.saveFile.Element("Root").Element("userId").Value = this.userId.ToString();
                        HandleSaveFormates(this.saveFile);
                    }
                }
            }
        }
    }
}
