/*
 * Runs the title screen. Resize builds the background, the button frame, three corner buttons,
 * four menu buttons and two dialogs, placed by GameGlobals.scaleX and scaleY. Update polls every
 * element each frame and may open a review prompt once. Menu clicks record the pressed entry in
 * selected and write a new Globals.GameState value, which acts on the screen change elsewhere.
 * Draw layers the dialogs above the buttons.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Object2d;
using System.Xml.Linq;
using System.Linq;
using System.Diagnostics;

namespace Hydraulic_Empire
{
    class MainMenu : Menu2d
    {
        /// <summary>
        /// Set to null in the constructor; Draw skips it while it is null.
        /// </summary>
        Basic2d logo;
        McTimer startTimer = new McTimer(500);
        Basic2d btnBkg;
        SpriteFont font;
        ObjectTextButton resetGame;
        ObjectTextButton facebook;
        ObjectTextButton twitter;
        ErrorMessage resetConfirm;
        ErrorMessage askToReview;
        /// <summary>
        /// Lets the review prompt open at most once per MainMenu instance, even while the save
        /// still meets the conditions.
        /// </summary>
        bool firstLoad;
        public MainMenu()
        {
            logo = null;
            // The font must load before Resize, which hands it to the corner buttons.
            font = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");          
            firstLoad = true;
            Resize();
            ResetMenu();
        }
        /// <summary>
        /// Rebuilds every element from the current screen size, so it can run again after a
        /// resolution change. Fixed layout coordinates are multiplied by the scale factors: the
        /// frame's x of 530 becomes 265 at scaleX 0.5.
        /// </summary>
        public void Resize()
        {
            background = new Basic2d(Globals.content.Load<Texture2D>("2d\\Backgrounds\\MainMenuBkg"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight));
            btnBkg = new Basic2d(Globals.content.Load<Texture2D>("2d\\Backgrounds\\MainMenuButtonFrame"), new Vector2(530 * GameGlobals.scaleX, 790 * GameGlobals.scaleY), new Vector2(720 * GameGlobals.scaleX, 640 * GameGlobals.scaleY));
            resetGame = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\ResetCampaignButton"), new Vector2(Globals.screenWidth - 300*GameGlobals.scaleX, 100*GameGlobals.scaleY), new Vector2(350 * GameGlobals.scaleX, 65 * GameGlobals.scaleY), new Vector2(700, 130), OpenResetGame, font, "", Color.White, null);
            facebook = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\FacebookButton"), new Vector2(Globals.screenWidth - 300 * GameGlobals.scaleX, Globals.screenHeight - 100 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(256, 256), OpenFacebook, font, "", Color.White, null);
            twitter = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\TwitterButton"), new Vector2(Globals.screenWidth - 150 * GameGlobals.scaleX, Globals.screenHeight - 100 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(256, 256), OpenTwitter, font, "", Color.White, null);
            resetConfirm = new ErrorMessage("Are you sure you want to reset your game?", ResetGame);
            askToReview = new ErrorMessage("Do you like the game?\n Want to give us a review?", AskForReview);

      


            // Clearing first keeps repeated calls from stacking duplicate buttons. The order of
            // adding sets the indexes the handlers select: 0 Play, 1 Options, 2 Exit, 3
            // Notes/Credits.
            buttonList.Clear();
            buttonList.Add(new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\PlayButton"), new Vector2(520 * GameGlobals.scaleX, 625 * GameGlobals.scaleY), new Vector2(438 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(256, 47), PlayClick, new Color(255, 255, 255)));
            buttonList.Add(new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\OptionsButton"), new Vector2(520 * GameGlobals.scaleX, 725 * GameGlobals.scaleY), new Vector2(438 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(256, 47), OptionsClick, new Color(255, 255, 255)));
            buttonList.Add(new TextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ExitButton"), new Vector2(520 * GameGlobals.scaleX, 925 * GameGlobals.scaleY), new Vector2(438 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(256, 47), ExitClick, Globals.content.Load<SpriteFont>("Fonts\\Arial24"), "", new Color(100, 100, 100)));    
            buttonList.Add(new TextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\NotesCreditsButton"), new Vector2(520 * GameGlobals.scaleX, 825 * GameGlobals.scaleY), new Vector2(438 * GameGlobals.scaleX, 80 * GameGlobals.scaleY), new Vector2(700, 130), PatchesClick, Globals.content.Load<SpriteFont>("Fonts\\Arial24"), "", new Color(100, 100, 100)));
        }
        public override void Update()
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].Update(Vector2.Zero);
            }
            if (GameGlobals.save != null)
            {
                // All conditions must hold together: the save exists, it has at least four loads,
                // level 8 is completed and reviewAsked is 0.
                if (GameGlobals.save.timesLoaded >= 4 && Level8Beaten() && GameGlobals.save.reviewAsked == 0)
                {
                    if (firstLoad)
                    {
                        askToReview.Open();
                        // Records in the save the load count at which the prompt was shown.
                        GameGlobals.save.SaveReviewAsked(GameGlobals.save.timesLoaded);
                        firstLoad = false;
                    }
                }
            }
            // The dialogs update after the check, so a prompt opened above gets its first update
            // in the same frame.
            askToReview.Update();
            resetGame.Update(Vector2.Zero);
            facebook.Update(Vector2.Zero);
            twitter.Update(Vector2.Zero);
            resetConfirm.Update();
        }
        /// <summary>
        /// Opens the store page with the shell's default handler. Any launch failure is swallowed,
        /// and the dialog closes either way.
        /// </summary>
        public void AskForReview(object INFO)
        {
            try
            {
                Process.Start(new ProcessStartInfo("http://store.steampowered.com/app/STEAM_APP_ID/") { UseShellExecute = true });
            }
            catch
            {

            }
            askToReview.Close();
        }
        /// <summary>
        /// Matches any Lvl element below a Completed element whose id attribute equals 8. Each such
        /// Lvl needs an id that Convert.ToInt32 accepts, or the query throws, and GameGlobals.save
        /// must be non-null, which Update checks first.
        /// </summary>
        public bool Level8Beaten()
        {
            var doc = GameGlobals.save.saveFile;
            var query = doc.Descendants("Completed").Descendants("Lvl").Where(
         t => Convert.ToInt32(t.Attribute("id").Value) == 8).ToList();
            if (query.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Launches the social page through the shell and ignores launch errors; INFO is not used.
        /// </summary>
        public void OpenFacebook(object INFO)
        {
            try
            {
                Process.Start(new ProcessStartInfo("https://www.facebook.com/examplegamestudio") { UseShellExecute = true });
            }
            catch
            {
            }
        }
        public void OpenTwitter(object INFO)
        {
            try
            {
                Process.Start(new ProcessStartInfo("https://twitter.com/ExampleGameStudio") { UseShellExecute = true });
            }
            catch
            {
            }
        }
        /// <summary>
        /// Index 0 depends on Play being added first in Resize.
        /// </summary>
        public void PlayClick()
        {
            selected = buttonList[0];
            Globals.GameState = 1;
        }
        public void PlayHardcoreClick()
        {
            selected = buttonList[1];
            Globals.GameState = 2;
        }
        public void InfoClick()
        {
            selected = buttonList[4];
            Globals.GameState = 3;
        }
        public void WarbookClick()
        {
            selected = buttonList[2];
            Globals.GameState = 4;
        }
        public void DailyClick()
        {
            selected = buttonList[3];
            Globals.GameState = 5;
        }
        public void OpenResetGame(object INFO)
        {
            resetConfirm.Open();

        }
        /// <summary>
        /// Index 1 is the Options button because Resize adds it second.
        /// </summary>
        public void OptionsClick()
        {
            selected = buttonList[1];
            Globals.GameState = 6;
        }
        /// <summary>
        /// Index 3 is the Notes/Credits button, which Resize adds fourth.
        /// </summary>
        public void PatchesClick()
        {
            selected = buttonList[3];
            Globals.GameState = 7;
        }
        /// <summary>
        /// Unlike the other handlers, this one leaves selected unchanged.
        /// </summary>
        public void ExitClick()
        {
            Globals.GameState = -1;
        }
        public override void AnimationIn()
        {
            
        }
        public override void AnimationOut()
        {
            
        }
        /// <summary>
        /// Runs from the resetConfirm dialog. The order is fixed: set the reset flag, pass the save
        /// document to HandleSaveFormates with 2, delete file 1, reload, clear improvements, fire
        /// GraphicsChange, then close. Because improvements is cleared after LoadGame, anything the
        /// reload put there is discarded too.
        /// </summary>
        public void ResetGame(object INFO)
        {
            GameGlobals.resetGame = true;
            GameGlobals.save.HandleSaveFormates(GameGlobals.save.saveFile, 2);
            GameGlobals.save.DeleteFile(1);
            GameGlobals.save.LoadGame();
            GameGlobals.save.improvements.Clear();
            GameGlobals.settings.GraphicsChange.Invoke(null);
            resetConfirm.Close();
        }
        /// <summary>
        /// The constructor calls this after Resize. It clears the last pressed button and sets
        /// inOut back to 0.
        /// </summary>
        public override void ResetMenu()
        {
            selected = null;
            inOut = 0;
        }
        /// <summary>
        /// Paint order sets the layering: background, frame, corner buttons, menu buttons, then
        /// both dialogs over them, and the logo last.
        /// </summary>
        public override void Draw()
        {
            if (background != null)
                background.Draw();

            btnBkg.Draw();
            resetGame.Draw(Vector2.Zero);
            facebook.Draw(Vector2.Zero);
            twitter.Draw(Vector2.Zero);
            for (int i = 0; i < buttonList.Count; i++)
            {
                // A button with queued animations is drawn through its animator instead of
                // directly, so it is drawn once per frame.
                if(buttonList[i].MyAnimate.animationQueue.Count>0)
                    buttonList[i].MyAnimate.Draw(buttonList[i], Microsoft.Xna.Framework.Graphics.SpriteEffects.None);
                else
                    buttonList[i].Draw(Vector2.Zero);
            }
            resetConfirm.Draw();
            askToReview.Draw();
            if (logo != null)
                logo.Draw();
        }
    }
}
