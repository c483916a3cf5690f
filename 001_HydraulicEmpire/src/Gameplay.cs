/*
 * Runs the top-level game flow as a state machine on playState: 0 is the intro slideshow, 1 the
 * world map and 2 a level. Update and Draw branch on that state, but in states 1 and 2 they run
 * the shared load screen instead whenever it reports Loading. LoadLevel builds each Level on a
 * background thread. The world map, the slideshow and the level call back into LoadLevel,
 * LoadWorld, ReturnFromSlideshow and ShowTalentTree to switch between states.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using Object3d;
using Object2d;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;

namespace Hydraulic_Empire
{
    class GamePlay
    {
        int playState;
        SlideShow introSlideshow;
        Level level;
        WorldMap world;

        protected Thread loadThread;
        List<XElement> storySlides;

        public GamePlay()
        {
            // Construction runs the full Resize setup, so a new GamePlay already has its world
            // map, slideshow and starting state.
            Resize();
        }

        /// <summary>
        /// Builds the world map, the loading screen and the story slides for the current screen
        /// size; a new save (runIntro) opens on the story, any other on the world map.
        /// </summary>
        public void Resize()
        {
            Globals.loadScreen = new GameLoadScreen(100);
            world = new WorldMap(1, LoadLevel);
            introSlideshow = new SlideShow(ReturnFromSlideshow);
            // LoadStory must run before the loop because it fills storySlides. Each Slide element
            // needs image and text children, or Element(...).Value throws a
            // NullReferenceException.
            LoadStory(XDocument.Load("XML/Story.xml"));
            for (int i = 0; i < storySlides.Count; i++)
            {
                // Each slide is centred on screen and sized to the screen from a 1920x1080 source,
                // and NextSlide moves to the next one.
                introSlideshow.slides.Add(new IntroSlide(Globals.content.Load<Texture2D>(storySlides[i].Element("image").Value), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2),
                    new Vector2(Globals.screenWidth, Globals.screenHeight), new Vector2(1920, 1080), introSlideshow.NextSlide, storySlides[i].Element("text").Value));
            }
            playState = GameGlobals.save.runIntro == 1 ? 0 : 1;
        }

        public void Update()
        {
            // State 0 ignores the load screen. States 1 and 2 wait while it is Loading, and the
            // last branch keeps the load screen updating in that time.
            if (playState == 0)
            {
                introSlideshow.Update(Vector2.Zero);
            }
            else if (playState == 1 && !Globals.loadScreen.Loading)
            {
                world.Update();
            }
            else if (playState == 2 && !Globals.loadScreen.Loading)
            {
                level.Update();
            }
            else if(Globals.loadScreen.Loading)
            {
                Globals.loadScreen.Update();
            }
        }
        public void LoadLevel(object INFO)
        {
            // playState becomes 2 before the id check, so an id of 0 or less changes the state
            // without starting a load.
            playState = 2;
            LevelStartInfo temp = (LevelStartInfo)INFO;
            int id = temp.id;
            if (id > 0)
            {
                Globals.loadScreen = new GameLoadScreen(100);
                // Loading is set before the thread starts, so Update and Draw show the load screen
                // instead of using level while it is being built.
                Globals.loadScreen.Loading = true;
                // The Level constructor runs on the worker thread and receives LoadWorld,
                // LoadLevel and ShowTalentTree as callbacks. Clearing Loading at the end is what
                // lets the main loop reach level.Update.
                ThreadStart work = delegate
                {
                    level = new Level(id, 1, temp, LoadWorld, LoadLevel, ShowTalentTree);
                    Globals.loadScreen.Loading = false;
                };
                loadThread = new Thread(work);
                loadThread.Start();
            }
        }
        public void LoadStory(XDocument DOC)
        {
            // This collects every Slide element at any depth, in document order, which becomes the
            // order the slides are shown.
            storySlides = (from xml1 in DOC.Descendants("Slide")
                             select xml1).ToList();
        }
        public void LoadWorld(object gameId, object loss)
        {
            playState = 1;
            // A null loss skips the after-level state; otherwise its bool is passed to the world
            // map.
            if (loss != null)
            {
                world.SetStateAfterLevel((bool)loss);
            }
            if (Globals.activeToolTip != null)
            {
                Globals.activeToolTip = null;
            }
            world.ReloadLevels();
            Globals.backgroundMusic.Play();
        }
        public void ReturnFromSlideshow(object INFO)
        {
            playState = 2;
            // Clearing runIntro makes the next Resize open on the world map instead of the story.
            GameGlobals.save.runIntro = 0;
            List<string> strings = new List<string>();
            strings.Add("1");
            LevelStartInfo temp = new LevelStartInfo(1, 1, strings);
            // The world map's music stops before level 1 starts loading.
            Globals.backgroundMusic.Stop();
            LoadLevel(temp);
        }
        public void SetPlayState(int state)
        {
            playState = state;
        }
        public void ShowTalentTree(object INFO)
        {
            // The level's music stops first, because LoadWorld restarts the global background
            // music. SetStateTalentTree runs after LoadWorld, so it follows SetStateAfterLevel and
            // ReloadLevels.
            bool loss = (bool)INFO;
            level.backgroundMusic.Stop();
            LoadWorld((int)1, loss);
            world.SetStateTalentTree();
        }
        public void Draw()
        {
            // Draw uses the same branches as Update, so what is drawn always matches what is
            // updated.
            if (playState == 0)
            {
                introSlideshow.Draw(Vector2.Zero);
            }
            else if (playState == 1 && !Globals.loadScreen.Loading)
            {
                world.Draw();
            }
            else if (playState == 2 && !Globals.loadScreen.Loading)
            {
                level.Draw();
            }
            else if(Globals.loadScreen.Loading)
            {
                Globals.loadScreen.Draw();
            }
        }
    }
}
