/*
 * Runs the options menu screen. Its buttons change volume, scroll speed, graphics quality and
 * shadow quality directly on GameGlobals.settings, step a local index through the screen sizes
 * read from an XML file, and pick full screen through a two-choice radio control. Apply writes
 * those values into Globals, saves them and returns to game state 0. Return and Escape reload the
 * stored settings, which discards any edits. The constructor must run Resize, then
 * LoadResolutions, then FindSelectedResolution, and each frame the owner calls Update and then
 * Draw.
 */
using Object2d;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class Options
    {
        /// <summary>
        /// fullBackground covers the whole screen, and bkg is the menu panel centred on the screen.
        /// The text labels are placed relative to bkg's Pos and Dims.
        /// </summary>
        Animated2d bkg, graphicsFrame, shadowFrame, fullBackground;
        SpriteFont menuFont;
        Vector2 offset;
        TextButton decMusic, incMusic, decEffects, incEffects, apply, incResolution, decResolution, incScroll;
        TextButton decScroll, incGraphics, decGraphics, incShadows, decShadows, back;
        RadioButtonControl radioButtons;
        /// <summary>
        /// numOfResolutions caches resolutions.Count, and resolutionSelected indexes into
        /// resolutions. Only Apply turns that index into a real screen size.
        /// </summary>
        int numOfResolutions, resolutionSelected;
        List<XElement> resolutions = new List<XElement>();
        /// <summary>
        /// Holds the pending full-screen choice (0 or 1) from the radio control until Apply saves
        /// it and copies it into settings.fullScreen.
        /// </summary>
        int fullScreenValue = 0;
        TextButton clearTutorials;
        
        /// <summary>
        /// Order matters here. FindSelectedResolution loops up to numOfResolutions, so that count
        /// must be set from the loaded list first. Resize does not touch resolutions, so it can
        /// safely run before LoadResolutions.
        /// </summary>
        public Options()
        {
            menuFont = Globals.content.Load<SpriteFont>(@"Fonts/Moolboran");
            Resize();
            offset = new Vector2(0f, 0f);
            LoadResolutions();
            numOfResolutions = resolutions.Count;
            resolutionSelected = FindSelectedResolution();
        }

        /// <summary>
        /// Rebuilds every sprite and button from the current Globals.screenWidth/screenHeight and
        /// GameGlobals.scaleX/scaleY, so the layout follows a scale change. It also sets the radio
        /// control and fullScreenValue back to the stored settings.fullScreen, so calling it drops
        /// any full-screen choice that has not been applied.
        /// </summary>
        public void Resize()
        {
            fullBackground = new Animated2d(Globals.content.Load<Texture2D>(@"2d/Backgrounds/MainMenuBkgOptions"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight), new Vector2(1920, 1080), Color.White);
            bkg = new Animated2d(Globals.content.Load<Texture2D>(@"2d/Menus/OptionsMenu"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(805 * GameGlobals.scaleX, 856 * GameGlobals.scaleY), new Vector2(805, 856), Color.White);
            graphicsFrame = new Animated2d(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/OptionsValueFrame"), new Vector2(1110 * GameGlobals.scaleX, 535 * GameGlobals.scaleY), new Vector2(181 * GameGlobals.scaleX, 57 * GameGlobals.scaleY), new Vector2(181, 57), Color.White);
            shadowFrame = new Animated2d(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/OptionsValueFrame"), new Vector2(1110 * GameGlobals.scaleX, 595 * GameGlobals.scaleY), new Vector2(181 * GameGlobals.scaleX, 57 * GameGlobals.scaleY), new Vector2(181, 57), Color.White);
            // Each button gets design-space coordinates multiplied by scaleX/scaleY, plus the
            // source texture size. For example, the minus gear for music sits at 1085×scaleX,
            // 300×scaleY and is drawn 50×50 scaled from a 128×128 texture.
            decMusic = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonMinus"), new Vector2(1085 * GameGlobals.scaleX, 300 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), MusicVolumeDecrease, menuFont, "", Color.Black);
            incMusic = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 300 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), MusicVolumeIncrease, menuFont, "", Color.Black);
            decEffects = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonMinus"), new Vector2(1085 * GameGlobals.scaleX, 360 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), EffectsVolumeDecrease, menuFont, "", Color.Black);
            incEffects = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 360 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), EffectsVolumeIncrease, menuFont, "", Color.Black);
            decResolution = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonMinus"), new Vector2(995 * GameGlobals.scaleX, 480 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ResolutionDecrease, menuFont, "", Color.Black);
            incResolution = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 480 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ResolutionIncrease, menuFont, "", Color.Black);
            decScroll = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonMinus"), new Vector2(1085 * GameGlobals.scaleX, 420 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ScrollDecrease, menuFont, "", Color.Black);
            incScroll = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 420 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ScrollIncrease, menuFont, "", Color.Black);
            decGraphics = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonMinus"), new Vector2(995 * GameGlobals.scaleX, 540 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), GraphicsDecrease, menuFont, "", Color.Black);
            incGraphics = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 540 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), GraphicsIncrease, menuFont, "", Color.Black);
            //None setting for shadows == -1 Low == 0 Medium == 1 High == 2
            decShadows = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonMinus"), new Vector2(995 * GameGlobals.scaleX, 600 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ShadowsDecrease, menuFont, "", Color.Black);
            incShadows = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 600 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ShadowsIncrease, menuFont, "", Color.Black);
            apply = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/ApplyButton"), new Vector2(1135 * GameGlobals.scaleX, 875 * GameGlobals.scaleY), new Vector2(350 * GameGlobals.scaleX, 65 * GameGlobals.scaleY), new Vector2(700, 130), Apply, menuFont, "", Color.Black);
            back = new TextButton(Globals.content.Load<Texture2D>(@"2d/Menus/LevelSelectMenu/BackButton"), new Vector2(780 * GameGlobals.scaleX, 875 * GameGlobals.scaleY), new Vector2(350 * GameGlobals.scaleX, 65 * GameGlobals.scaleY), new Vector2(700, 130), Return, menuFont, "", Color.Black);
            clearTutorials = new TextButton(Globals.content.Load<Texture2D>(@"2d/Buttons/Menus/ResetTutsButton"), new Vector2(1115 * GameGlobals.scaleX, 775 * GameGlobals.scaleY), new Vector2(300 * GameGlobals.scaleX, 75 * GameGlobals.scaleY), new Vector2(700, 130), ResetTutorials, menuFont, "", Color.Black);
            // The radio values are the strings "0" and "1". FullScreen converts the selected one
            // to an int, so these strings have to stay numeric.
            radioButtons = new RadioButtonControl(menuFont, "", new Vector2(1025 * GameGlobals.scaleX, 625 * GameGlobals.scaleY), Color.Black, FullScreen);
            radioButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Buttons/UI/NoButton"), new Vector2(0 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(256, 256), Color.White, Color.Blue, "0");
            radioButtons.AddRadio(Globals.content.Load<Texture2D>("2d/Buttons/UI/YesButton"), new Vector2(125 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(256, 256), Color.White, Color.Blue, "1");
            // SelectRadio receives settings.fullScreen as a value, so the stored setting is
            // expected to be 0 or 1 to match one of the two radios.
            radioButtons.SelectRadio(GameGlobals.settings.fullScreen);
            fullScreenValue = GameGlobals.settings.fullScreen;
        }

        public void Update()
        {
            // Fires only on the frame Escape goes from up to down, so holding the key calls Return
            // once and not every frame.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
            {
                Return();
            }
            // Return above may already have rebuilt the buttons through Resize, so the buttons
            // updated from here on are the new ones.
            decMusic.Update(Vector2.Zero);
            incMusic.Update(Vector2.Zero);
            decEffects.Update(Vector2.Zero);
            incEffects.Update(Vector2.Zero);
            incResolution.Update(Vector2.Zero);
            decResolution.Update(Vector2.Zero);
            incScroll.Update(Vector2.Zero);
            decScroll.Update(Vector2.Zero);
            decGraphics.Update(Vector2.Zero);
            incGraphics.Update(Vector2.Zero);
            incShadows.Update(Vector2.Zero);
            decShadows.Update(Vector2.Zero);
            apply.Update(Vector2.Zero);
            back.Update(Vector2.Zero);
            clearTutorials.Update(Vector2.Zero);
            radioButtons.Update(Vector2.Zero);
        }

        /// <summary>
        /// The increase and decrease handlers have already written the volume, scroll and quality
        /// values into GameGlobals.settings. Apply copies them into the live Globals, saves them to
        /// storage and leaves the menu.
        /// </summary>
        public void Apply()
        {
            // Volumes are stored as steps from 0 to 30 and turned into a 0..1 fraction. For
            // example, musicVolume 15 gives 15/30f = 0.5f.
            Globals.volumeMusic = GameGlobals.settings.musicVolume / 30f;
            Globals.volumeSound = GameGlobals.settings.effectsVolume / 30f;
            // Each size element is expected to read "WIDTHxHEIGHT". "1280x720" splits on 'x' into
            // "1280" and "720", and int.Parse turns those into screenWidth 1280 and screenHeight
            // 720. Any other shape makes int.Parse throw or leaves resolution[1] missing.
            string resolutionString = resolutions[resolutionSelected].Element("size").Value.ToString();
            string[] resolution = resolutionString.Split('x');
            Globals.screenWidth = int.Parse(resolution[0]);
            Globals.screenHeight = int.Parse(resolution[1]);
            GameGlobals.settings.saveSettings(GameGlobals.settings.musicVolume, GameGlobals.settings.effectsVolume, GameGlobals.settings.scrollSpeed, GameGlobals.settings.graphicQuality, GameGlobals.settings.shadowQuality, fullScreenValue);
            Globals.GameState = 0;
            bool changed = false;
            // This check must run before settings.fullScreen is overwritten further down.
            // Otherwise a change to full screen would always compare equal and never count. Only
            // graphics quality, shadow quality and full screen feed this flag, while the screen
            // size is simply assigned above.
            if (Globals.graphicQuality != GameGlobals.settings.graphicQuality || Globals.shadowQuality != GameGlobals.settings.shadowQuality || fullScreenValue != GameGlobals.settings.fullScreen)
            {
                changed = true;
            }
            GameGlobals.settings.fullScreen = fullScreenValue;
            Globals.graphicQuality = GameGlobals.settings.graphicQuality;
            Globals.shadowQuality = GameGlobals.settings.shadowQuality;
            if (changed)
            {
                // GraphicsChange is called only when one of those three values differs from what
                // was live before Apply.
                GameGlobals.settings.GraphicsChange(null);
            }
        }

        /// <summary>
        /// Effects volume is kept within 0..30 by both handlers, so repeated clicks stop at the
        /// limits and do not wrap.
        /// </summary>
        public void EffectsVolumeDecrease()
        {
            if (GameGlobals.settings.effectsVolume > 0)
            {
                GameGlobals.settings.effectsVolume--;
            }
        }

        public void EffectsVolumeIncrease()
        {
            if (GameGlobals.settings.effectsVolume < 30)
            {
                GameGlobals.settings.effectsVolume++;
            }
        }

        /// <summary>
        /// Builds the "WIDTHxHEIGHT" text for the current screen and looks for an exact string
        /// match among the size elements. For example, 1920 and 1080 give "1920x1080". If nothing
        /// matches, it returns 0, so the first listed size is shown. It reads numOfResolutions, so
        /// that count must already be set.
        /// </summary>
        public int FindSelectedResolution()
        {
            // find current resolution in resolutions
            string widthHeight = Globals.screenWidth + "x" + Globals.screenHeight;

            int selected = 0;

            for (int i = 0; i < numOfResolutions; i++)
            {
                // Element returns null when a screen has no size child, and reading Value on that
                // throws, so every screen entry needs a size.
                if (resolutions[i].Element("size").Value.ToString() == widthHeight)
                {
                    selected = i;
                    break;
                }
            }
            return selected;
        }

        /// <summary>
        /// INFO is ignored. The choice is read from the radio control's selected entry and parsed
        /// with Globals.culture.
        /// </summary>
        public void FullScreen(object INFO)
        {
            fullScreenValue = Convert.ToInt32(radioButtons.selected.Value, Globals.culture);
        }

        /// <summary>
        /// Graphics quality ranges over 0..2, the indices that ParseQuality can name.
        /// </summary>
        public void GraphicsIncrease()
        {
            if (GameGlobals.settings.graphicQuality < 2)
            {
                GameGlobals.settings.graphicQuality++;
            }
        }

        public void GraphicsDecrease()
        {
            if (GameGlobals.settings.graphicQuality > 0)
            {
                GameGlobals.settings.graphicQuality--;
            }
        }

        /// <summary>
        /// The XML path is relative, so it resolves against the process working directory.
        /// Descendants finds screen elements at any depth, in document order, and that order
        /// becomes the order the plus and minus buttons step through. An empty list leaves index 0
        /// pointing at nothing, so Draw and Apply would throw.
        /// </summary>
        public void LoadResolutions()
        {
            XDocument xDocument = XDocument.Load("XML/System/Resolutions.xml"); // load the file. Make sure this is in your bin folder

            resolutions = (from tag in xDocument.Descendants("screen") //get all screens
                        select tag).ToList(); // put in a list type
        }

        /// <summary>
        /// Music volume uses the same 0..30 bounds as effects volume, which matches the /30f
        /// scaling in Apply.
        /// </summary>
        public void MusicVolumeDecrease()
        {
            if (GameGlobals.settings.musicVolume > 0)
            {
                GameGlobals.settings.musicVolume--;
            }
        }

        public void MusicVolumeIncrease()
        {
            if (GameGlobals.settings.musicVolume < 30)
            {
                GameGlobals.settings.musicVolume++;
            }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to Low, Medium and High. Any other value throws from the list indexer,
        /// so callers rely on the 0..2 bounds of the graphics handlers.
        /// </summary>
        public string ParseQuality(int val)
        {
            List<string> strings = new List<string> { "Low", "Medium", "High" };
            return strings[val];
        }

        /// <summary>
        /// Shadows have one level more than graphics: -1 returns "None" before the list is indexed,
        /// and 0..2 reuse the same three names.
        /// </summary>
        public string ParseShadow(int val)
        {
            List<string> strings = new List<string> { "Low", "Medium", "High" };
            if (val == -1)
            {
                return "None";
            }
            else
            {
                return strings[val];
            }
        }

        /// <summary>
        /// Leaves the menu without saving. loadSettings brings back the stored values that the
        /// handlers may have changed. Resize then resets the widgets and the full-screen choice,
        /// and the resolution index is looked up again from the current screen size.
        /// </summary>
        public void Return()
        {
            GameGlobals.settings.loadSettings();
            Resize();
            resolutionSelected = FindSelectedResolution();
            Globals.GameState = 0;
        }

        /// <summary>
        /// Clears the tutorials in the save data and then calls GraphicsChange(null), whatever the
        /// other settings are. It does not touch the pending edits on this screen.
        /// </summary>
        public void ResetTutorials()
        {
            GameGlobals.save.ClearTutorials();
            GameGlobals.settings.GraphicsChange(null);
        }

        /// <summary>
        /// Stops at the last index, numOfResolutions - 1, so the plus button cannot step past the
        /// end of the list.
        /// </summary>
        public void ResolutionIncrease()
        {
            if (resolutionSelected < numOfResolutions - 1)
            {
                resolutionSelected++;
            }
        }

        public void ResolutionDecrease()
        {
            if (resolutionSelected > 0)
            {
                resolutionSelected--;
            }
        }

        /// <summary>
        /// Scroll speed is kept within 0..30, the same range as the volumes.
        /// </summary>
        public void ScrollIncrease()
        {
            if (GameGlobals.settings.scrollSpeed < 30)
            {
                GameGlobals.settings.scrollSpeed++;
            }
        }

        public void ScrollDecrease()
        {
            if (GameGlobals.settings.scrollSpeed > 0)
            {
                GameGlobals.settings.scrollSpeed--;
            }
        }

        /// <summary>
        /// Shadow quality is capped at 2, the highest index ParseShadow can name.
        /// </summary>
        public void ShadowsIncrease()
        {
            if (GameGlobals.settings.shadowQuality < 2)
            {
                GameGlobals.settings.shadowQuality++;
            }
        }

        /// <summary>
        /// The lower bound is -1 and not 0, which allows the "None" shadow level.
        /// </summary>
        public void ShadowsDecrease()
        {
            if (GameGlobals.settings.shadowQuality > -1)
            {
                GameGlobals.settings.shadowQuality--;
            }
        }

        /// <summary>
        /// Drawing order is the layering order: full background, then the panel, then the two value
        /// frames, then text, and finally the buttons and radios on top.
        /// </summary>
        public void Draw()
        {
            fullBackground.Draw(Vector2.Zero);
            bkg.Draw(Vector2.Zero);
            graphicsFrame.Draw(Vector2.Zero);
            shadowFrame.Draw(Vector2.Zero);
            string title1 = "Music Volume Settings";
            string title2 = "Effects Volume Settings";
            string title3 = "Resolution Settings";
            string title4 = "Scroll Speed";
            string title5 = "Graphics Quality";
            string title6 = "Shadow Quality";
            string title7 = "Full Screen Mode";

            // Labels are placed at offsets from bkg.Pos minus half of bkg.Dims, so they move with
            // the panel. Text is scaled by 0.7 times GameGlobals.scale. The scroll label is drawn
            // in the third row, before resolution, to match the button rows at 420 and 480.
            Globals.spriteBatch.DrawString(menuFont, title1, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 170 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, title2, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 230 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, title4, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 290 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, title3, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 350 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, title5, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 410 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, title6, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX,470 *  GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            // Values are drawn at absolute scaled screen positions, not relative to the panel.
            // Each one sits between its minus and plus buttons.
            Globals.spriteBatch.DrawString(menuFont, GameGlobals.settings.musicVolume.ToString(), new Vector2(1145 * GameGlobals.scaleX, 290 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, GameGlobals.settings.effectsVolume.ToString(), new Vector2(1145 * GameGlobals.scaleX, 350 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            // Shows the size text of the pending index. This is the choice that is not yet
            // applied, so it can differ from the current screen size.
            Globals.spriteBatch.DrawString(menuFont, resolutions[resolutionSelected].Element("size").Value.ToString(), new Vector2(1060 * GameGlobals.scaleX, 465 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, GameGlobals.settings.scrollSpeed.ToString(), new Vector2(1145 * GameGlobals.scaleX, 405 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, ParseQuality(GameGlobals.settings.graphicQuality), new Vector2(1065 * GameGlobals.scaleX, 520 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, ParseShadow(GameGlobals.settings.shadowQuality), new Vector2(1065 * GameGlobals.scaleX, 580 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            Globals.spriteBatch.DrawString(menuFont, title7, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 540 * GameGlobals.scaleY) + offset, Color.LightGray, 0f, Vector2.Zero, .7f * GameGlobals.scale, SpriteEffects.None, 0f);
            decMusic.Draw(Vector2.Zero);
            incMusic.Draw(Vector2.Zero);
            decEffects.Draw(Vector2.Zero);
            incEffects.Draw(Vector2.Zero);
            incResolution.Draw(Vector2.Zero);
            decResolution.Draw(Vector2.Zero);
            incScroll.Draw(Vector2.Zero);
            decScroll.Draw(Vector2.Zero);
            incGraphics.Draw(Vector2.Zero);
            decGraphics.Draw(Vector2.Zero);
            incShadows.Draw(Vector2.Zero);
            decShadows.Draw(Vector2.Zero);
            apply.Draw(Vector2.Zero);
            back.Draw(Vector2.Zero);
            clearTutorials.Draw(Vector2.Zero);
            // The radio control takes GameGlobals.scale directly, unlike the buttons, whose sizes
            // were already scaled when Resize built them.
            radioButtons.Draw(Vector2.Zero, GameGlobals.scale);
        }
    }
}
