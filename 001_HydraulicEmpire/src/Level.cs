using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Object2d;
using Object3d;
using System.Xml.Linq;
using System.Linq;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Holds all state of one level. ReloadLevel does not reset these fields; it hands the stored
    /// LevelStartInfo to the Reload delegate instead.
    /// </summary>
    class Level
    {
        #region Declarations

        #region Bools

        /// <summary>
        /// Set when a repath is requested while the pathing thread is still busy. Update starts the
        /// thread once it reports Done and then clears this flag.
        /// </summary>
        bool repathMobs;
        bool loss;
        bool win;
        /// <summary>
        /// Stays false until SpendScrap, AddTower or an ability order sets it. Until then waves and
        /// interest do not advance, and isPaused is true.
        /// </summary>
        bool levelStarted;
        bool displayPath;
        bool clickUsed;
        /// <summary>
        /// Set by UseAbility and cleared at the end of Update. This keeps ability targeting from
        /// consuming a click in the same Update pass that chose the ability.
        /// </summary>
        bool waitOnAbility;
        /// <summary>
        /// Recomputed at the start of every Update. It is true when paused is 1, the level has not
        /// started, the level is lost, or a tutorial is active. The value is passed to the UI and
        /// the builder.
        /// </summary>
        bool isPaused;
        /// <summary>
        /// Debug toggle; when true, Draw shows the shadow map in a 500 by 500 square at the top
        /// left.
        /// </summary>
        bool showShadowMap;
        /// <summary>
        /// Cleared before the mob loop and set again if any mob is not Dead. When no waves remain,
        /// a false value lets the end timer run toward Win.
        /// </summary>
        bool somethingIsAlive;
        bool musicStarted;
        #endregion

        #region Ints
        /// <summary>
        /// Set to 10 in the constructor. Each mob that leaves the list with leaked set costs one
        /// life, and Loss runs once this reaches zero or below.
        /// </summary>
        int lives;
        /// <summary>
        /// Selects the level XML, the scene file and the world-map node for music.
        /// </summary>
        int id;
        /// <summary>
        /// Handed back through the Return delegate by ReturnToWorld and passed to the win screen.
        /// </summary>
        int gameId;
        /// <summary>
        /// Holds 0 or 1 rather than a bool. PauseGame flips it with 1 - paused, and opening the
        /// back menu sets it to 1.
        /// </summary>
        int paused;
        int difficulty;
        /// <summary>
        /// One-based wave counter. It only increases when a finished wave still leaves others
        /// queued, so after the last wave it equals totalWaves.
        /// </summary>
        int currentWave;
        int totalWaves;
        /// <summary>
        /// Counts each mismatch that CheckScrap finds between scrap and its copies, and is reported
        /// to the win screen.
        /// </summary>
        int scrapEdits;

        #endregion

        #region Floats
        float hexWidth;
        float scrollSpeed;
        /// <summary>
        /// Backing field for Scrap. Write it through the property so that scrap2, scrap3 and scrap4
        /// stay consistent; otherwise the next CheckScrap lowers it to the smallest copy.
        /// </summary>
        float scrap;
        /// <summary>
        /// Runs Repath in the background. SellTower, StartSetTower and Update all check Done before
        /// calling StartThread.
        /// </summary>
        Object2d.EndingThread pathingThread;
        Object2d.EndingThread loadTowerThread;
        float totalExp;
        /// <summary>
        /// Fraction of a tower's TotalValue refunded by SellTower, and also the fraction counted as
        /// tower value on the win screen.
        /// </summary>
        float sellCoefficent;
        /// <summary>
        /// Paces interest payments, which happen only while the level is started, unpaused and free
        /// of tutorials. It is constructed with 4000.
        /// </summary>
        Object2d.McTimer interestTimer;
        Object2d.McTimer endTimer;
        Object2d.McTimer musicStartTimer;
        /// <summary>
        /// Sum of five times each interest payment; it is added to the tower value sent to the win
        /// screen.
        /// </summary>
        float interestGained;
        /// <summary>
        /// Scrap as read from the level XML, before starting-scrap improvements are applied.
        /// </summary>
        float startingScrap;

        #endregion

        #region Strings
        /// <summary>
        /// Class name of the tower StartSetTower will create; SetTower fills it in.
        /// </summary>
        string waitingTowerString;
        /// <summary>
        /// Name of the ability being targeted, or empty when none is armed. "Snipe" targets a mob,
        /// while every other name targets the ground under selectionGear.
        /// </summary>
        string abilityString;
        #endregion

        #region Vectors
        /// <summary>
        /// Written to Globals3d at the start of Draw. Panning and zooming move it relative to
        /// viewPoint.
        /// </summary>
        protected Vector3 camera;
        protected Vector3 viewPoint;
        /// <summary>
        /// Built in LoadLevel from the grid size. Its X and Y bound panning through frustum tests,
        /// and its Z bounds camera height.
        /// </summary>
        protected Vector3 scrollBoxMax;
        protected Vector3 scrollBoxMin;
        #endregion

        #region Animated2ds
        protected Animated2d pauseIndicator;
        #endregion

        #region Buttons
        Button2d pauseButton;
        Button2d pathButton;
        Button2d exitMenu;
        #endregion

        #region GridObjects

        protected GridObject selectedBuild;
        /// <summary>
        /// Grid object whose tower menu is open. Update and Draw cast it to Tower.
        /// </summary>
        protected GridObject selected;

        #endregion

        #region Doodads
        /// <summary>
        /// Ground marker that follows the mouse at height 0.1 while a non-Snipe ability is armed.
        /// Its position becomes the builder's targetLoc on the click.
        /// </summary>
        protected Doodad selectionGear;
        /// <summary>
        /// Scaled to the selected tower's Range in X and Y, placed just above the tower, and drawn
        /// while a tower is selected.
        /// </summary>
        protected Doodad rangeFinder;
        #endregion

        #region Indicators
        protected StunIndicator stunIcon;
        #endregion

        #region GridLocations
        /// <summary>
        /// Empty cell that the tower select menu was opened for; SetTower builds on it.
        /// </summary>
        protected HexGridLocation selectedGridLoc;
        #endregion

        #region Player

        protected Builder builder;
        #endregion

        #region Xelements
        protected List<XElement> wavesXML;
        protected List<XElement> builderStartXML;
        #endregion

        #region Ray
        protected Ray touchRay;
        #endregion

        #region Sounds
        protected SoundEffect nextWaveSound;
        #endregion

        #region UserInterface

        protected Ui UI;

        #endregion

        #region Lists

        List<Vector3> currentPath, tempPath;

        List<TowerButton> towerButtons;

        List<PurchaseButton> abilityButtons;

        /// <summary>
        /// Shared with the pathing thread through Repath, so adds, removals and per-mob updates
        /// take lock(mobs).
        /// </summary>
        List<Mob> mobs;
        /// <summary>
        /// Towers placed on the grid but not yet built. The builder receives this list, and
        /// AddTower, which is passed to the builder, adds finished towers to towers.
        /// </summary>
        List<GridObject> towersToConstruct;
        List<GridObject> towers;
        List<Projectile> projectiles;
        /// <summary>
        /// Reordered farthest from the camera first by SortEffects after each live Update.
        /// </summary>
        List<Effect3d> effects;

        /// <summary>
        /// Pending waves in order. Only waves[0] is updated, and it is removed once done.
        /// </summary>
        List<Wave> waves;

        protected List<Tutorial> tutorials;
        /// <summary>
        /// While set, the live game update is skipped and only this tutorial is updated.
        /// </summary>
        protected Tutorial activeTutorial;

        /// <summary>
        /// Updated even while paused, and removed once no longer Active.
        /// </summary>
        List<EffectAnimated> effectsAnimated;

        #endregion

        #region DelegateFunctions
        /// <summary>
        /// Receives levelPacket from ReloadLevel.
        /// </summary>
        PassObject Reload;
        /// <summary>
        /// Called with (gameId, loss) by ReturnToWorld and with (null, null) by ExitLevel.
        /// </summary>
        PassTwoObjects Return;
        #endregion

        #region Screens
        /// <summary>
        /// Public copy of Scrap kept at twice its value. CheckScrap compares half of it with scrap.
        /// </summary>
        public float scrap2;
        protected HexGrid grid;
        protected BuildingIndicator buildingIndicator;
        protected LossScreen lossScreen;
        protected TowerMenu towerMenu;
        protected TowerInfoMenu towerInfoMenu;
        protected TowerSelectMenu towerSelectMenu;
        protected MobInfoMenu mobInfoMenu;
        protected BackMenu backMenu;
        /// <summary>
        /// Plain public copy of Scrap, checked by CheckScrap.
        /// </summary>
        public float scrap3;
        protected ControlsMenu controlsMenu;
        protected WinScreen winScreen;
        /// <summary>
        /// Second plain public copy of Scrap, checked by CheckScrap.
        /// </summary>
        public float scrap4;
        #endregion

        #region Scene

        protected Scene scene;

        #endregion

        #region Save
        protected LevelStartInfo levelPacket;
        #endregion

        #region Textures

        /// <summary>
        /// Square render target sized by shadowQuality. It is disposed when the level is exited,
        /// reloaded or returned from.
        /// </summary>
        protected RenderTarget2D shadowTarget;
        #endregion
        #region Music
        public BackgroundSoundControl backgroundMusic;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Order matters here. LoadLevel creates the grid, the builder and the waves, so it must
        /// run before the camera is centred on the builder and before the UI receives the first
        /// waves.
        /// </summary>
        public Level(int ID, int GAMEID, LevelStartInfo INFO, PassTwoObjects RETURN, PassObject RELOAD, PassObject SHOWTALENTTREE) 
        {
            id = ID;
            gameId = GAMEID;
            Return = RETURN;
            Reload = RELOAD;
            difficulty = INFO.difficulty;
            // Pays interest once per period while the game is live; see the interest step in
            // Update.
            interestTimer = new McTimer(4000);
            lossScreen = new LossScreen(ReturnToWorld);
            winScreen = new WinScreen(INFO, ReturnToWorld, RELOAD, SHOWTALENTTREE);
            levelPacket = INFO;
            loss = false;
            win = false;
            levelStarted = false;
            displayPath = false;
            showShadowMap = false;
            somethingIsAlive = true;
            paused = 0;
            // Waves are counted from 1 for display.
            currentWave = 1;
            scrollSpeed = 0.3f;
            endTimer = new McTimer(2500);
            musicStartTimer = new McTimer(400);
            towerMenu = new TowerMenu(CloseTowerMenu, SpendScrap, SellTower, AddEffect);
            towerInfoMenu = new TowerInfoMenu(CloseTowerMenu);
            currentPath = new List<Vector3>();
            tempPath = new List<Vector3>();
            towerButtons = new List<TowerButton>();
            abilityButtons = new List<PurchaseButton>();
            mobs = new List<Mob>();
            towersToConstruct = new List<GridObject>();
            towers = new List<GridObject>();
            projectiles = new List<Projectile>();
            effects = new List<Effect3d>();
            waves = new List<Wave>();
            tutorials = new List<Tutorial>();
            effectsAnimated = new List<EffectAnimated>();

            mobInfoMenu = new MobInfoMenu();
            backMenu = new BackMenu(INFO, ExitLevel, ReloadLevel, ShowControlsMenu, ContinueLevel);
           controlsMenu = new ControlsMenu(ReturnToLevel);

            abilityString = "";
            waitOnAbility = false;

            totalExp = 0;
            sellCoefficent = .7f;
            scrapEdits = 0;
            musicStarted = false;

            #region LoadAudio
            // Looks up this level's node in WorldMapNodes.xml by its id attribute; First throws if
            // no node matches. The music element is a one-based index into GameGlobals.bkgSounds,
            // so music 1 plays entry 0.
            XDocument levelInfoFile = XDocument.Load("XML/WorldMapNodes.xml");
            var levelInfo = from t in levelInfoFile.Descendants("Level")
                            where t.Attribute("id").Value == ID.ToString()
                            select t;
            int music = Convert.ToInt32(levelInfo.First().Element("music").Value, Globals.culture);



            backgroundMusic = new BackgroundSoundControl(1f, false);
            backgroundMusic.AddSong(GameGlobals.bkgSounds[music - 1].path, GameGlobals.bkgSounds[music - 1].volume);
            // Starts silent. Update calls Play once musicStartTimer fires and then updates the
            // volume from Globals.volumeMusic.
            backgroundMusic.volume = 0;
            #endregion
            #region LoadGameSpecfic
            Object3d.Globals3d.lightPos = new Vector3(-15, -30, 35)*2;
            hexWidth = 6;

            // Camera offset from the view point: 25 back in Y and 35 up. The builder's XY is added
            // after LoadLevel.
            camera = new Vector3(0, -25, 35);





            // Picks the texture subfolder from graphicQuality. A value of 1 loads from "256\\", 0
            // loads from "128\\", and any other value loads straight from the tower folder.
            string graphicString = "";
            if (Globals.graphicQuality == 1)
            {
                graphicString = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                graphicString = "128\\";
            }
            // Cleared so this level's texture keys are added to an empty collection.
            GameGlobals.LoadedTextures.Clear();
            Texture2D test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\GatlingGun\\" + graphicString + "GatlingGun_normal");
            GameGlobals.LoadedTextures.Add("GatlingNormal", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\GatlingGun\\" + graphicString + "GatlingGun_specular");
            GameGlobals.LoadedTextures.Add("GatlingSpecular", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\PressureCannon\\" + graphicString + "PressureCannon_normal");
            GameGlobals.LoadedTextures.Add("PressureCannonNormal", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\PressureCannon\\" + graphicString + "PressureCannon_specular");
            GameGlobals.LoadedTextures.Add("PressureCannonSpecular", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\Flamethrower\\" + graphicString + "Flamethrower_normal");
            GameGlobals.LoadedTextures.Add("FlamethrowerNormal", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\Flamethrower\\" + graphicString + "Flamethrower_specular");
            GameGlobals.LoadedTextures.Add("FlamethrowerSpecular", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\ScorpionTower\\" + graphicString + "ScorpionTower_normal");
            GameGlobals.LoadedTextures.Add("ScorpionTowerNormal", test);

            test = Globals.content.Load<Texture2D>("sourceimages\\Towers\\ScorpionTower\\" + graphicString + "ScorpionTower_specular");
            GameGlobals.LoadedTextures.Add("ScorpionTowerSpecular", test);




            LoadLevel(id, INFO);

            lives = 10;

            // Centres the view on the builder's start XY at height zero and shifts the camera by
            // the same XY so it keeps its offset. For example, a builder at (30, -20) gives
            // viewPoint (30, -20, 0) and camera (30, -45, 35).
            viewPoint = new Vector3(builder.Pos.X, builder.Pos.Y, 0);
            camera += new Vector3(viewPoint.X, viewPoint.Y, 0);

            Object3d.Globals3d.cameraPosition = camera;
            Object3d.Globals3d.viewPoint = viewPoint;



            // Button positions and sizes are multiplied by GameGlobals.scaleX and scaleY. The
            // source region is 256 by 256.
            pauseButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\pauseButton"), new Vector2(Globals.screenWidth - 40 * GameGlobals.scaleX, 155 * GameGlobals.scaleY), new Vector2(80 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(256, 256), new ButtonClick(PauseGame), Color.White);
            pauseButton.toolTip = new ToolTip("Pauses the game. You can also press spacebar to pause the game.");
            pathButton = new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\PathButton"), new Vector2(Globals.screenWidth - 130 * GameGlobals.scaleX, 155 * GameGlobals.scaleY), new Vector2(80 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(256, 256), new ButtonClick(DisplayPath), Color.White);
            pathButton.toolTip = new ToolTip("Toggles the pathing display. You can also press P.");
            exitMenu = new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\ExitMenuButton"), new Vector2(60 * GameGlobals.scaleX, 155 * GameGlobals.scaleY), new Vector2(80 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(256, 256), new ButtonClick(ToggleBackMenu), Color.White);
            // Scene file name is built from the level id; e.g. id 4 reads
            // "Levels/Scenes/Level4.xml".
            scene = new Scene("Levels/Scenes/Level" + id + ".xml", new Vector3(0, -1000, 50));


            // Repath is the work method behind the background pathing used after placing or
            // selling towers.
            pathingThread = new EndingThread(Repath, true, null);
            loadTowerThread = new EndingThread(StartSetTower, false, null);
            waitingTowerString = "";



            UI = new Ui();

            // The UI receives at most the first three waves. Update passes one more each time a
            // wave finishes, so up to three stay queued.
            for (int i = 0; i < 3; i++)
            {
                if (i < waves.Count)
                {
                    UI.ProcessWave(waves[i]);
                }
            }
            pauseIndicator = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\PauseIndicator"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(400 * GameGlobals.scaleX, 400 * GameGlobals.scaleY), new Vector2(400, 400), Color.White);

            selectionGear = new Doodad(Globals.content.Load<Model>("assets\\Particles\\SelectionGear"), new Vector3(0), new Vector3(1), new Vector3(0), new Vector3(1));
            selectionGear.AlwaysDraw = true;

            rangeFinder = new Doodad(Globals.content.Load<Model>("assets\\Particles\\RangeFinder"), new Vector3(0), new Vector3(1), new Vector3(0), new Vector3(1));
            rangeFinder.AlwaysDraw = true;
            rangeFinder.shaderPackage = new PlainColorPackage();

            stunIcon = new StunIndicator(new Vector3(0, 0, 0));
            stunIcon.AlwaysDraw = true;
            stunIcon.shaderPackage = new PlainColorPackage();


            buildingIndicator = new BuildingIndicator(new Vector3(0, 0, 4));

            #region MakeRenderTarget

            // Shadow target size: 2048 by default, 1024 when shadowQuality is 1, and 512 when it
            // is 0.
            int size = 2048;

            if (Globals.shadowQuality == 1)
            {

                size = 1024;

            }
            else if (Globals.shadowQuality == 0)
            {
                size = 512;

            }


            shadowTarget = new RenderTarget2D(Globals3d.graphicsDevice, size, size, false,
                                          Globals3d.graphicsDevice.DisplayMode.Format,
                                          DepthFormat.Depth24);

            #endregion
            nextWaveSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\NextRoundLong Low");
            // Reset here because the win screen reads it when the level ends.
            GameGlobals.heroScore = 0;



            #endregion
        }
        #endregion

        #region Properties


        /// <summary>
        /// The setter also writes scrap2 as twice the value and scrap3 and scrap4 as the value
        /// itself; setting 120 stores 240 in scrap2. CheckScrap relies on these copies agreeing.
        /// </summary>
        public float Scrap
        {
            get { return scrap; }

            set
            {

                scrap = value;
                scrap2 = value * 2;
                scrap3 = value;
                scrap4 = value;
            }
        }

        #endregion

        #region Functions

        #region Update
        /// <summary>
        /// One step of the level. Flags are reset, music and scrap are checked, and the pause state
        /// is computed. Then, unless the level is won or lost, menus, the grid and the live
        /// simulation are updated, and input is handled for abilities, selection, builder orders,
        /// camera and hotkeys, ending with the win and loss checks. Constant buttons, the scene and
        /// the shadow map are updated every time.
        /// </summary>
        public void Update()
        {
            // Per-frame input state. cursorSlot chooses the cursor image, and uiTouched records
            // that something already consumed this frame's click, so later branches skip it.
            GameGlobals.cursorSlot = 0;
            Globals.uiTouched = false;
            clickUsed = false;
            musicStartTimer.UpdateTimer(Globals.gameTime);
            // Music starts once, after musicStartTimer first passes its test; from then on only
            // its volume is updated.
            if (musicStartTimer.Test() && !musicStarted) {
                backgroundMusic.Play();
                musicStarted = true;
            } else if (musicStarted) {
                backgroundMusic.Update(Globals.volumeMusic);
            }

            
            // Runs before anything reads Scrap this frame, so the scrap copies are reconciled
            // first.
            CheckScrap();

            if (paused == 1 || !levelStarted || loss)
            {
                isPaused = true;
            }
            else
            {
                isPaused = false;
            }

            if (activeTutorial != null)
            {
                isPaused = true;
            }
            UI.Update(isPaused);




            #region NotLossOrWin

            if (!loss && !win)
            {

                #region ActivateMenu
                // Escape is edge-triggered: it reacts only on the frame the key goes down. It
                // first closes any open tower or mob menu. Otherwise it cycles the back menu the
                // same way ToggleBackMenu does.
                if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
                {
                    if (towerMenu.active || towerInfoMenu.Active == 1 || mobInfoMenu.Active == 1 || towerSelectMenu.Active) {

                        towerMenu.CloseMenu(null);
                        towerInfoMenu.Close();
                        CloseTowerSelectMenu(null);
                        CloseMobMenu();

                    } else {

                        if (backMenu.Active != 1 && !controlsMenu.active)
                        {

                            backMenu.Open();
                            if (Globals.activeToolTip != null) {
                                Globals.activeToolTip = null;
                            }

                            paused = 1;
                        }
                        else if (controlsMenu.active)
                        {
                            controlsMenu.active = false;
                            backMenu.Open();
                        }
                        else
                        {
                            backMenu.Close();
                            paused = 0;
                        }
                    }
                }
                #endregion

                #region GameUpdates

                // Grid coordinates under the mouse, if any. Later branches check HasValue before
                // using them.
                Vector2? gridPos = grid.GetMousePos();


                #region IfTowerMenu
                {

                    // Keeps the tower menu anchored to the selected tower's screen position. The
                    // menu takes input only while the tower is not upgrading.
                    if (towerMenu.active && selected != null)
                    {
                        towerMenu.center = Globals3d.WorldSpaceToScreenSpace(selected.Pos);

                        Tower sel = (Tower)selected;
                        if (!sel.upgrading)
                        {

                            towerMenu.Update(Scrap, Vector2.Zero);
                        }

                    }
                    if (towerSelectMenu.active)
                    {
                        // Anchors the select menu to the chosen empty cell's asset on screen.
                        towerSelectMenu.center = Globals3d.WorldSpaceToScreenSpace(selectedGridLoc.asset.Pos);

                        towerSelectMenu.Update(Scrap, Vector2.Zero);
                    }
                }
                #endregion
              
                #region AbilityPlacement
                // While an ability is armed, uiTouched is set every frame so the selection and
                // tower-select branches below stay idle. For non-Snipe abilities, the gear follows
                // the mouse on the plane at height 0.1; Snipe targets mobs instead.
                if (abilityString != "")
                {
                    Globals.uiTouched = true;
                    GameGlobals.cursorSlot = 2;
                    if (abilityString != "Snipe")
                    {
                        selectionGear.Pos = Globals3d.WorldSpaceFromScreenSpaceAtHeight(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y), .1f);

                    }
                }
                #endregion

                #region Animations
                // Animated effects advance even when paused. Removing an element in place with i--
                // re-checks the element that shifted into slot i.
                for (int i = 0; i < effectsAnimated.Count; i++)
                {
                    effectsAnimated[i].Update();
                    if (!effectsAnimated[i].Active)
                    {
                        effectsAnimated.RemoveAt(i);
                        i--;
                    }
                }
                #endregion
                #region Buttons
               
                #region AbilityButtons
                for (int i = 0; i < abilityButtons.Count; i++)
                {
                    // Every ability button receives the builder's current mana each frame.
                    abilityButtons[i].Update(Vector2.Zero, builder.CurrentMana);

                    
                }
                #endregion

#endregion

                #region Menus
                backMenu.Update();
                controlsMenu.Update();

                // Receives selected cast to Tower, which is null when nothing is selected.
                towerInfoMenu.Update((Tower)selected);
                mobInfoMenu.Update();
                #endregion

               
                #region Grid
                grid.Update(null);
                #endregion

                buildingIndicator.Update();

                stunIcon.Update();



                // Starts a repath that was deferred while the thread was busy.
                if (pathingThread.Done && repathMobs)
                {
                    pathingThread.StartThread(null);
                    repathMobs = false;
                }




                // Tutorials are polled only when none is active. The first one to become active is
                // taken; it cancels any armed ability and clears the builder's queued actions.
                if (activeTutorial == null && tutorials.Count > 0)
                {
                    for (int i = 0; i < tutorials.Count; i++)
                    {
                        tutorials[i].Update(grid, mobs, towers, builder, Scrap);
                        if (tutorials[i].active)
                        {
                            activeTutorial = tutorials[i];
                            abilityString = "";
                            builder.RemoveAllActions();
                            break;
                        }

                    }
                }

                #region GameIsLive

                // The live game runs only when unpaused and with no tutorial. The builder,
                // projectiles, mobs, towers and effects run even before levelStarted; only waves
                // and interest wait for it.
                if (paused != 1 && activeTutorial == null)
                {
                    if (levelStarted)
                    {
                        #region Waves
                        if (waves.Count > 0)
                        {
                            // Only the front wave advances. When it is done, its bonus is paid and
                            // it is removed. currentWave and the builder's WaveBuff of 0.065 apply
                            // only when another wave follows.
                            waves[0].Update(grid);

                            if (waves[0].done)
                            {
                                
                           
                                    AddScrap(waves[0].bonus);
                               

                                waves.RemoveAt(0);
                                if (waves.Count > 0)
                                {
                                    currentWave++;
                                    builder.WaveBuff(.065f);
                                }

                                // The next-wave sound plays only if the sound limiter accepts it
                                // for its full duration.
                                if (Globals.soundLimiter.AddSoundIfNoOther("NextWaveSound", (int)nextWaveSound.Duration.TotalMilliseconds))
                                {
                                    GameGlobals.soundSpawns++;
                                    nextWaveSound.Play(Globals.volumeSound * .4f, 0, 0);
                                }
                                // Example with five waves: the constructor showed waves 1 to 3.
                                // When wave 1 ends, waves[2] is wave 4, the one the UI has not yet
                                // received.
                                if (waves.Count >= 3)
                                {
                                    UI.ProcessWave(waves[2]);
                                }
                            }


                        }
                        #endregion
                        #region IncomeInterest

                        interestTimer.UpdateTimer(Globals.gameTime);
                        if (interestTimer.Test())
                        {
                            // Interest is the lower of round((Scrap + 15) × 0.011) and sqrt(Scrap
                            // + 15). Scrap 100 gives min(1, 10.7) = 1, and Scrap 1000 gives
                            // min(11, 31.9) = 11. The square root only becomes the lower value
                            // above about 8250 scrap; for example, 10000 gives min(110, 100.07) =
                            // 100.07.
                            float interestval = ((float)Math.Min((int)Math.Round(((Scrap+15) * .011f)), Math.Sqrt(Scrap+15)));
                            // Recorded at five times the payment, for the win-screen score.
                            interestGained += (interestval*5);
                            Scrap += interestval;
                            interestTimer.Reset();

                        }
                        #endregion
                    }

                    #region Builder
                    // The builder is locked here and at the MoveTo write below.
                    lock (builder)
                        builder.Update(grid, mobs, towers, towersToConstruct, isPaused);
                    #endregion

                    #region Projectiles
                    for (int i = 0; i < projectiles.Count; i++)
                    {
                        projectiles[i].Update(mobs);
                        if (projectiles[i].done)
                        {
                            projectiles.RemoveAt(i);
                            i--;
                        }
                    }
                    #endregion

                    #region Mobs

                    // Mobs are updated one at a time under the lock, so the pathing thread's
                    // Repath cannot run between a mob's update and the list changing.
                    somethingIsAlive = false;
                    for (int i = 0; i < mobs.Count; i++)
                    {
                        lock (mobs)
                            mobs[i].Update(grid, mobs, towers);
                        if (mobs[i].Dead == false)
                        {
                            somethingIsAlive = true;
                        }



                        // A mob leaves the list once it is no longer Active. A leak costs a life,
                        // and a Dead mob adds its exp to totalExp. Removal happens under the lock,
                        // and i-- re-checks the shifted slot.
                        if (!mobs[i].Active)
                        {
                            if (mobs[i].leaked)
                            {
                                lives--;
                            }
                            if (mobs[i].Dead)
                            {
                                // Sniper achievement: the mob was killed with killedType "1" after
                                // completing every grid node, had at most one path node left, and
                                // lay within 3 units in XY of the last node's world position.
                                if (mobs[i].killedType == "1" && mobs[i].CompletedNodes == grid.nodes.Count && mobs[i].PathNodes.Count <= 1) {
                                    Vector3 endPathNode = grid.GetWorldPos(grid.nodes[grid.nodes.Count - 1].gridPos);
                                    if (Globals.GetDistance(new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y), new Vector2(endPathNode.X, endPathNode.Y)) < 3) {
                                        GameGlobals.achievementFlags.sniper = true;
                                    }
                                }
                                totalExp += mobs[i].exp;
                            }
                            lock (mobs)
                            {
                                mobs.RemoveAt(i);
                            }
                            i--;
                        }
                    }

                    #endregion


                    #region Towers
                    for (int i = 0; i < towers.Count; i++)
                    {
                        towers[i].Update(mobs, paused);
                    }

                    #region Effect3ds
                    for (int i = 0; i < effects.Count; i++)
                    {
                        effects[i].Update();
                        if (effects[i].finished)
                        {
                            effects.RemoveAt(i);
                            i--;
                        }
                    }
                    #endregion
                    #endregion


                    // Keeps effects ordered far to near for alpha drawing in Draw.
                    SortEffects();
                }

                
                else if(activeTutorial != null) {

                    // While a tutorial is shown, only it updates. Once it reports inactive, it is
                    // removed for good and play resumes on the next frame.
                    if (activeTutorial.active)
                    {
                        
                        activeTutorial.Update(grid, mobs, towers, builder, Scrap);
                        // If the tutorial moved the camera through Globals3d, copying the new
                        // camera back keeps Draw from overwriting it with stale field values.
                        if (activeTutorial.changedCamera) {
                            camera = Globals3d.cameraPosition;
                            viewPoint = Globals3d.viewPoint;
                        }
    
                    }
                    else
                    {
                        tutorials.Remove(activeTutorial);
                        activeTutorial = null;
                    }
                }

                

                #endregion
                #endregion

                #region Input

                // View vector from camera to view point, as Draw last set them. Panning keeps it
                // unchanged, and zooming rescales it.
                Vector3 mdif = Globals3d.viewPoint - Globals3d.cameraPosition;

                #region Picking
                touchRay = Globals3d.MousePicking(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y));



                #endregion

                #region Ability Targeting
                // Skipped on the Update pass in which UseAbility armed the ability; see
                // waitOnAbility.
                if (abilityString != "" && !waitOnAbility)
                {

                    #region Snipe
                    // Snipe needs a left-click release on a live mob with no assignment. The mob
                    // becomes builder.abilityTarget, and the loop stops at the first hit.
                    if (abilityString == "Snipe")
                    {
                        for (int i = 0; i < mobs.Count; i++)
                        {
                            if (mobs[i].BB.Intersects(touchRay).HasValue)
                            {
                                if (!mobs[i].Dead)
                                {
                                    bool proceed = true;
                                    if (mobs[i].assignment != null) {
                                        proceed = false;
                                    }

                                    if (proceed)
                                    {
                                        GameGlobals.cursorSlot = 4;
                                    
                                        if (Globals.LeftClickRelease())
                                        {
                                            Globals.uiTouched = true;
                                            // Move and attack orders are dropped so the ability
                                            // action is not queued behind them.
                                            builder.RemoveActions("MoveToLocation");
                                            builder.RemoveActions("AttackTarget");
                                            builder.AddAction(new UnitAction(abilityString, 1));
                                            builder.abilityTarget = mobs[i];
                                            levelStarted = true;
                                            abilityString = "";
                                            CloseTowerSelectMenu(null);

                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                    #endregion
                    #region NonSnipe

                    else
                    {
                        // Non-Snipe abilities fire on any left-click release, aimed at the gear's
                        // current position on the ground.
                        if (Globals.LeftClickRelease())
                        {
                            Globals.uiTouched = true;

                            builder.RemoveActions("MoveToLocation");
                            builder.RemoveActions("AttackTarget");
                            builder.AddAction(new UnitAction(abilityString, 1));

                            levelStarted = true;
                            builder.targetLoc = new Vector3(selectionGear.Pos.X, selectionGear.Pos.Y, selectionGear.Pos.Z);
                            abilityString = "";
                            CloseTowerSelectMenu(null);
                        }

                    }
                    #endregion

                }

                #endregion


                #region UserSelections

                // Selection runs only when no click has been consumed this frame. Clicking an
                // occupied cell selects its tower, while a left click over an empty cell closes
                // the tower menu.
                if (selectedBuild == null && !Globals.uiTouched)
                {
                    if (gridPos.HasValue && !Globals.uiTouched)
                    {
                        HexGridLocation loc = grid.GetGridLocation(new Vector2(gridPos.Value.X, gridPos.Value.Y));

  

                        if (!grid.IsLocationEmpty(new Vector2(gridPos.Value.X, gridPos.Value.Y)))
                        {
                            GameGlobals.cursorSlot = 3;
                            // Re-clicking the tower that is already selected does nothing, so its
                            // menu is not reopened.
                            if (loc != null && selected != loc.OccupiedBy && Globals.LeftClick())
                            {
                                Globals.uiTouched = true;
                                selected = loc.OccupiedBy;
                                Tower select = (Tower)selected;
                                // The range finder mesh is scaled by Range in X and Y only, so it
                                // shows the range as a flat disc of that radius around the tower.
                                rangeFinder.Scale = new Vector3(select.Range, select.Range, 1);
                                rangeFinder.Pos = new Vector3(select.Pos.X, select.Pos.Y, select.Pos.Z + .1f);
                                towerMenu.OpenMenu(new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), selected.menuPacket);
                                towerInfoMenu.Open();
                                mobInfoMenu.Close();
                                CloseTowerSelectMenu(null);
                            }
                        }
                        else
                        {
                            if (Globals.LeftClick())
                            {
                                CloseTowerMenu(null);
                            }
                        }
                    }


                    // A left-click release on a live, unassigned mob opens its info menu. Any
                    // other release closes the mob menu.
                    bool wasTouched = false;
                    if (Globals.LeftClickRelease() && !Globals.uiTouched)
                    {
                        for (int i = 0; i < mobs.Count; i++)
                        {
                            if(mobs[i].assignment == null) { 
                                if (mobs[i].BB.Intersects(touchRay).HasValue)
                                {

                                    if (!mobs[i].Dead)
                                    {
                                        Globals.uiTouched = true;
                                        wasTouched = true;
                                        mobInfoMenu.LoadMob(mobs[i]);
                                        mobInfoMenu.Open();
                                        CloseTowerSelectMenu(null);
                                        break;

                                    }
                                }
                            }
                        }
                        if (!wasTouched)
                        {
                            CloseMobMenu();
                        }

                    }
                }
                #endregion

                // A release over an empty, passable cell opens the tower select menu. While a
                // tutorial is active, only the tutorial's gridLoc is accepted.
                if (selectedBuild == null && !Globals.uiTouched) {
                    if (Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed && gridPos.HasValue && !grid.GetGridLocation(new Vector2(gridPos.Value.X, gridPos.Value.Y)).Impassable) {
                        bool proceed = true;
                        if(activeTutorial != null && activeTutorial.gridLoc != gridPos) {
                            proceed = false;
                        }
                        if (grid.IsLocationEmpty(new Vector2(gridPos.Value.X, gridPos.Value.Y)) && proceed)
                    {
                        selectedGridLoc = grid.GetGridLocation(new Vector2(gridPos.Value.X, gridPos.Value.Y));

                        towerSelectMenu.OpenMenu(new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), selectedGridLoc);
                    }
                    }
                }


                #region Ability Drops
                // A right click over the grid cancels an armed ability. Because of the else-if
                // that follows, builder orders are skipped on that same frame.
                if (gridPos.HasValue && Globals.RightClick() && abilityString != "")
                {
                    abilityString = "";
                }


                #endregion

                #region Builder

                #region Control

                else if (abilityString == "")
                {


                    // Refreshes the shared mouse ray, which is used below to find the ground point
                    // for move orders.
                    Globals3d.mouseRay = Globals3d.MousePicking(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y));

                    bool touched = false;
                    #region BuilderAttack
                    // A right click on a live, unassigned mob replaces any move or attack with an
                    // attack on that mob. Hovering alone sets the attack cursor.
                    for (int i = 0; i < mobs.Count; i++)
                    {
                        if (mobs[i].BB.Intersects(touchRay).HasValue)
                        {
                            if (!mobs[i].Dead)
                            {
                                bool proceed = true;
                                if (mobs[i].assignment != null) {
                                    proceed = false;
                                }

                                if (proceed)
                                {
                                    GameGlobals.cursorSlot = 1;
                                   
                                    if (Globals.RightClick())
                                    {
                                        builder.RemoveActions("MoveToLocation");
                                        builder.RemoveActions("AttackTarget");
                                        builder.AddAction(new UnitAction("AttackTarget", 1));
                                        builder.Target = mobs[i];
                                        builder.SetIndicator();
                                        touched = true;
                                        CloseTowerSelectMenu(null);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region BuilderMove
                    // A right click that hit no mob moves the builder, unless the tower select
                    // menu is open, in which case the click only closes it.
                    if (Globals.RightClick() && !touched)
                    {

                        if (!towerSelectMenu.active)
                        {
                            if (!touched)
                            {

                                float distance = builder.Pos.Z;
                                // Ray-plane intersection at the builder's height, using t = (z -
                                // origin.Z) / direction.Z. A ray from (0, 0, 35) with direction
                                // (0, 0.6, -0.8) and a builder at z 0 gives t = 43.75 and the
                                // point (0, 26.25, 0).
                                Vector3 pos = Globals3d.mouseRay.Position +
                                   ((distance - Globals3d.mouseRay.Position.Z) / Globals3d.mouseRay.Direction.Z) *
                                   Globals3d.mouseRay.Direction;
                                // The target is flattened to just above the ground.
                                pos = new Vector3(pos.X, pos.Y, .01f);

                              

                                lock (builder)
                                    builder.MoveTo = pos;
                                // The whole action queue is cleared, not just move and attack, so
                                // a move cancels queued work as well.
                                builder.actions.Clear();
                                builder.AddAction(new UnitAction("MoveToLocation", 1));

                                effectsAnimated.Add(new MoveArrows(pos + new Vector3(0, 0, .1f)));

                                Vector2? moveLoc = builder.pathingGrid.GetGridPos(new Vector2(pos.X, pos.Y));
                                    // The builder repaths toward the new XY on its own pathing
                                    // grid.
                                    builder.Repath(new Vector2(pos.X, pos.Y));
                            }
                        }
                        else
                        {
                            CloseTowerSelectMenu(null);

                        }
                    }
                    #endregion
                }

                #endregion

                #endregion

                #endregion

                #region Scrolling

                #region Pan

                #region XMovement
                // Pans left on A, Left, or the mouse within 0.25% of the left screen edge. The
                // other three directions follow the same pattern.
                if (Globals.newKeyboard.IsKeyDown(Keys.Left) || Globals.newKeyboard.IsKeyDown(Keys.A) || Globals.mouse.newMousePos.X < Globals.screenWidth * .0025)
                {
                    
                    // A unit sphere placed just past the scroll-box edge is tested against the
                    // frustum. Panning continues only while that sphere is out of view, so it
                    // stops once the box edge becomes visible.
                    if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(scrollBoxMin.X - .5f, viewPoint.Y -1, -.5f), 1)) == ContainmentType.Disjoint)
                    {
                        viewPoint = new Vector3(viewPoint.X - scrollSpeed, viewPoint.Y, viewPoint.Z);
                        // Rebuilding the camera from the unchanged mdif keeps the viewing angle
                        // and height.
                        camera = viewPoint - mdif;
                    }

                }

                if (Globals.newKeyboard.IsKeyDown(Keys.Right) || Globals.newKeyboard.IsKeyDown(Keys.D) || Globals.mouse.newMousePos.X > Globals.screenWidth * .9975)
                {
                    
                    if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(scrollBoxMax.X -.5f, viewPoint.Y - 1, -.5f), 1)) == ContainmentType.Disjoint)
                    {
                        viewPoint = new Vector3(viewPoint.X + scrollSpeed, viewPoint.Y, viewPoint.Z);
                        camera = viewPoint - mdif;
                    }
                }
                #endregion
                #region YMovement
                if (Globals.newKeyboard.IsKeyDown(Keys.Up) || Globals.newKeyboard.IsKeyDown(Keys.W) || Globals.mouse.newMousePos.Y < Globals.screenHeight * .0025)
                {
                   

                    // Up increases Y toward scrollBoxMin.Y, the top edge at +30. Down decreases Y
                    // toward scrollBoxMax.Y, which LoadLevel makes negative because the grid
                    // extends along negative Y.
                    if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(viewPoint.X, scrollBoxMin.Y, -.5f), 1)) == ContainmentType.Disjoint)
                    {
                        viewPoint = new Vector3(viewPoint.X, viewPoint.Y + scrollSpeed, viewPoint.Z);
                        camera = viewPoint - mdif;
                    }
                }

                if (Globals.newKeyboard.IsKeyDown(Keys.Down) || Globals.newKeyboard.IsKeyDown(Keys.S) || Globals.mouse.newMousePos.Y > Globals.screenHeight * .9975)
                {
                   
                    if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(viewPoint.X, scrollBoxMax.Y, -.5f), 1)) == ContainmentType.Disjoint)
                    {
                        viewPoint = new Vector3(viewPoint.X, viewPoint.Y - scrollSpeed, viewPoint.Z);
                        camera = viewPoint - mdif;
                    }
                }
                #endregion

                #endregion

                #region Zoom
                if (Globals.newKeyboard.IsKeyDown(Keys.PageUp))
                {
                    // PageUp scales mdif so its Z shrinks by scrollSpeed. With mdif (0, 25, -35),
                    // the factor (-35 + 0.3) / -35 ≈ 0.991 moves the camera from height 35 to 34.7
                    // along the same line of sight. PageDown raises it by the same amount, and
                    // both repeat every frame while held.
                    camera = viewPoint - mdif * ((mdif.Z + scrollSpeed) / mdif.Z);
                }

                if (Globals.newKeyboard.IsKeyDown(Keys.PageDown))
                {
                    camera = viewPoint - mdif * ((mdif.Z - scrollSpeed) / mdif.Z);
                }
                #endregion

                #region Abilities

                // Number keys 1 to 6 trigger ability buttons by index, edge-triggered. LoadLevel
                // adds four buttons, so keys 5 and 6 find none and do nothing.
                if (Globals.newKeyboard.IsKeyDown(Keys.D1) && !Globals.oldKeyboard.IsKeyDown(Keys.D1))
                {
                    if (abilityButtons.Count > 0)
                    {
                        abilityButtons[0].CallDelegate();
                    }
                }
                if (Globals.newKeyboard.IsKeyDown(Keys.D2) && !Globals.oldKeyboard.IsKeyDown(Keys.D2))
                {
                    if (abilityButtons.Count > 1)
                    {
                        abilityButtons[1].CallDelegate();
                    }
                }
                if (Globals.newKeyboard.IsKeyDown(Keys.D3) && !Globals.oldKeyboard.IsKeyDown(Keys.D3))
                {
                    if (abilityButtons.Count > 2)
                    {
                        abilityButtons[2].CallDelegate();
                    }
                }
                if (Globals.newKeyboard.IsKeyDown(Keys.D4) && !Globals.oldKeyboard.IsKeyDown(Keys.D4))
                {
                    if (abilityButtons.Count > 3)
                    {
                        abilityButtons[3].CallDelegate();
                    }
                }
                if (Globals.newKeyboard.IsKeyDown(Keys.D5) && !Globals.oldKeyboard.IsKeyDown(Keys.D5))
                {
                    if (abilityButtons.Count > 4)
                    {
                        abilityButtons[4].CallDelegate();
                    }
                }
                if (Globals.newKeyboard.IsKeyDown(Keys.D6) && !Globals.oldKeyboard.IsKeyDown(Keys.D6))
                {
                    if (abilityButtons.Count > 5)
                    {
                        abilityButtons[5].CallDelegate();
                    }
                }
                #endregion

                #region PathDisplay
                if (Globals.newKeyboard.IsKeyDown(Keys.P) && !Globals.oldKeyboard.IsKeyDown(Keys.P))
                {
                    DisplayPath();
                }
                #endregion

                #region Pause

                if (Globals.newKeyboard.IsKeyDown(Keys.Space) && !Globals.oldKeyboard.IsKeyDown(Keys.Space))
                {
                    PauseGame();

                }
                #endregion

                #region ShadowMap
                // Holding Q, W, E and RightShift together flips showShadowMap. Because the check
                // is not edge-triggered, it flips on every Update while all four keys are held.
                if (Globals.newKeyboard.IsKeyDown(Keys.Q) && Globals.newKeyboard.IsKeyDown(Keys.W) &&
                    Globals.newKeyboard.IsKeyDown(Keys.E) && Globals.newKeyboard.IsKeyDown(Keys.RightShift))

                {
                    showShadowMap = !showShadowMap;
                }
                #endregion

                #region Cancel
                // Any right-button release deselects the tower and closes its menu, including the
                // release that ends a builder order.
                if (Globals.mouse.New.RightButton == ButtonState.Released && Globals.mouse.Old.RightButton == ButtonState.Pressed)
                {
                    selected = null;
                    CloseTowerMenu(null);
                    Globals.activeToolTip = null;
                }
                #endregion

                #region Zoom
                // Scrolling the wheel back, where the value decreases, raises the camera by 0.9.
                // Scrolling forward lowers it by 0.9, three times the keyboard step.
                if (Globals.mouse.New.ScrollWheelValue < Globals.mouse.Old.ScrollWheelValue)
                {
                    camera = viewPoint - mdif * ((mdif.Z - scrollSpeed * 3) / mdif.Z);

                }
                else if (Globals.mouse.New.ScrollWheelValue > Globals.mouse.Old.ScrollWheelValue)
                {
                    camera = viewPoint - mdif * ((mdif.Z + scrollSpeed * 3) / mdif.Z);
                }
                #endregion

                #region CameraZoomLock
                if (camera.Z < scrollBoxMin.Z)
                {
                    // The camera is rebuilt from mdif with Z moved by the overshoot. For example,
                    // starting at height 22.5, a wheel step to 21.6 is 0.4 under 22, so mdif.Z
                    // becomes -22.9 and the camera lands at 22.9. The upper limit of 42 is handled
                    // the same way, pushing the camera down.
                    camera = viewPoint - mdif * ((mdif.Z - (scrollBoxMin.Z - camera.Z)) / mdif.Z);
                }
                else if (camera.Z > scrollBoxMax.Z)
                {
                    camera = viewPoint - mdif * ((mdif.Z - (scrollBoxMax.Z - camera.Z)) / mdif.Z);
                }

                #endregion

                #endregion

                #endregion

                #endregion

                #region State Check
                // Loss takes priority over Win when both would hold in the same frame.
                if (lives <= 0)
                {

                    Loss();
                }
                else if (waves.Count == 0 && !somethingIsAlive)
                {

                    // During the win countdown, menus are closed every frame, and the end timer
                    // only advances while unpaused. Win fires once endTimer passes its test.
                    if (paused != 1)
                    {
                        CloseMobMenu();
                        CloseTowerMenu(null);
                        CloseTowerSelectMenu(null);
                        backMenu.Close();
                        CloseTowerMenu(null);

                        endTimer.UpdateTimer(Globals.gameTime);

                    }
                    if (endTimer.Test() && paused != 1)
                    {
                        Win();
                    }


                }
                #endregion
            }
            else
            {
                // After Win or Loss, each tower is valued at (int)(TotalValue × 0.7), so 150
                // counts as 105 and 125 as 87. The total is sent with interestGained, exp, lives,
                // scrapEdits and the fraction of waves reached, e.g. wave 6 of 8 gives 0.75.
                int towerTotalValue = 0;
                for (int i = 0; i < towers.Count; i++)
                {
                    Tower t = (Tower)towers[i];
                    towerTotalValue += (int)(t.TotalValue * sellCoefficent);
                }
                winScreen.Update(gameId, id, (int)Scrap, (int)startingScrap, scrapEdits, lives, (int)GameGlobals.heroScore, towerTotalValue + (int)interestGained, totalExp, ((float)currentWave / (float)totalWaves), difficulty);
            }

            #endregion
            #region UpdateConstant

            // These run in every state, including after the level is won or lost.
            pauseButton.Update(Vector2.Zero);
            pathButton.Update(Vector2.Zero);
            exitMenu.Update(Vector2.Zero);
            scene.Update();
            #endregion

            // The shadow map is re-rendered on every Update, so Draw always uses this frame's
            // casters.
            UpdateShadows();
            waitOnAbility = false;
          

        }

        /// <summary>
        /// Renders every shadow caster into scene.renderTarget: the terrain, the builder, built and
        /// unbuilt towers, and mobs. It then restores the back buffer and hands the target to the
        /// scene as its shadow map.
        /// </summary>
        public void UpdateShadows()
        {
            Globals3d.graphicsDevice.SetRenderTarget(scene.renderTarget);
            // Cleared to white with depth 1 before any casters are drawn.
            Globals3d.graphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.White, 1.0f, 0);
             Globals3d.graphicsDevice.BlendState = BlendState.AlphaBlend;
            Globals3d.graphicsDevice.DepthStencilState = DepthStencilState.Default;
            // A shadowQuality of -1 skips all casters, leaving only the white clear as the shadow
            // map.
            if (Globals.shadowQuality != -1) {
                //draw terrain
                scene.DrawShadowMap();

                //draw player
                builder.DrawShadowMap();

                //draw built towers
                for (int i = 0; i < towers.Count; i++)
                {

                    towers[i].DrawShadowMap();

                }


                for (int i = 0; i < towersToConstruct.Count; i++)
                {
                    // Any exception from a tower still under construction is swallowed, so the
                    // remaining casters are still drawn.
                    try { 
                    towersToConstruct[i].DrawShadowMap();
                    } catch { 
                    }
                    
                }

                //draw mobs
                for (int i = 0; i < mobs.Count; i++)
                {
                    mobs[i].DrawShadowMap();

                }
            }
            //back to render
            Globals3d.graphicsDevice.SetRenderTarget(null);
            // Draw passes scene.shadowMap to every 3D object.
            scene.shadowMap = scene.renderTarget;



        }

        #region UpdateFunctions
        /// <summary>
        /// Waves call this to spawn mobs. It takes the same lock as Repath, which walks the list on
        /// the pathing thread.
        /// </summary>
        public void AddMob(Object INFO)
        {
            lock (mobs)
            {
                mobs.Add((Mob)INFO);
            }

        }

        /// <summary>
        /// Towers and waves add projectiles through this. Projectiles update only while the game is
        /// live and are dropped once done.
        /// </summary>
        public void AddProjectile(Object INFO)
        {
            projectiles.Add((Projectile)INFO);
        }

        /// <summary>
        /// Towers, the tower menu, waves and the builder add 3D effects through this. Effects are
        /// removed once finished.
        /// </summary>
        public void AddEffect(Object INFO)
        {
            effects.Add((Effect3d)INFO);
        }

        public void CheckLevelUp()
        {
            int level = GameGlobals.save.heroLevel;
          
        }
        /// <summary>
        /// Compares scrap with half of scrap2, then with scrap3, then with scrap4. On any mismatch,
        /// both values take the smaller one and scrapEdits goes up by one. For example, if Scrap
        /// was set to 150 and scrap is then written directly as 500, the first check restores 150
        /// and counts one edit; scrap3 and scrap4 already hold 150, so they add none.
        /// </summary>
        public void CheckScrap()
        {
            float val;
            if (scrap != scrap2 / 2) {
                val = (float)Math.Min(scrap, scrap2 / 2);
                scrap = val;
                scrap2 = val*2;
                scrapEdits++;
            
            }

            if (scrap != scrap3) {
                val = (float)Math.Min(scrap, scrap3);
                scrap = val;
                scrap3 = val;
                scrapEdits++;
            
            }
            if (scrap != scrap4) {
                val = (float)Math.Min(scrap, scrap4);
                scrap = val;
                scrap4 = val;
                scrapEdits++;
            
            }
        }

        /// <summary>
        /// ITEM is ignored; the parameter exists to match the menu delegate signature. The method
        /// deselects the tower, hides both tower menus and drops any tooltip.
        /// </summary>
        public void CloseTowerMenu(Object ITEM)
        {


            selected = null;
            towerMenu.active = false;
            towerInfoMenu.Close();
            if (Globals.activeToolTip != null) {
                Globals.activeToolTip = null;
            }

        }

        /// <summary>
        /// Forgets the chosen empty cell and hides the select menu. ITEM is ignored.
        /// </summary>
        public void CloseTowerSelectMenu(Object ITEM)
        {

            selectedGridLoc = null;
            towerSelectMenu.active = false;
            if (Globals.activeToolTip != null) {
                Globals.activeToolTip = null;
            }

        }

        public void CloseMobMenu()
        {

            mobInfoMenu.Close();
            if (Globals.activeToolTip != null) {
               Globals.activeToolTip = null;
            }

        }

        /// <summary>
        /// Closes the back menu and unpauses; the back menu calls this.
        /// </summary>
        public void ContinueLevel()
        {
            backMenu.Active = 0;
            paused = 0;

        }


        /// <summary>
        /// Flips whether Draw overlays the grid path; P and the path button both call it.
        /// </summary>
        public void DisplayPath()
        {
            if (displayPath)
            {
                displayPath = false;
            }
            else
            {
                displayPath = true;
            }
        }

        /// <summary>
        /// Leaves through Return(null, null), unlike ReturnToWorld, which passes gameId and the
        /// loss flag.
        /// </summary>
        public void ExitLevel()
        {
            GameGlobals.cursorSlot = 0;
            Return(null, null);
            backgroundMusic.Stop();
            shadowTarget.Dispose();

        }
        #region LoadLevel
        //assume that level passed in is legal
        public void LoadLevel(int ID, LevelStartInfo INFO)
        {
            // Called only from the constructor, before the camera and the UI exist. Achievement
            // flags are reset first so this attempt starts clean.
            GameGlobals.achievementFlags.Reset();
            #region LoadGrid
            XDocument XML = GameGlobals.save.GetFile("XML/Levels/" + Convert.ToString(ID, Globals.culture) + ".xml");
            List<XElement> Lev = (from t in XML.Descendants("Level") select t).ToList();

            // The grid and scroll box come from the first Level element. For a grid of x 10 and y
            // 8 with hexWidth 6, the box runs from (-15, 30, 22) to (76, -56.6, 42).
            if (Lev.Count > 0)
            {
                grid = new HexGrid(Lev[0], Vector3.Zero, hexWidth);
                scrollBoxMin = new Vector3(-(hexWidth * 2.5f), hexWidth * 5, 22);
                scrollBoxMax = new Vector3((Convert.ToInt32(Lev[0].Element("Grid").Element("x").Value, Globals.culture) + 1) * hexWidth + 10, -(Convert.ToInt32(Lev[0].Element("Grid").Element("y").Value, Globals.culture) + 1 + 2.1f) * hexWidth + 10, 42);

            }
            #endregion

            XDocument towerFile = GameGlobals.save.GetFile("XML/Towers.xml");

            #region LoadTowers

            // Starts from the player's towers and appends each level StartTower tId that is not
            // already listed, so models load once per id.
            List<String> currentTowers = new List<string>();
            for (int i = 0; i < INFO.towers.Count; i++) {
                currentTowers.Add(INFO.towers[i]);
            }
            List<XElement> startTowers = (from t in XML.Descendants("StartTower") select t).ToList();
            bool shouldAdd = true;
            for (int i = 0; i < startTowers.Count; i++) {
                shouldAdd = true;
                for (int j = 0; j < currentTowers.Count; j++) {
                    if (startTowers[i].Element("tId").Value == currentTowers[j]) {
                        shouldAdd = false;
                    }
                }
                if (shouldAdd) {
                    currentTowers.Add(startTowers[i].Element("tId").Value);
                }
            }

            // For each listed tower, its models are loaded into LoadedModels and any failure is
            // ignored. Only towers in INFO.towers get a button; towers listed only as level start
            // towers just get their models.
            for (int i = 0; i < currentTowers.Count; i++)
            {
                List<XElement> tDesc = (from t in towerFile.Descendants("Tower") where t.Attribute("id").Value == currentTowers[i] select t).ToList();

                if (tDesc.Count > 0)
                {
                    List<XElement> models = (from t in tDesc.Descendants("Model") select t).ToList();
                    for (int m = 0; m < models.Count; m++)
                    {
                        try {
                            GameGlobals.LoadedModels.Add(models[m].Element("name").Value, Globals.content.Load<Model>("assets\\Towers\\" + Convert.ToString(models[m].Element("path").Value, Globals.culture)));
                        } catch { }
                    }


                    for (int j = 0; j < INFO.towers.Count; j++)
                    {
                        if (INFO.towers[j] == tDesc[0].Attribute("id").Value)
                        {
                            Type type = Type.GetType("Hydraulic_Empire." + tDesc[0].Element("name").Value, true);


                            // A tower instance is created only to read its Price for the button
                            // and its tooltip.
                            Tower temp = (Tower)System.Activator.CreateInstance(type, new Vector3(0, 0, 0), new PassObject(AddProjectile), new PassObject(AddEffect));

                            // Buttons sit 80 pixels apart from x = 40 along the bottom edge,
                            // without the UI scale factors.
                            towerButtons.Add(new TowerButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\" + tDesc[0].Element("name").Value + "Button"), new Vector2(40 + towerButtons.Count * 80, Globals.screenHeight - 35), new Vector2(64, 64), new Vector2(256, 256), new PassObject(SetTower), null, null, Color.White, tDesc[0].Element("name").Value, temp.Price));

                            towerButtons[towerButtons.Count - 1].toolTip = new ToolTip(tDesc[0].Element("toolTip").Value + "\n Cost: " + Convert.ToString(temp.Price, Globals.culture) + " Scrap");


                        }
                    }
                        

                        
                    
                }
            }

            // Built after the buttons exist, since the menu receives the finished list.
            towerSelectMenu = new TowerSelectMenu(towerButtons, CloseTowerSelectMenu, SpendScrap, SellTower);
            #endregion
            #region LoadStartTowers
            // Start towers are placed by grid coordinates, only on empty cells the grid accepts.
            // They go straight into towers, bypassing the builder, and since AddTower is not
            // called, levelStarted stays false.
            List<XElement> sTower = (from t in Lev.Descendants("StartTower") select t).ToList();
            for (int i = 0; i < sTower.Count; i++)
            {

                Type type = Type.GetType("Hydraulic_Empire." + sTower[i].Element("class").Value, true);

                GridObject go = (GridObject)System.Activator.CreateInstance(type, new Vector3(0, 0, 0), new PassObject(AddProjectile), new PassObject(AddEffect));
                Vector2 loc = new Vector2(Convert.ToInt32(sTower[i].Element("Pos").Element("x").Value, Globals.culture), Convert.ToInt32(sTower[i].Element("Pos").Element("y").Value, Globals.culture));
                if (grid.IsLocationEmpty(new Vector2(loc.X, loc.Y)))
                {
                    if (grid.AddObjectToGrid(go, new Vector2(loc.X, loc.Y)))
                    {

                        towers.Add(go);
                    }
                   else { 
                        Globals.msgList.Add(new Message("You can not Block the Path!"));
                   }

                }
            }

            #endregion

            #region LoadTutorials
            // Each tutorial id in the level is looked up in Tutorials.xml. Ids found in the save's
            // tutorialsCompleted are skipped, and the rest are built by reflection from their
            // class name.
            var levelTutorialsXML = (from t in Lev.Descendants("tutorial") select t).ToList();
            XDocument tutorialFile = GameGlobals.save.GetFile("XML/Tutorials.xml");

            for (int i = 0; i < levelTutorialsXML.Count; i++)
            {
                var ofTutorialClass = (from t in tutorialFile.Descendants("Tutorial") where t.Attribute("id").Value == levelTutorialsXML[i].Value select t).ToList();

                if (ofTutorialClass.Count > 0)
                {
                    bool canAdd = true;
                    for (int j = 0; j < GameGlobals.save.tutorialsCompleted.Count; j++)
                    {
                        if (levelTutorialsXML[i].Value == GameGlobals.save.tutorialsCompleted[j])
                        {
                            canAdd = false;
                        }
                    }
                    if (canAdd)
                    {
                        Type type = Type.GetType("Hydraulic_Empire." + ofTutorialClass[0].Element("class").Value, true);
                        tutorials.Add((Tutorial)System.Activator.CreateInstance(type, new Object[] { ofTutorialClass[0] }));
                    }
                }
            }
            #endregion
            #region LoadWaves

            //store waves in order
            wavesXML = (from t in XML.Descendants("Wave") orderby Convert.ToInt32(t.Attribute("i").Value, Globals.culture) select t).ToList();

            //build waves
            for (int i = 0; i < wavesXML.Count; i++)
            {
                // Waves were ordered by their integer i attribute. Each receives its own copy of
                // the spawn position, the difficulty and the level callbacks, and totalWaves is
                // fixed at this count.
                waves.Add(new Wave(wavesXML[i], new Vector3(grid.spawnPos.X, grid.spawnPos.Y, grid.spawnPos.Z),difficulty, AddMob, AddScrap, AddEffect, AddProjectile));
            }
            totalWaves = waves.Count;
            #endregion

            #region  LoadBuilder
            // The builder starts at the first BuilderPos, parsed as decimals with Globals.culture.
            builderStartXML = (from t in XML.Descendants("Level").Descendants("BuilderPos") select t).ToList();
            builder = new Builder(new Vector3((float)(float)Convert.ToDecimal(builderStartXML[0].Element("x").Value, Globals.culture), (float)(float)Convert.ToDecimal(builderStartXML[0].Element("y").Value, Globals.culture), (float)(float)Convert.ToDecimal(builderStartXML[0].Element("z").Value, Globals.culture)),difficulty, AddScrap, AddEffect, AddProjectile, AddTower, grid);

            #endregion




            #region LoadAbilities

            // Four ability buttons in fixed order: bomb, acid rain, snipe and grease. Hotkeys 1 to
            // 4 in Update follow this order. Each cost is read from the builder.
            abilityButtons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Builder\\BombIcon"), new Vector2(70 * GameGlobals.scaleX, Globals.screenHeight - 70 * GameGlobals.scaleY), new Vector2(115 * GameGlobals.scaleX, 115 * GameGlobals.scaleY), new Vector2(256, 256), new PassObject(UseAbility), null, "", Color.White, "PlaceBomb", builder.bombManaCost));
            abilityButtons[abilityButtons.Count - 1].toolTip = new ToolTip("Place a Bomb on the map.\n Cost: " + (int)builder.bombManaCost + " Mana");

            abilityButtons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Builder\\AcidRainIcon"), new Vector2(210 * GameGlobals.scaleX, Globals.screenHeight - 70 * GameGlobals.scaleY), new Vector2(115 * GameGlobals.scaleX, 115 * GameGlobals.scaleY), new Vector2(256, 256), new PassObject(UseAbility), null, "", Color.White, "AcidRain", builder.acidRainManaCost));
            abilityButtons[abilityButtons.Count - 1].toolTip = new ToolTip("Place Acid Rain on the map.\n Cost: " + (int)builder.acidRainManaCost + " Mana");

            abilityButtons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Builder\\SnipeIcon"), new Vector2(350 * GameGlobals.scaleX, Globals.screenHeight - 70 * GameGlobals.scaleY), new Vector2(115 * GameGlobals.scaleX, 115 * GameGlobals.scaleY), new Vector2(256, 256), new PassObject(UseAbility), null, "", Color.White, "Snipe", builder.snipeManaCost));
            abilityButtons[abilityButtons.Count - 1].toolTip = new ToolTip("Use Snipe on a Mob,\n Snipe is a powerful armor piercing shot.\n Cost: " + (int)builder.snipeManaCost + " Mana");

            abilityButtons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Builder\\GreaseIcon"), new Vector2(490 * GameGlobals.scaleX, Globals.screenHeight - 70 * GameGlobals.scaleY), new Vector2(115 * GameGlobals.scaleX, 115 * GameGlobals.scaleY), new Vector2(256, 256), new PassObject(UseAbility), null, "", Color.White, "Grease", builder.greaseCost));
            abilityButtons[abilityButtons.Count - 1].toolTip = new ToolTip("Place grease puddle on the map.\n Greatly reduces mob movement speed.\n Cost: " + (int)builder.greaseCost + " Mana");


            #endregion

            // Starting scrap is the level value after StartingScrapImprovement entries, capped at
            // ceil(base × 1.2). With base 200, improvements giving 260 are cut to 240, and 210.3
            // becomes 211.
            Scrap = Convert.ToInt32(Lev[0].Element("scrap").Value, Globals.culture);
            startingScrap = Convert.ToInt32(Lev[0].Element("scrap").Value, Globals.culture);

            float newScrap = Scrap;
            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                if (GameGlobals.save.improvements[i].objectClass == "StartingScrapImprovement")
                {
                    Scrap = GameGlobals.save.improvements[i].Apply(Scrap);
                }
            }
            Scrap = (float)Math.Min((float)Math.Ceiling(newScrap * 1.2), (float)Math.Ceiling(Scrap));
            



        }









        /// <summary>
        /// Sets the loss flag and clears any tooltip. Update then only feeds the win screen, and
        /// Draw shows it.
        /// </summary>
        public void Loss()
        {
            loss = true;
            if (Globals.activeToolTip != null) {
                Globals.activeToolTip = null;
            }

        }

        /// <summary>
        /// Flips paused between 0 and 1; Space and the pause button call it.
        /// </summary>
        public void PauseGame()
        {
            paused = 1 - paused;

        }

        /// <summary>
        /// Stops music, frees the shadow target and hands the original start info to the Reload
        /// delegate.
        /// </summary>
        public void ReloadLevel(Object INFO)
        {
           
            backgroundMusic.Stop();
            shadowTarget.Dispose();
            Reload(levelPacket);
          


        }

        /// <summary>
        /// Runs on the pathing thread. It recomputes the grid's node paths first, then repaths
        /// every mob under the mobs lock so the main loop cannot modify the list meanwhile.
        /// </summary>
        public void Repath(Object INFO)
        {
            grid.RepathAllNodes();

            lock (mobs)
            {
                for (int i = 0; i < mobs.Count; i++)
                {
                    mobs[i].Repath(grid);
                }
            }
        }

        /// <summary>
        /// Cycles three states. If neither menu is open, it opens the back menu and pauses. If the
        /// controls menu is open, it returns to the back menu and stays paused. Otherwise it closes
        /// the back menu and unpauses.
        /// </summary>
        public void ToggleBackMenu()
        {
            if (backMenu.Active != 1 && !controlsMenu.active)
            {

                backMenu.Open();
                if (Globals.activeToolTip != null) {
                    Globals.activeToolTip = null;
                }
                paused = 1;
            }
            else if (controlsMenu.active)
            {
                controlsMenu.active = false;
                backMenu.Open();
            }
            else
            {
                backMenu.Close();
                paused = 0;
            }
        }
        /// <summary>
        /// INFO is converted to double and added through Scrap, so the copies stay in step;
        /// negative values reduce scrap.
        /// </summary>
        public void AddScrap(Object INFO)
        {
            Scrap += (float)Convert.ToDouble(INFO, Globals.culture);
        }

         /// <summary>
         /// Called when a tower becomes a finished tower. It adds the tower to the list that is
         /// updated and drawn, and marks the level started.
         /// </summary>
         public void AddTower(Object INFO)
        {
            towers.Add((GridObject)INFO);
            if (towers.Count > 0) { 
            levelStarted = true;
            }
        
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even, so fractional amounts
        /// are rounded before subtraction. Any spend, including a refund, also marks the level
        /// started.
        /// </summary>
        public void SpendScrap(Object INFO)
        {
            Scrap -= (int)Convert.ToInt32(INFO, Globals.culture);
            levelStarted = true;
        }

        /// <summary>
        /// Sets Selected only on buttons whose ObjectHolder equals INFO and clears the rest.
        /// </summary>
        public void ResetTowerButtons(Object INFO)
        {
           for (int i = 0; i < towerButtons.Count; i++)
            {
                if (towerButtons[i].ObjectHolder == INFO)
                {
                    towerButtons[i].Selected = true;
                }
                else
                {
                    towerButtons[i].Selected = false;
                }
            }
        }

        /// <summary>
        /// Leaves the controls menu for the back menu; the level stays paused.
        /// </summary>
        public void ReturnToLevel(Object INFO) {
            controlsMenu.active = false;
            backMenu.Open();
        }



        /// <summary>
        /// Stops music, frees the shadow target and reports gameId and whether the level was lost.
        /// </summary>
        public void ReturnToWorld(Object INFO)
        {
            backgroundMusic.Stop();
            shadowTarget.Dispose();
            Return(gameId, loss);
        }

        /// <summary>
        /// Selling a tower that is still queued for construction removes it from the queue and
        /// clears its footprint from the builder's pathing grid. If the tower is on the hex grid,
        /// it also refunds 70% of TotalValue and removes it from the grid, the pathing grid and
        /// towers. Mobs are then repathed.
        /// </summary>
        public void SellTower(Object TOWER) {
            Tower t = (Tower)TOWER;
            for(int i = 0; i < towersToConstruct.Count; i++) {
                if (towersToConstruct[i].Equals(t)) {
                    builder.pathingGrid.PlaceObject(new Vector2(t.Pos.X, t.Pos.Y), builder.pathGridTowerRadius, false);
                    towersToConstruct.Remove(t);
              
                }
            }

            // A result of (-1, -1) means the tower is not on the grid, and no refund is paid.
            Vector2 gridLoc = grid.GetGridLocationOfUnit(t);
            if (gridLoc != new Vector2(-1, -1)) {
                // The refund goes through SpendScrap as a negative amount. A TotalValue of 150
                // gives -105, adding 105 scrap; a TotalValue of 125 gives -87.5, which rounds to
                // -88, adding 88.
                SpendScrap(-t.TotalValue*sellCoefficent);
                grid.RemoveObjectFromGrid(t, gridLoc);
                builder.pathingGrid.PlaceObject(new Vector2(t.Pos.X, t.Pos.Y), builder.pathGridTowerRadius, false);
              towers.Remove(t);
            }

            // Starts repathing now if the thread is idle; otherwise it flags repathMobs for Update
            // to start later.
            if (pathingThread.Done)
            {
                pathingThread.StartThread(null);
                repathMobs = false;
            }
            else
            {
                repathMobs = true;
            }


        }

        /// <summary>
        /// INFO is the tower class name. It is stored for StartSetTower, which builds at the grid
        /// coordinates of the cell the select menu was opened for.
        /// </summary>
        public void SetTower(Object INFO)
        {
            ResetTowerButtons(null);
            waitingTowerString = Convert.ToString(INFO, Globals.culture);
            StartSetTower(grid.ReturnGridLocationOfGridObject(selectedGridLoc));
            towerSelectMenu.CloseMenu(null);

        }

        public void ShowControlsMenu() {
            controlsMenu.active = true;
            backMenu.Active = 0;
  
        }

        /// <summary>
        /// INFO must be a boxed Vector2 of grid coordinates. The tower is created by reflection
        /// from waitingTowerString; Type.GetType throws if the name does not resolve.
        /// </summary>
        public void StartSetTower(Object INFO)
        {
            Vector2 loc = (Vector2)INFO;
            Type type = Type.GetType("Hydraulic_Empire." + waitingTowerString, true);
            GridObject go = (GridObject)System.Activator.CreateInstance(type, new Vector3(0, 0, 0), new PassObject(AddProjectile), new PassObject(AddEffect));

            // AddObjectToGrid refuses placements that would block the path, and the player then
            // gets a message. On success, the tower is queued for the builder, the builder's
            // actions are cleared, the price is spent and mobs are repathed.
            if (grid.AddObjectToGrid(go, loc))
            {
                towersToConstruct.Add(go);
                builder.RemoveAllActions();
                GameGlobals.achievementFlags.noTowersBuilt = false;
                SpendScrap(go.Price);

                ResetTowerButtons(null);
                Globals.uiTouched = true;
                if (pathingThread.Done)
                {

                    pathingThread.StartThread(null);
                    repathMobs = false;
                }
                else
                {
                    repathMobs = true;
                }
                selectedBuild = null;
            }
            else
            {
                Globals.msgList.Add(new Message("You can not Block the Path!"));
            }
            CloseTowerSelectMenu(null);


        }

        /// <summary>
        /// Insertion sort by distance from the last drawn camera position, farthest first.
        /// Distances 5, 9, 7 build [5], then [9, 5], then [9, 7, 5]. Equal distances keep their
        /// arrival order because the comparison is strict.
        /// </summary>
        public void SortEffects()
        {
            List<Effect3d> tempEffects = new List<Effect3d>();
            bool placed;
            for (int i = 0; i < effects.Count; i++)
            {
                placed = false;
                effects[i].distFromCamera = Globals3d.Distance3d(Globals3d.cameraPosition, effects[i].Pos);
                for (int j = 0; j < tempEffects.Count; j++)
                {
                    if (effects[i].distFromCamera > tempEffects[j].distFromCamera)
                    {
                        tempEffects.Insert(j, effects[i]);
                        placed = true;
                        break;
                    }
                }
                if (!placed)
                {
                    tempEffects.Add(effects[i]);
                }
            }
            effects = tempEffects;
        }

        /// <summary>
        /// Arms an ability by name and places the gear under the mouse at once. waitOnAbility stops
        /// the current click from also firing the ability.
        /// </summary>
        public void UseAbility(Object INFO)
        {
            abilityString = Convert.ToString(INFO, Globals.culture);
            waitOnAbility = true;
            selectionGear.Pos = Globals3d.WorldSpaceFromScreenSpaceAtHeight(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y), .1f);
        }


        /// <summary>
        /// Sets the win flag and clears any tooltip. Draw then marks the win screen as a win.
        /// </summary>
        public void Win()
        {
            win = true;
            if (Globals.activeToolTip != null) {
                Globals.activeToolTip = null;
            }

        }

        #endregion
        #endregion
        #region Draw

        /// <summary>
        /// Draws the 2D buttons first. It then pushes the camera fields to Globals3d and draws
        /// opaque 3D objects, followed by alpha-blended effects and buffs. The HUD, menus, win
        /// screen, overlays, tutorial and pause indicator come last.
        /// </summary>
        public void Draw()
        {
            #region 2d

            #region Buttons
            pauseButton.Draw(Vector2.Zero);
            pathButton.Draw(Vector2.Zero);
            exitMenu.Draw(Vector2.Zero);

            #endregion
            #endregion






            #region 3d





            #region MatDraw



            // Camera changes made in Update take effect here, and next frame's mdif is read back
            // from these values.
            Globals3d.cameraPosition = camera;
            Globals3d.viewPoint = viewPoint;

            #region Towers
            for (int i = 0; i < towers.Count; i++)
            {
                towers[i].Draw(scene.shadowMap);

            }

            #region Mobs
            for (int i = 0; i < mobs.Count; i++)
            {
                mobs[i].Draw(scene.shadowMap);
                if (mobs[i].IsStunned) {
                    // The stun icon sits 3 units above the mob's "Hit" transform, scaled by the
                    // mob's Scale. One shared icon is moved and drawn once per stunned mob.
                    stunIcon.Pos = mobs[i].Pos + Vector3.Transform(Vector3.Zero, mobs[i].GetAbsoluteTransformAll("Hit")) * mobs[i].Scale + new Vector3(0, 0, 3);
                    stunIcon.Draw(null);
                }
               

            }
            #endregion
            #region BuilderDraw
            builder.Draw(scene.shadowMap);
            #endregion
           
            #region Scene
            scene.Draw();
            #endregion

           
            #region AbilityIndicators
            grid.Draw(scene.shadowMap);
            #region TowersToConstruct
            for (int i = 0; i < towersToConstruct.Count; i++)
            {
                towersToConstruct[i].Draw(scene.shadowMap);
                // One shared indicator is moved 5 units above each unbuilt tower and drawn there.
                buildingIndicator.Pos = new Vector3(towersToConstruct[i].Pos.X, towersToConstruct[i].Pos.Y, towersToConstruct[i].Pos.Z + 5);
                buildingIndicator.Draw(scene.shadowMap);

            }
            #endregion
            #region Projectiles
            for (int i = 0; i < projectiles.Count; i++)
            {

                projectiles[i].Draw(scene.shadowMap);
            }
            #endregion

            // Effects, animations and buffs are drawn with alpha blending; opaque state is
            // restored afterwards.
            Globals3d.SetGrapicsAlpha();
           
            #region Effect3ds
            for (int i = 0; i < effects.Count; i++)
            {

                effects[i].Draw(scene.shadowMap);
            }
            #endregion

            #region Animations

            for (int i = 0; i < effectsAnimated.Count; i++)
            {

                effectsAnimated[i].Draw(scene.shadowMap);
            }
            #endregion
            #region Buffs
            for (int i = 0; i < towers.Count; i++)
            {
                towers[i].DrawBuffs(scene.shadowMap);
            }

            for (int i = 0; i < mobs.Count; i++)
            {
                mobs[i].DrawBuffs(scene.shadowMap);

            }
            #endregion

            Globals3d.SetGrapicsOpaque();
            #endregion
            #endregion
            #endregion

            #region UserInterface

            int timeLeft = 0;
            if (waves.Count > 0)
            {
                // Seconds left in the front wave, using integer division. For example, MSec 30000
                // with Timer 12500 shows 17.
                timeLeft = (waves[0].waveTimer.MSec - waves[0].waveTimer.Timer) / 1000;
            }

            UI.Draw(lives, (int)Scrap, currentWave, totalWaves, builder.CurrentMana / builder.TotalMana, timeLeft);
            if (loss || win)
            {
                if (win)
                {
                    // The win and loss screens are the same object, told which outcome to show.
                    winScreen.win = true;
                }
                winScreen.Draw();
            }
            else
            {
                #region TowerMenus
                if (towerMenu.active)
                {

                    // The tower menu is hidden while the selected tower is upgrading.
                    Tower sel = (Tower)selected;
                    if (!sel.upgrading)
                    {

                        towerMenu.Draw(Vector2.Zero);
                    }
                }
                towerSelectMenu.Draw(Vector2.Zero);
                #endregion
                #region MobMenus

               

                mobInfoMenu.Draw();

                #endregion
                towerInfoMenu.Draw();
                #region Abilities
                //draw ability ui
                for (int i = 0; i < abilityButtons.Count; i++)
                {
                    abilityButtons[i].Draw(Vector2.Zero);
                }

                // The gear is drawn only while a non-Snipe ability is armed and not in the pass
                // that armed it.
                if (abilityString != "" && abilityString != "Snipe" && !waitOnAbility)
                {
                    selectionGear.Draw(scene.shadowMap);
                }
                #endregion

            }



            #endregion
            #region Extras

            #region OtherElements

            #region RangeFinder
            if (selected != null)
            {
                rangeFinder.Draw(scene.shadowMap);
            }
            #endregion
            #region PathOverlay
            if (displayPath)
            {
                grid.DrawPath(scene.shadowMap);
            }
            #endregion
            #endregion

            #region Tutorials

            if (activeTutorial != null)
            {

                if (activeTutorial.active)
                {
                  activeTutorial.Draw();
                }
            }
            #endregion
            #region ShadowMapTest
            // Debug view of the shadow map, drawn at 500 by 500 pixels.
            if (showShadowMap && scene.shadowMap != null)
            {
                Globals.spriteBatch.Draw(scene.shadowMap, new Rectangle(0, 0, 500, 500), Color.White);

            }
            #endregion
            #region PauseIndicator
            if (paused == 1)
            {
                pauseIndicator.Draw(Vector2.Zero);
            }
            #endregion

            #endregion


            #region Menus

            // Drawn last so the controls and back menus appear over everything else.
            controlsMenu.Draw();
            backMenu.Draw();

            #endregion
        }
        #endregion



        #endregion

    }
}
