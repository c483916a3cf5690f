/*
 * Runs the whole game as a MonoGame Game subclass. The constructor loads saved settings, sizes the
 * back buffer and sets a fixed 48 fps step. LoadContent builds the cursors, the intro, the main
 * menu and the camera. The first Update starts a thread that builds the remaining screens and the
 * music. After that, Update and Draw hand each frame to the intro until it finishes, then to the
 * screen chosen by Globals.GameState; every screen except the main menu waits for bulkLoadDone.
 * State is shared through the static Globals, GameGlobals and Globals3d, and a settings change
 * comes back through GraphicsShift as a rescale applied on the next Update.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Object2d;
using Object3d;
using Steamworks;

namespace Hydraulic_Empire
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Main : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        /// <summary>
        /// Screen objects: intro and mainMenu are built in LoadContent, while gamePlay, options,
        /// patchScreen and credits only exist once BulkLoad has run.
        /// </summary>
        Intro intro;
        PolicyAgreement policyAgreement;
        MainMenu mainMenu;
        GamePlay gamePlay;
        Options options;
        HighScores highscores;
        PatchScreen patchScreen;
        Credits credits;

        Settings settings;

        SpriteFont font;

        bool runMusic = true;
        Thread LoadBulk;
        /// <summary>
        /// Set by the loader thread as its last step and read by Update and Draw to decide whether
        /// the screens it builds may be touched.
        /// </summary>
        bool bulkLoadDone = false;
        /// <summary>
        /// True only until the first Update, which starts the loader thread exactly once and then
        /// clears it.
        /// </summary>
        bool bulkLoadStart = true;
        bool showFPS = false;
        /// <summary>
        /// Set by GraphicsShift so the next Update reapplies the resolution even when the size
        /// itself did not change.
        /// </summary>
        bool rescale = false;
        /// <summary>
        /// Recomputed every Update; true while any live message has LockScreen set, which freezes
        /// the intro and screen updates for that frame.
        /// </summary>
        bool lockUpdate = false;

        /// <summary>
        /// Design resolution that all scale factors are measured against.
        /// </summary>
        float normalWidth = 1920;
        float normalHeight = 1080;

        SoundEffect BkgMusic;
        SoundEffectInstance BkgMusicInst;

        string month;
        string day;
        string year;

        Basic2d expired;

        public Main()
        {
            // Counts running processes whose name matches the entry assembly's file name; if there
            // is more than one, the new process ends itself, so only the first instance keeps
            // running.
            if (Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().Location)).Count() > 1)
            { //There are two of us
                Process.GetCurrentProcess().Kill();
            }

            this.Window.ClientSizeChanged += new EventHandler<EventArgs>(WindowClientSizeChanged);

            graphics = new GraphicsDeviceManager(this);
            month = DateTime.Now.ToString("MM");
            day = DateTime.Now.ToString("dd");
            year = DateTime.Now.ToString("yyyy");

                 
            Globals.appDataFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            // Settings receives GraphicsShift as its callback, so the screens are told to resize
            // when graphics settings change.
            GameGlobals.settings = new Settings(new PassObject(GraphicsShift));
            // Must run before the back buffer size and full-screen mode are read, since both come
            // from the loaded settings.
            GameGlobals.settings.loadSettings();
           
            Content.RootDirectory = "Content";
            
            graphics.PreferredBackBufferWidth = Globals.screenWidth;
            graphics.PreferredBackBufferHeight = Globals.screenHeight;

            Globals3d.aspectRatio = 1.6666666f;

            // The scale factors compare the actual screen to 1920x1080. At 1280x1024, scaleX =
            // 0.667 and scaleY = 0.948, and the smaller value, 0.667, becomes the uniform scale so
            // the design fits on both axes.
            GameGlobals.scaleX = (float)Globals.screenWidth / normalWidth;
            GameGlobals.scaleY = (float)Globals.screenHeight / normalHeight;

            if (GameGlobals.scaleX > GameGlobals.scaleY)
            {
                GameGlobals.scale = GameGlobals.scaleY;
            }
            else
            {
                GameGlobals.scale = GameGlobals.scaleX;
            }

            // Current rates start at the goal so the FPS display has a value before the first
            // one-second measurement completes.
            Globals.goalFPS = 48;
            Globals.goalDrawFPS = Globals.goalFPS;
            Globals.currentFPS = Globals.goalFPS;
            Globals.currentDrawFPS = Globals.goalDrawFPS;
            // A tick is 100 ns, so one frame at 48 fps is (1/48) * 10,000,000 = 208,333 ticks
            // after the int cast truncates.
            TargetElapsedTime = TimeSpan.FromTicks((int)((1f / Globals.goalFPS) * 10000000));
            IsFixedTimeStep = true;
            
            graphics.PreferMultiSampling = true;
            // MonoGame's GL window asks for 32 samples before the device exists; take 4, which GL drivers offer.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = Math.Min(4, e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount);

            // In the constructor this only sets the flag; it takes effect when the graphics device
            // is created.
            SetFullScreen();
        }

        protected override void Initialize()
        {
            // While the window is inactive, the loop sleeps about one frame (1/48 s, roughly 20.8
            // ms) between ticks.
            InactiveSleepTime = TimeSpan.FromSeconds(1.0f / Globals.goalFPS);
            Window.Title = "Hydraulic Empire";

            
            base.Initialize();
        }

        protected override void LoadContent()
        {
            Globals.content = Content;
            Globals.spriteBatch = new SpriteBatch(GraphicsDevice);
            WindowClientSizeChanged(Window, EventArgs.Empty); // MonoGame raises no ClientSizeChanged for the first window

           
            //Initialize global variables
            GameGlobals.username = "";
            // Steam and achievement state are created here, before any screen that could use them.
            GameGlobals.steamManager = new SteamManager();
            GameGlobals.achievementFlags = new AchievementFlags();

            Vector2 center = new Vector2(30, 30);
            // List order matters because Draw picks the cursor by GameGlobals.cursorSlot. Only the
            // hand uses a (15, 15) origin from center/2; the others use (0, 0). All start at
            // (-400, -400), off screen, until Update moves them to the mouse.
            GameGlobals.cursors.Add(new Cursor(Globals.content.Load<Texture2D>(@"2d\Cursors\hand"),new Vector2(-400,-400), new Vector2(35, 35), center/2));
            GameGlobals.cursors.Add(new Cursor(Globals.content.Load<Texture2D>(@"2d\Cursors\AttackCursor"), new Vector2(-400, -400), new Vector2(35, 35), new Vector2(0, 0)));
            GameGlobals.cursors.Add(new Cursor(Globals.content.Load<Texture2D>(@"2d\Cursors\AbilityCursor"), new Vector2(-400, -400), new Vector2(35, 35), new Vector2(0, 0)));
            GameGlobals.cursors.Add(new Cursor(Globals.content.Load<Texture2D>(@"2d\Cursors\BuildCursor"), new Vector2(-400, -400), new Vector2(35, 35), new Vector2(0, 0)));
            GameGlobals.cursors.Add(new Cursor(Globals.content.Load<Texture2D>(@"2d\Cursors\AbilityCursorHover"), new Vector2(-400, -400), new Vector2(35, 35), new Vector2(0, 0)));
            

            intro = new Intro(new Animated2d(Globals.content.Load<Texture2D>(@"2d//Backgrounds//SolitudeLoadingScreen"),
                new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(700 * GameGlobals.scaleX, 900 * GameGlobals.scaleY), new Color(0,0,0)), 867);
            mainMenu = new MainMenu();

            Globals.fpsTimer = new McTimer(1000);
            Globals.fpsDrawTimer = new McTimer(1000);

            //start up 3d graphics
            Globals3d.cameraPosition = new Vector3(0.0f, -20.0f, 30.0f);
            Globals3d.viewPoint = new Vector3(0f, 0f, 0f);
            // These view and projection matrices use Y as up and a far plane of 10000, but each
            // Update rebuilds them with Z up and a far plane of 1000. Only the frustum object
            // created here persists, and Update reassigns its matrix.
            Globals3d.viewMatrix = Matrix.CreateLookAt(Globals3d.cameraPosition, Globals3d.viewPoint, Vector3.Up);
            Globals3d.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Globals3d.aspectRatio, 1, 10000);
            Globals3d.ViewFrustum = new BoundingFrustum(Globals3d.viewMatrix * Globals3d.projectionMatrix);

            Globals3d.graphicsDevice = GraphicsDevice;

            expired = new Basic2d(Globals.content.Load<Texture2D>(@"2d\Backgrounds\DemoExpired"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight));

            font = Globals.content.Load<SpriteFont>(@"Fonts\Moolboran");
            Globals.mouse = new McMouseControl();

            Globals.backgroundMusic = new BackgroundSoundControl(1, false);
            
        }

        protected override void UnloadContent()
        {
        }
      
        protected override void Update(GameTime gameTime)
        {
            Globals.gameTime = gameTime;

            // Runs when the preferred back buffer no longer matches the screen size in Globals, or
            // when GraphicsShift has set rescale. Scales are recomputed the same way as in the
            // constructor, screens are resized, and ApplyChanges comes last so size and
            // full-screen mode change together.
            if (graphics.PreferredBackBufferWidth != Globals.screenWidth || graphics.PreferredBackBufferHeight != Globals.screenHeight || rescale)
            {
                graphics.PreferredBackBufferWidth = Convert.ToInt32(Globals.screenWidth, Globals.culture);
                graphics.PreferredBackBufferHeight = Convert.ToInt32(Globals.screenHeight, Globals.culture);

                GameGlobals.scaleX = (float)Globals.screenWidth / normalWidth;
                GameGlobals.scaleY = (float)Globals.screenHeight / normalHeight;

                if (GameGlobals.scaleX > GameGlobals.scaleY)
                {
                    GameGlobals.scale = GameGlobals.scaleY;
                }
                else
                {
                    GameGlobals.scale = GameGlobals.scaleX;
                }

                ResizeEverything();
                SetFullScreen();
                rescale = false;
                graphics.ApplyChanges();
            }

            //setup as alternative to world
            Globals3d.viewMatrix = Matrix.CreateLookAt(Globals3d.cameraPosition, Globals3d.viewPoint, new Vector3(0, 0, 1));
            Globals3d.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Globals3d.aspectRatio, 1, 1000);
            Globals3d.ViewFrustum.Matrix = Globals3d.viewMatrix * Globals3d.projectionMatrix;

            // The bulk load starts from the first Update rather than from LoadContent, so frames
            // keep running while GamePlay, Options and the rest are being built.
            if (bulkLoadStart)
            {
                LoadBulk = new Thread(new ThreadStart(BulkLoad));
                LoadBulk.Start();
                bulkLoadStart = false;

                //for demo version
                Globals.GameState = 0;
            }

            Globals.newKeyboard = Keyboard.GetState();
            Globals.newMouse = Mouse.GetState();

            Globals.mouse.Update();
            
            // Every cursor follows the mouse, so switching cursorSlot never shows a cursor at a
            // stale position.
            for (int i = 0; i < GameGlobals.cursors.Count; i++)
            {
                ((Basic2d)GameGlobals.cursors[i]).Pos = new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y);
            }
            
            
           
                // Keeps the mouse state from the frame on which the left button went from released
                // to pressed.
                if (Globals.mouse.New.LeftButton == ButtonState.Pressed &&
                    Globals.mouse.Old.LeftButton == ButtonState.Released)
                    Globals.firstMouse = Globals.newMouse;
                                
           
            if (bulkLoadDone)
            {
                runMusic = false;
            }

            Globals.backgroundMusic.Update(Globals.volumeMusic);
            

            // Allows the game to exit
            if ((GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed && Globals.GameState == 0) || Globals.GameState == -1)
                this.Exit();

                //don't allow mouse from being vacuumed anymore.
                Globals.uiTouched = false;

                lockUpdate = false;

                //update message headers
                for (int i = 0; i < Globals.msgList.Count; i++)
                {
                    if (!Globals.msgList[i].Done)
                    {
                        Globals.msgList[i].Update(gameTime);

                        if (Globals.msgList[i].LockScreen)
                        {
                            lockUpdate = true;
                        }
                    }
                    else
                    {
                        Globals.msgList.RemoveAt(i);
                        i--;
                    }
                }

                if (!lockUpdate)
                {
                    // No screen updates until the intro reports Finished. The main menu needs no
                    // bulkLoadDone check because it is built in LoadContent.
                    if (!intro.Finished)
                    {
                        intro.Update();
                    }
                    else
                    {
                        if (Globals.GameState == (int)GameStates.MainMenuState)
                        {
                            mainMenu.Update();
                        }
                        else if (Globals.GameState == (int)GameStates.GamePlayState && bulkLoadDone)
                        {
                            gamePlay.Update();
                        }
                        else if (Globals.GameState == (int)GameStates.OptionsState && bulkLoadDone)
                        {
                            options.Update();
                        }
                        else if (Globals.GameState == (int)GameStates.CreditsState && bulkLoadDone)
                        {
                            credits.Update();
                        }
                    }
                }

                

                // soundLimiter is null until BulkLoad creates it.
                if (Globals.soundLimiter != null)
                {
                    Globals.soundLimiter.Update();
                }

                // Counts Update calls. Each time the 1000 ms timer fires, the count becomes
                // currentFPS and starts again, so a steady 48 updates per second reads 48.
                Globals.fpsTimer.UpdateTimer(Globals.gameTime);
                if (Globals.fpsTimer.Test())
                {
                    Globals.currentFPS = Globals.fpsCounter;
                    Globals.fpsCounter = 0;
                    Globals.fpsTimer.Reset();
                }
                Globals.fpsCounter++;

                // R toggles the FPS display once per press, on the frame when the key goes down.
                if (Globals.newKeyboard.IsKeyDown(Keys.R) &&
                    !Globals.oldKeyboard.IsKeyDown(Keys.R))
                    if (!showFPS) { showFPS = true; } else { showFPS = false; }

                // Old input states are saved only after all handling, so next frame's
                // pressed-this-frame checks compare against this frame.
                Globals.oldKeyboard = Globals.newKeyboard;
                Globals.oldMouse = Globals.newMouse;
                Globals.mouse.UpdateOld();

            base.Update(gameTime);
        }

        /// <summary>
        /// Runs on the thread started in the first Update. bulkLoadDone is set last, so Update and
        /// Draw only reach gamePlay, options and credits after all of them are constructed.
        /// </summary>
        public void BulkLoad()
        {
            Thread.Sleep(100);
            GameGlobals.save = new Save(1);
            gamePlay = new GamePlay();
            options = new Options();
            patchScreen = new PatchScreen();
            credits = new Credits();

            // Music starts here, so it plays only once the load reaches this point.
            Globals.backgroundMusic.AddSong(@"Audio//Music//Adventure, Here I Come", 0.45f);
            Globals.backgroundMusic.Play();

            
            GameGlobals.bkgSounds.Add(new SoundOption(@"Audio//Music//AwesomeSauce180", 0.4f));
            GameGlobals.bkgSounds.Add(new SoundOption(@"Audio//Music//Fight Loop", 0.48f));

            Globals.soundLimiter = new SoundLimiter(20, 7, 50);
            bulkLoadDone = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                
            }
        }


        /// <summary>
        /// Called by Settings through PassObject. It resizes gameplay and sets the full-screen flag
        /// right away, then sets rescale so the next Update recomputes scales, calls
        /// ResizeEverything and applies the changes.
        /// </summary>
        public void GraphicsShift(object INFO)
        {
            gamePlay.Resize();
            SetFullScreen();           

            rescale = true;
        }

        /// <summary>
        /// options, gamePlay and credits are created by BulkLoad, so this depends on that load
        /// having finished.
        /// </summary>
        public void ResizeEverything()
        {
            mainMenu.Resize();
            options.Resize();
            gamePlay.Resize();
            credits.Resize();
        }

        /// <summary>
        /// Only a fullScreen value of 1 selects full screen; any other value gives a window. The
        /// change takes effect at the next ApplyChanges.
        /// </summary>
        public void SetFullScreen()
        {
            if (GameGlobals.settings.fullScreen == 1)
            {
                graphics.IsFullScreen = true;
            }
            else
            {
                graphics.IsFullScreen = false;
            }
        }

        
       
        /// <summary>
        /// Records the title-safe size of the default adapter's current display mode in
        /// Globals.windowsRes. LoadContent also calls it once directly. Any exception is caught and
        /// ignored, leaving the previous value in place.
        /// </summary>
        private void WindowClientSizeChanged(object sender, EventArgs e)
        {
            try
            {
                GameWindow Gw = (GameWindow)sender;
                
                DisplayMode d = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
                Globals.windowsRes = new Vector2((float)d.TitleSafeArea.Width,(float)d.TitleSafeArea.Height);
            }
            catch (Exception ex) 
            { 
            }
        }

        /// <summary>
        /// All 2D drawing shares one deferred SpriteBatch, so sprites appear in call order: the
        /// active screen first, then the tooltip, messages, cursor and FPS text on top.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            Globals3d.graphicsDevice.Clear(Color.Black);

            Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);

                        // Set after Begin so that any 3D drawing done directly on the device
                        // inside the screen Draw calls gets alpha blending, depth testing and
                        // wrapped linear sampling.
                        Globals3d.graphicsDevice.BlendState = BlendState.AlphaBlend;
            Globals3d.graphicsDevice.DepthStencilState = DepthStencilState.Default;
                Globals3d.graphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

                // Uses the same choice as Update, with the same bulkLoadDone guards;
                // HighScoreState draws nothing.
                if (!intro.Finished)
                {
                    intro.Draw();
                }
                else
                {
                    if (Globals.GameState == (int)GameStates.MainMenuState)
                    {
                        mainMenu.Draw();
                    }
                    else if (Globals.GameState == (int)GameStates.GamePlayState && bulkLoadDone)
                    {
                        gamePlay.Draw();
                    }
                    else if (Globals.GameState == (int)GameStates.HighScoreState && bulkLoadDone)
                    {
                    }
                    else if (Globals.GameState == (int)GameStates.OptionsState && bulkLoadDone)
                    {
                        options.Draw();
                    }
                    else if (Globals.GameState == (int)GameStates.CreditsState && bulkLoadDone)
                    {
                        credits.Draw();
                    }
                }


            //*********************************************************
            //INTERFACE DRAWS [COMES AFTER GAMESTATE DRAW CALLS] ALL INTERFACE DRAWS MUST HAPPEN HERE

            if (Globals.activeToolTip != null)
            {
                Globals.activeToolTip.Draw(Vector2.Zero);
            }

            //anything that has a mouse popup must be at the bottom of all the UI Draws

            for (int i = 0; i < Globals.msgList.Count; i++)
            {
                Globals.msgList[i].Draw();
            }

            ((Basic2d)GameGlobals.cursors[GameGlobals.cursorSlot]).Draw(Vector2.Zero, Vector2.Zero, Color.White);


            // Same one-second counter as in Update, but counting Draw calls, so currentDrawFPS can
            // fall below currentFPS when frames are skipped.
            Globals.fpsDrawTimer.UpdateTimer(Globals.gameTime);
            if (Globals.fpsDrawTimer.Test())
            {
                Globals.currentDrawFPS = Globals.fpsDrawCounter;
                Globals.fpsDrawCounter = 0;
                Globals.fpsDrawTimer.Reset();
            }
            Globals.fpsDrawCounter++;

            if (showFPS)
                Globals.spriteBatch.DrawString(font, Convert.ToString(Globals.currentDrawFPS, Globals.culture),
                    new Vector2(10, 10), Color.Yellow);
            
            Globals.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
