/*
 * Builds and runs the pre-level screen for one level: title and level name, a left panel that
 * switches between story text and high scores, a difficulty picker, a star row for the chosen
 * difficulty, and a drag-and-drop tower loadout on the right. The constructor reads the level's
 * node from WorldMapNodes.xml, the player's save and the tower XML files, then builds every
 * widget. Update and Draw must then both run each frame. Update handles input and rebuilds the lit
 * stars, and Draw reads the saved high score and lays out the widgets. Pressing play saves the
 * loadout and difficulty before handing a LevelStartInfo to the PlayLevel callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Xml.Linq;

using Object2d;

namespace Hydraulic_Empire
{
    class WorldLevelUI
    {
        /// <summary>
        /// Number of tower buttons per row in the button grid; the column is Buttons.Count modulo
        /// this and the row is Buttons.Count divided by it.
        /// </summary>
        int towerButtonRowLength;
        Int32 levelId;
        /// <summary>
        /// Id of the tower the level requires; it stays -1 when the level file yields none, so no
        /// button matches it.
        /// </summary>
        int newTower = -1;
        Int32 difficulty;
        /// <summary>
        /// The Level element for this level from WorldMapNodes.xml; it supplies the name and story
        /// text.
        /// </summary>
        XElement Node;
        /// <summary>
        /// Which left-panel view is drawn: 0 shows the story and portrait, 1 shows the high scores.
        /// </summary>
        int leftColState;

        Animated2d leftCol;
        Animated2d leftColTop;
        Animated2d rightCol;
        Animated2d playBtnFrame;
        Animated2d scoreBox;
        Animated2d title;
        Animated2d difficultyFrame;
        Animated2d difficultyTitle;
        Animated2d towerSelect;
        Animated2d towerStats;
        Animated2d keeperPortrait;
        Button2d playBtn;
        Button2d backBtn;
        Button2d highScores;
        Button2d story;

        DragAndDropSet towerSet;
        Animated2d storyComingSoon;
        Animated2d towerStatsComingSoon;

        /// <summary>
        /// Five grey stars that are always drawn; litStars is drawn after them and covers the first
        /// N, where N is the star count for the current difficulty.
        /// </summary>
        List<Animated2d> unlitStars = new List<Animated2d>();
        List<Animated2d> litStars = new List<Animated2d>();
        Animated2d lockIndicator;

        List<Tower> towers = new List<Tower>();
        PatchNotes notes;
        string levelName;
        /// <summary>
        /// Title of the highlighted tower, refreshed in Update and drawn in the right column once
        /// it is not null.
        /// </summary>
        string selectedTowerName;

        ButtonClick Return;
        PassObject PlayLevel;
        RadioButtonControl radioButtons;
        RadioButtonControl leftColumnButtons;
        HighScores highscores;
        TutorialBit storyArea;

        SpriteFont levelFont;

        /// <summary>
        /// The order below matters: Node must be loaded before ChooseDefaultLeft and the name
        /// lookup read it, and difficulty must be loaded before the tooltip, the radio selection
        /// and the star count use it. Layout coordinates are written in a fixed reference size and
        /// multiplied by GameGlobals.scaleX and scaleY.
        /// </summary>
        public WorldLevelUI(Int32 ID, PassObject PLAYLEVEL, ButtonClick RETURN)
        {
            levelId = ID;
            PlayLevel = PLAYLEVEL;
            Return = RETURN;

            towerButtonRowLength = 5;

            // If no Level element has this id, Node is null and the next two steps throw.
            LoadLevelNode();
            ChooseDefaultLeft();
            levelName = Node.Element("name").Value.ToString();
            highscores = new HighScores(levelId, levelName);

            levelFont = Globals.content.Load<SpriteFont>("Fonts/Moolboran");

            title = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/Title"), new Vector2(Globals.screenWidth / 2, 135 * GameGlobals.scaleY), new Vector2(822 * GameGlobals.scaleX, 269 * GameGlobals.scaleY), new Vector2(822, 269), Color.White);
            towerSelect = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/TowerSelectTitle"), new Vector2(1660 * GameGlobals.scaleX, 260 * GameGlobals.scaleY), new Vector2(587 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), new Vector2(587, 125), Color.White);
            difficultyTitle = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/DifficultyTitle"), new Vector2(1660 * GameGlobals.scaleX, 70 * GameGlobals.scaleY), new Vector2(587 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), new Vector2(587, 125), Color.White);
            towerStats = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/TowerStatsTitle"), new Vector2(1660 * GameGlobals.scaleX, 685 * GameGlobals.scaleY), new Vector2(587 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), new Vector2(587, 125), Color.White);
            // The lock indicator is built here but is not drawn in Draw.
            lockIndicator = new Animated2d(Globals.content.Load<Texture2D>("2d/Misc/Locked"), new Vector2(1845 * GameGlobals.scaleX, 385 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), Color.White);

            backBtn = new TextButton(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/BackButton"), new Vector2(250 * GameGlobals.scaleX, 1000 * GameGlobals.scaleY), new Vector2(340 * GameGlobals.scaleX, 65 * GameGlobals.scaleY), new Vector2(700, 130), Return, Globals.content.Load<SpriteFont>("Fonts/Arial24"), "", Color.Black);
            keeperPortrait = new Animated2d(Globals.content.Load<Texture2D>("2d/Misc/BuilderPortrait"), new Vector2(245 * GameGlobals.scaleX, 385 * GameGlobals.scaleY), new Vector2(150 * GameGlobals.scaleX, 150*GameGlobals.scaleY), new Vector2(512, 128), Color.White);
            // Has to run before the first ParseDifficulty call below and before
            // radioButtons.SelectRadio(difficulty).
            LoadLastDifficulty();

            storyComingSoon = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/ComingSoonOverlay"), new Vector2(260 * GameGlobals.scaleX, 600 * GameGlobals.scaleY), new Vector2(445 * GameGlobals.scaleX, 250 * GameGlobals.scaleY), new Vector2(1920, 1080), Color.White);


            highScores = new TextButton(Globals.content.Load<Texture2D>("2d/Buttons/Menus/HighScoresButton"), new Vector2(375 * GameGlobals.scaleX, 250 * GameGlobals.scaleY), new Vector2(215 * GameGlobals.scaleX, 40 * GameGlobals.scaleY), new Vector2(215, 40), RunHighScores, Globals.content.Load<SpriteFont>("Fonts/Arial24"), "", Color.Black);

            highScores.toolTip = new ToolTip("Show the highest scores for " + levelName + " on the " + ParseDifficulty(difficulty) + " difficulty.");

            // The story text replaces the [Player] token with the player's username, and the text
            // is drawn inside a tall rectangle below the left-panel buttons.
            storyArea = new TutorialBit(levelFont, Node.Element("storystart").Value.Replace("[Player]", GameGlobals.username), new Rectangle((int)(35 * GameGlobals.scaleX), (int)(475 * GameGlobals.scaleY), (int)(530 * GameGlobals.scaleX), (int)(1400 * GameGlobals.scaleY)), false, GameGlobals.scale * 0.75f);
            storyArea.vertCentered = false;

            story = new TextButton(Globals.content.Load<Texture2D>("2d/Buttons/Menus/StoryButton"), new Vector2(150 * GameGlobals.scaleX, 250 * GameGlobals.scaleY), new Vector2(215 * GameGlobals.scaleX, 40 * GameGlobals.scaleY), new Vector2(215, 40), RunStory, Globals.content.Load<SpriteFont>("Fonts/Arial24"), "", Color.Black);
            story.toolTip = new ToolTip("Show the story for the level " + levelName);

            playBtn = new TextButton(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/GoButtonInner"), new Vector2(Globals.screenWidth / 2, 861 * GameGlobals.scaleY), new Vector2(290 * GameGlobals.scaleX, 112 * GameGlobals.scaleY), new Vector2(290, 112), PlayButtonClick, null, "", Color.White);
            playBtnFrame = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/GoButtonOutter"), new Vector2(Globals.screenWidth / 2, 851 * GameGlobals.scaleY), new Vector2(411 * GameGlobals.scaleX, 134 * GameGlobals.scaleY), new Vector2(411, 134), Color.White);
            scoreBox = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/Score"), new Vector2(Globals.screenWidth / 2, 993 * GameGlobals.scaleY), new Vector2(822 * GameGlobals.scaleX, 176 * GameGlobals.scaleY), new Vector2(822, 176), Color.White);
            // The side columns are each two sevenths of the screen wide. The left one is centred
            // at one seventh of the width, and the right one at six sevenths, so it covers the
            // last two sevenths.
            leftCol = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/LeftBKGLevelSelect"), new Vector2((Globals.screenWidth * 2 / 7) / 2, (Globals.screenHeight) / 2), new Vector2(Globals.screenWidth * 2 / 7, Globals.screenHeight), new Vector2(549, 1080), Color.White);
            // The category frame is 24.2% of the screen height, centred at half that height, so
            // its top edge sits at the top of the screen.
            leftColTop = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/LeftMenuCatagoryFrame"), new Vector2((Globals.screenWidth * 2 / 7) / 2, (Globals.screenHeight * 0.242f) / 2), new Vector2(Globals.screenWidth * 2 / 7, Globals.screenHeight * 0.242f), new Vector2(552, 261), Color.White);
            difficultyFrame = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/DifficultySlider"), new Vector2(1660 * GameGlobals.scaleX, 175 * GameGlobals.scaleY), new Vector2(423 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(1099, 234), Color.White);
            rightCol = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/RightBKGLevelSelect"), new Vector2((Globals.screenWidth * 12 / 7) / 2, (Globals.screenHeight) / 2), new Vector2(Globals.screenWidth * 2 / 7, Globals.screenHeight), new Vector2(549, 1080), Color.White);
            towerSet = new DragAndDropSet(new Vector2(1425 * GameGlobals.scaleX, 235 * GameGlobals.scaleY));

            // Radio values "0" and "1" match the leftColState codes, and LeftColumnChanged parses
            // them back into the field.
            leftColumnButtons = new RadioButtonControl(Globals.content.Load<SpriteFont>("Fonts/Arial16"), "", new Vector2(150 * GameGlobals.scaleX, 200 * GameGlobals.scaleY), Color.Black, LeftColumnChanged);
            leftColumnButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Buttons/Menus/StoryButton"), new Vector2(0 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(215 * GameGlobals.scaleX, 40 * GameGlobals.scaleY), new Vector2(215, 40), Color.White, Color.Blue, "0");
            leftColumnButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Buttons/Menus/HighScoresButton"), new Vector2(225 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(215 * GameGlobals.scaleX, 40 * GameGlobals.scaleY), new Vector2(215, 40), Color.White, Color.Blue, "1");
            // leftColState was already chosen by ChooseDefaultLeft, so the highlighted radio
            // matches the panel being shown.
            leftColumnButtons.SelectRadio(leftColState);

            radioButtons = new RadioButtonControl(Globals.content.Load<SpriteFont>("Fonts/Arial16"), "", new Vector2(1485 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), Color.Black, DifficultyChange);
            radioButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/DifficultyButtonEasy"), new Vector2(-10 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(128, 128), Color.White, Color.Blue, "0");
            // radioList's last entry is the radio just added, so each tooltip lands on the
            // matching difficulty button.
            radioButtons.radioList[radioButtons.radioList.Count - 1].toolTip = new ToolTip("This is the easiest difficulty\n for Tower Defense beginners.");
            radioButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/DifficultyButtonMedium"), new Vector2(115 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(128, 128), Color.White, Color.Blue, "1");
            radioButtons.radioList[radioButtons.radioList.Count - 1].toolTip = new ToolTip("This is the medium difficulty\n for avid Tower Defense players.");
            radioButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/DifficultyButtonHard"), new Vector2(240 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(128, 128), Color.White, Color.Blue, "2");
            radioButtons.radioList[radioButtons.radioList.Count - 1].toolTip = new ToolTip("This is the hard difficulty\n for only the bravest of players.");
            radioButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/DifficultyButtonVeryHard"), new Vector2(365 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(128, 128), Color.White, Color.Blue, "3");
            radioButtons.radioList[radioButtons.radioList.Count - 1].toolTip = new ToolTip("This is the hardest difficulty\n defeat is almost guaranteed.");
            // Radio values "0" to "3" are the same indices ParseDifficulty uses for its names.
            radioButtons.SelectRadio(difficulty);

            // With a spacing of 113, the five stars sit at x = 735, 848, 961, 1074 and 1187 before
            // scaling, so the middle star is near 960, the horizontal centre that Draw uses for
            // the level name.
            PlaceUnlitStars(113);
            PlaceLitStars(113, highscores.getStarCount(difficulty));

            int numButtons = 5;
		
		    // Five empty slots in one row 93 units apart, at x = 50, 143, 236, 329 and 422, each
		    // 90 units square.
		    for (int i = 0; i < numButtons; i++)
            {
			    towerSet.AddSlot(new DragAndDropSlot(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/TowerButtonEmpty"), new Vector2(50 * GameGlobals.scaleX + i * 93 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(90 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(90, 90), Color.White,false));		
            }

            // Works on a copy of the save's tower ids, so appending the required tower below does
            // not change GameGlobals.save.towers.
            List<string> current = new List<string>();

            for (int i=0;i<GameGlobals.save.towers.Count;i++)
            {
                current.Add(GameGlobals.save.towers[i]);
            }

            //Look for new towers

            try
            {
                // If the level file has no newTower element, newTowerXML[0] throws and the empty
                // catch skips the whole block, so no slot is locked and newTower stays -1.
                XDocument loadLevel = Globals.OpenFileAll("XML/Levels/" + Convert.ToString(levelId) + ".xml");
                List<XElement> newTowerXML = (from t in loadLevel.Descendants("newTower") select t).ToList();

                XDocument loadTower = Globals.OpenFileAll("XML/Towers.xml");
                // Matches the required tower's id text against the id attribute of each Tower
                // element to find its name for the button texture.
                List<XElement> levelMatches = (from t in loadTower.Descendants("Tower") where t.Attribute("id").Value == newTowerXML[0].Value select t).ToList();

                string name = levelMatches[0].Element("name").Value;

                // The required tower goes straight into the last slot, index 4, and the slot is
                // locked so it stays filled.
                towerSet.Slots[4].item = new DragAndDropButton(Globals.content.Load<Texture2D>("2d/Buttons/UI/" + name + "Button"),
                new Vector2(40 * GameGlobals.scaleX + (towerSet.Buttons.Count % towerButtonRowLength) * 80 * GameGlobals.scaleX, 215 * GameGlobals.scaleY + 80 * GameGlobals.scaleY * (towerSet.Buttons.Count / towerButtonRowLength)), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(256, 256), null, Color.White, Convert.ToInt32(newTowerXML[0].Value, Globals.culture));
                towerSet.Slots[4].locked = true;
                towerSet.Slots[4].toolTip = new ToolTip("This tower is required for this level and has already been selected.");
                newTower = Convert.ToInt32(newTowerXML[0].Value, Globals.culture);
                // A level can require a tower the player does not own yet. In that case its id is
                // appended so the button loop below still builds a button for it.
                if (newTowerXML.Count > 0)
                {
                    bool exists = false;
                    for (int i = 0; i < current.Count; i++)
                    {
                        if (current[i] == newTowerXML[0].Value)
                        {
                            exists = true;
                        }
                    }
                    if (!exists)
                    {
                        current.Add(newTowerXML[0].Value);
                        newTower = Convert.ToInt32(newTowerXML[0].Value, Globals.culture);
                    }
                }
            }
            catch
            {
            }

            // Builds one button per id in current, in save order. Ids with no matching Tower
            // element get no button and do not advance the grid position.
            for (int i = 0; i < current.Count; i++)
            {
                XDocument loadTower = Globals.OpenFileAll("XML/Towers.xml");
                List<XElement> levelMatches = (from t in loadTower.Descendants("Tower") where t.Attribute("id").Value == current[i] select t).ToList();
                if (levelMatches.Count > 0)
                {
                    // Grid position comes from how many buttons already exist. For example, with
                    // six buttons already added, the seventh goes to column 6 % 5 = 1 and row 6 /
                    // 5 = 1, so x = 50 + 94 = 144 and y = 240 + 80 = 320 before scaling.
                    towerSet.AddButton(new DragAndDropButton(Globals.content.Load<Texture2D>("2d/Buttons/UI/" + levelMatches[0].Element("name").Value + "Button"), new Vector2(50 * GameGlobals.scaleX + ((towerSet.Buttons.Count % towerButtonRowLength) * 94 * GameGlobals.scaleX), 240 * GameGlobals.scaleY + 80 * GameGlobals.scaleY * (towerSet.Buttons.Count / towerButtonRowLength)), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(256, 256), null, Color.White, Convert.ToInt32(current[i], Globals.culture)));
                    // The required tower's button is marked used because its copy already sits in
                    // locked slot 4.
                    if (Convert.ToInt32(current[i], Globals.culture) == newTower)
                    {
                        towerSet.Buttons[towerSet.Buttons.Count - 1].ToggleUsed();
                        towerSet.Buttons[towerSet.Buttons.Count - 1].toolTip = new ToolTip("The " + levelMatches[0].Element("name").Value + " is required for this level and has already been selected.");
                    }
                    else
                    {
                        towerSet.Buttons[towerSet.Buttons.Count - 1].toolTip = new ToolTip(levelMatches[0].Element("toolTip").Value + " Drag it to a slot above to activate it for the upcoming fight!");
                    }
                }
            }
            // Runs last because it needs the buttons that now exist and the filled slot 4. That
            // lets it skip a saved required tower and put the other saved towers into the
            // remaining empty slots.
            LoadTowerArrangement();
        }

        public void Update()
        {
            // Comparing this frame's keyboard with the last frame's fires Return only on the frame
            // Escape goes down, not on every frame it is held.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
            {
                // The tooltip is cleared first so one shown on this screen does not stay on screen
                // after leaving it.
                Globals.activeToolTip = null;
                Return();
            }
            backBtn.Update(Vector2.Zero);
            playBtn.Update(Vector2.Zero);
            towerSet.Update(Vector2.Zero);
            leftColumnButtons.Update(Vector2.Zero);
            radioButtons.Update(Vector2.Zero);

            // Lit stars are rebuilt every frame from the high-score star count, so they follow
            // difficulty changes without any other code rebuilding them.
            litStars.Clear();
            PlaceLitStars(113, highscores.getStarCount(difficulty));

            // High scores only get input while their panel is the one shown.
            if (leftColState == 1)
                highscores.Update();

            XDocument open = Globals.OpenFileAll("XML/Towers.xml");
            List<XElement> results =
                (from t in open.Descendants("Tower")
                 select t).ToList();
            // Highlighted is used as a position in the list of Tower elements in file order; it is
            // not compared with their id attributes.
            selectedTowerName = results[towerSet.Highlighted].Element("title").Value; 

        }

        /// <summary>
        /// Sets the starting left-panel view. A completed level shows high scores. An uncompleted
        /// level shows its story, unless the story text is still the exact placeholder, in which
        /// case it falls back to high scores. A Lvl entry under Completed with this level's id
        /// counts as completion, whatever its difficulty.
        /// </summary>
        public void ChooseDefaultLeft()
        {
            List<XElement> levelData =
                                    (from t in GameGlobals.save.saveFile.Descendants("Completed").Descendants("Lvl") where Convert.ToInt32(t.Attribute("id").Value, Globals.culture) == levelId select t).ToList();

            string story = Node.Element("storystart").Value;
            bool hasStory = story != "Story coming soon...";
            if (levelData.Count > 0)
            {
                //Level Complete -- Show High Scores
                leftColState = 1;
            }
            else if (levelData.Count == 0 && hasStory)
            {
                //Not Completed AND there IS a story -- Show Story
                leftColState = 0;
            }
            else if (levelData.Count == 0 && !hasStory)
            {
                //Not Complete AND there IS NO story -- Show Highscores
                leftColState = 1;
            }
        }

        /// <summary>
        /// Runs when a difficulty radio is picked. It parses the radio's value into difficulty and
        /// points the tooltip and the high-score panel at it; the stars catch up on the next
        /// Update.
        /// </summary>
        public void DifficultyChange(object INFO)
        {
            difficulty = Convert.ToInt32(radioButtons.selected.Value, Globals.culture);
            highScores.toolTip = new ToolTip("Show the highest scores for " + levelName + " on the " + ParseDifficulty(difficulty) + " difficulty.");
            highscores.setDifficulty(difficulty);
            highscores.reloadScores();
        }

        /// <summary>
        /// Runs when a left-panel radio is picked; the radio value is parsed straight into the
        /// state code Draw checks.
        /// </summary>
        public void LeftColumnChanged(object INFO)
        {
            leftColState = Convert.ToInt32(leftColumnButtons.selected.Value, Globals.culture);
        }

        /// <summary>
        /// Uses the first LastDifficulty element under Root in the save, or 1 (Medium) when there
        /// is none. A stored value outside 0 to 3 would make ParseDifficulty throw.
        /// </summary>
        public void LoadLastDifficulty()
        {
            var Settings = (from t in GameGlobals.save.saveFile.Element("Root").Descendants("LastDifficulty") select t).ToList();

            if (Settings.Count != 0)
            {
                difficulty = Convert.ToInt32(Settings[0].Value, Globals.culture);
            }

            else
                difficulty = 1;
        }

        /// <summary>
        /// Picks the first Level element whose id attribute equals levelId written as text, or null
        /// if none matches.
        /// </summary>
        public void LoadLevelNode()
        {
            XDocument doc = XDocument.Load("XML/WorldMapNodes.xml");
            Node = (from el in doc.Descendants("Level")
                    where el.Attribute("id").Value == levelId.ToString()
                    select el).FirstOrDefault();
        }

        /// <summary>
        /// Fills towers with one instance of each of ten tower types at the origin, in this fixed
        /// order.
        /// </summary>
        public void LoadTowers()
        {
            towers.Add(new GatlingGun(Vector3.Zero, null, null));
            towers.Add(new BombLauncher(Vector3.Zero, null, null));
            towers.Add(new PressureCannon(Vector3.Zero, null, null));
            towers.Add(new FlakCannon(Vector3.Zero, null, null));
            towers.Add(new PistonTrap(Vector3.Zero, null, null));
            towers.Add(new AcidTrap(Vector3.Zero, null, null));
            towers.Add(new Flamethrower(Vector3.Zero, null, null));
            towers.Add(new SludgeSlinger(Vector3.Zero, null, null));
            towers.Add(new TeslaTower(Vector3.Zero, null, null));
            towers.Add(new ScorpionTower(Vector3.Zero, null, null));
        }

        /// <summary>
        /// Restores the last saved loadout in the saved order. An id is skipped if a slot already
        /// holds it, as with the required tower in slot 4, or if no button has that id. Otherwise
        /// its button goes into the first empty slot and is marked used. Once all slots are full,
        /// any remaining saved ids are left out.
        /// </summary>
        public void LoadTowerArrangement()
        {

            bool xmlExists = GameGlobals.save.saveFile.Element("Root").Element("LastTowerSetup") != null;

            List<XElement> lastTowers = new List<XElement>();

            if (xmlExists)
            {
                lastTowers = (from t in GameGlobals.save.saveFile.Element("Root").Element("LastTowerSetup").Descendants("towerID") select t).ToList();
            }

            for (int i = 0; i < lastTowers.Count; i++)// go through all of the towers, because you have to put in the towers one at a time.
            {
                bool errorTower = false; // this means that the tower is already in a slot.
                int pos = -1; // this will hold the position of the tower at i, if it is at i at some point.
                for (int j = 0; j < towerSet.Slots.Count; j++)// if the tower is already in the set, then there is no need to put it in the set again.  If not, we need to put it in.
                {
                    if (towerSet.Slots[j].item != null)
                    {
                        if (Convert.ToInt32(lastTowers[i].Value, Globals.culture) == towerSet.Slots[j].item.id)
                        {
                            errorTower = true;
                            break;
                        }
                    }
                }
                if (!errorTower)
                {
                    for (int j = 0; j < towerSet.Buttons.Count; j++)// find the button that belongs to this tower.
                    {
                        if (Convert.ToInt32(lastTowers[i].Value, Globals.culture) == towerSet.Buttons[j].id)
                        {
                            pos = j;
                            break;
                        }
                    }
                    if (pos >= 0)
                    {
                        for (int j = 0; j < towerSet.Slots.Count; j++)
                        {
                            if (towerSet.Slots[j].item == null)
                            {// go through all the slots and see if there is an empty one we can put the button into.
                                towerSet.Slots[j].item = towerSet.Buttons[pos];
                                towerSet.Buttons[pos].ToggleUsed();
                                break;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Turns a difficulty index into its name: 0 Easy, 1 Medium, 2 Hard, 3 Very Hard. Any other
        /// index throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public string ParseDifficulty(int diff)
        {
            List<string> difficulty = new List<string>()
            {
                "Easy","Medium","Hard","Very Hard"
            };
            // The local list is named like the difficulty field; within this method, difficulty
            // means the list.
            return difficulty[diff];
        }

        /// <summary>
        /// Starting needs at least one tower id from the slots. When there is one, the loadout and
        /// difficulty are saved before the PlayLevel callback runs and the music is set to fade.
        /// When there is none, only a floating message is shown and nothing is saved.
        /// </summary>
        public void PlayButtonClick()
        {
            List<string> selected = new List<string>();
            selected = towerSet.ReturnIds();

            if (selected.Count > 0)
            {
                // The difficulty passed to the level is parsed from the selected radio, while the
                // save below uses the difficulty field that DifficultyChange keeps.
                LevelStartInfo lvlPoints = new LevelStartInfo(0, Convert.ToInt32(radioButtons.selected.Value, Globals.culture), selected);
                SaveTowerArrangement(selected);
                SaveLastDifficulty(difficulty);
                PlayLevel(lvlPoints);
                Globals.backgroundMusic.fadeOut = true;
            }
            else
            {
                Globals.msgList.Add(new FloatingMessage("You must select at least 1 tower", new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), 3000, true));
            }

        }

        /// <summary>
        /// Adds numOfStars lit stars at the same x positions as the unlit row, from x = 735 with a
        /// step of offset. Callers clear litStars first, because this method only appends.
        /// </summary>
        public void PlaceLitStars(Int32 offset, Int32 numOfStars)
        {

            // this method shows the user how many stars they have earned on a previously played level.
            for (int i = 0; i < numOfStars; i++)
            {
                litStars.Add(new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/EndLevel/StarLit"), new Vector2((735 + i * ((offset))) * GameGlobals.scaleX, 990 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(128, 128), Color.White));
            }
        }

        /// <summary>
        /// Always adds exactly five stars. It is only called once, in the constructor, so the unlit
        /// row is never duplicated.
        /// </summary>
        public void PlaceUnlitStars(Int32 offset)
        {
            for (int i = 0; i < 5; i++)
            {
                unlitStars.Add(new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/EndLevel/StarUnlit"), new Vector2((735 + i * (offset)) * GameGlobals.scaleX, 990 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(128, 128), Color.White));
            }
        }

        /// <summary>
        /// Switches the panel directly and does not move the leftColumnButtons highlight.
        /// </summary>
        public void RunHighScores()
        {
            leftColState = 1;
        }

        public void RunStory()
        {
            leftColState = 0;
        }

        /// <summary>
        /// Converts the slot ids from strings to integers with the game's culture before the save
        /// writes them; a non-numeric id would throw FormatException here.
        /// </summary>
        public void SaveTowerArrangement(List<string> xmlValues)
        {
            // Create a list from the original 
            List<Int32> convertedValues = new List<Int32>();

            for (int i = 0; i < xmlValues.Count; i++)
            {
                convertedValues.Add(Convert.ToInt32(xmlValues[i], Globals.culture));
            }

            GameGlobals.save.saveTowerSetUp(convertedValues);
        }
        public void SaveLastDifficulty(int difficulty)
        {
            GameGlobals.save.saveLastDifficulty(difficulty);
        }
        /// <summary>
        /// Draws back to front in call order, so later widgets cover earlier ones. The lit stars
        /// follow the unlit stars and the score box, and the active left panel is drawn last.
        /// </summary>
        public void Draw()
        {

            // Looks the score up every frame: the first Completed Lvl entry matching this level
            // and the current difficulty, or "0" if the level has not been completed on that
            // difficulty.
            List<XElement> highScore = (from t in GameGlobals.save.saveFile.Descendants("Completed").Descendants("Lvl") where Convert.ToInt32(t.Attribute("id").Value, Globals.culture) == levelId && t.Attribute("diff").Value == difficulty.ToString() select t).ToList();
            string score = "0";
            if (highScore.Count > 0)
            {
                score = highScore[0].Element("score").Value.ToString();
            }

            string highscoreTitle = "Your High Score on " + ParseDifficulty(difficulty) + ": " + score;
            title.Draw();

            // Measured sizes are multiplied by the same scale the text is drawn with, so
            // subtracting half the width centres it. The name is centred at x = 960 and the
            // high-score line at x = 250, before scaling.
            Vector2 size = levelFont.MeasureString(levelName) * 2 * GameGlobals.scale;
            Vector2 size2 = levelFont.MeasureString(highscoreTitle) * 1 * GameGlobals.scale;

            Globals.spriteBatch.DrawString(levelFont, levelName, new Vector2(960 * GameGlobals.scaleX - size.X / 2f, 20 * GameGlobals.scaleY), Color.Black, 0, Vector2.Zero, 2 * GameGlobals.scale, SpriteEffects.None, 0);

            leftCol.Draw();
            leftColTop.Draw();
            Globals.spriteBatch.DrawString(levelFont, highscoreTitle, new Vector2(250 * GameGlobals.scaleX - size2.X / 2f, 115 * GameGlobals.scaleY), Color.Black, 0, Vector2.Zero, 1 * GameGlobals.scale, SpriteEffects.None, 0);

            rightCol.Draw();
            backBtn.Draw(Vector2.Zero);
            playBtnFrame.Draw();
            playBtn.Draw(Vector2.Zero);

            // The name stays null until the first Update sets it, so the first Draw can skip it.
            if (selectedTowerName != null)
            Globals.spriteBatch.DrawString(levelFont, selectedTowerName, new Vector2(Globals.screenWidth -350*GameGlobals.scaleX, 750*GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.85f * GameGlobals.scale, SpriteEffects.None, 0);

            scoreBox.Draw();


            towerSelect.Draw(Vector2.Zero);
            difficultyTitle.Draw(Vector2.Zero);
            towerStats.Draw(Vector2.Zero);
            difficultyFrame.Draw(Vector2.Zero);
            towerSet.Draw(Vector2.Zero);
            leftColumnButtons.Draw(Vector2.Zero, GameGlobals.scale);
            radioButtons.Draw(Vector2.Zero, GameGlobals.scale);


            for (int i = 0; i < unlitStars.Count; i++)
            {
                unlitStars[i].Draw(Vector2.Zero);
            }
            for (int i = 0; i < litStars.Count; i++)
            {
                litStars[i].Draw(Vector2.Zero);
            }

            // Only one of the two views is drawn, chosen by leftColState.
            if (leftColState == 0)
            {
                storyArea.Draw(Vector2.Zero);
                keeperPortrait.Draw(Vector2.Zero);
            }

            if (leftColState == 1)
            {
                highscores.Draw();
            }
        }
    }
}
