/*
 * Runs the options menu screen. Resize builds every sprite and button at positions from a
 * 1920x1080 layout multiplied by GameGlobals.scaleX/scaleY, and wires each button to a handler
 * here. Most handlers step a value in GameGlobals.settings by one within a fixed range. The
 * resolution index and full-screen choice stay in fields until Apply copies them into Globals and
 * saves everything. Apply and Return both set GameState to 0 to leave the menu, and Return reloads
 * settings instead of saving. Update must run each frame so the buttons can fire their handlers,
 * and Draw shows labels next to the current values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Volume, scroll, graphics and shadow handlers edit GameGlobals.settings directly, so the
    /// shown values reflect unsaved edits; only resolutionSelected and fullScreenValue are held
    /// locally until Apply.
    /// </summary>
    class EngineOptions
    {
        private Animated2d bkg;
        private Animated2d graphicsFrame;
        private Animated2d shadowFrame;
        private Animated2d fullBackground;
        private SpriteFont menuFont;

        /// <summary>
        /// Added to every string drawn in Draw; it is set to zero in the constructor and not
        /// changed anywhere in this class.
        /// </summary>
        private Vector2 offset;

        private TextButton decMusic;
        private TextButton incMusic;
        private TextButton decEffects;
        private TextButton incEffects;
        private TextButton apply;
        private TextButton incResolution;
        private TextButton decResolution;
        private TextButton incScroll;
        private TextButton decScroll;
        private TextButton incGraphics;
        private TextButton decGraphics;
        private TextButton incShadows;
        private TextButton decShadows;
        private TextButton back;

        /// <summary>
        /// Holds two radios whose values "0" and "1" are turned into fullScreenValue by the
        /// FullScreen callback.
        /// </summary>
        private RadioButtonControl radioButtons;

        /// <summary>
        /// Cached count of the resolutions list, used as the loop bound in FindSelectedResolution
        /// and the upper clamp in ResolutionIncrease.
        /// </summary>
        private int numOfResolutions;
        /// <summary>
        /// Index into resolutions, kept within 0..numOfResolutions-1 by ResolutionIncrease and
        /// ResolutionDecrease.
        /// </summary>
        private int resolutionSelected;

        private TextButton clearTutorials;

        /// <summary>
        /// Starts at 0 and changes only when the FullScreen callback runs; Apply saves it and
        /// compares it with settings.fullScreen.
        /// </summary>
        private int fullScreenValue = 0;

        /// <summary>
        /// Holds every &lt;screen&gt; element from the resolutions XML; Apply, Draw and
        /// FindSelectedResolution each read its &lt;size&gt; child as text shaped like "1280x720".
        /// </summary>
        List<XElement> resolutions = new List<XElement>();


        /// <summary>
        /// The font must load before Resize because every button takes menuFont. numOfResolutions
        /// must be set before FindSelectedResolution runs, because its loop uses that count as its
        /// bound.
        /// </summary>
        public EngineOptions()
        {
            menuFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");
            Resize();
            offset = new Vector2(0, 0);

            LoadResolutions();

            numOfResolutions = resolutions.Count;

            resolutionSelected = FindSelectedResolution();

            
        }

        /// <summary>
        /// Creates every frame, button and the radio control from scratch, so another call replaces
        /// them all with ones sized for the current scale factors. For example, with scaleX 0.5 the
        /// music minus button sits at x = 1085 * 0.5 = 542.5.
        /// </summary>
        public void Resize()
        {
            fullBackground = new Animated2d(Globals.content.Load<Texture2D>(@"2d\Backgrounds\MainMenuBkgOptions"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2),
                new Vector2(Globals.screenWidth * GameGlobals.scaleX, Globals.screenHeight * GameGlobals.scaleY), new Vector2(1920, 1080), Color.White);

            bkg = new Animated2d(Globals.content.Load<Texture2D>(@"2d\Menus\OptionsMenu"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2),
                new Vector2(805 * GameGlobals.scaleX, 856 * GameGlobals.scaleY), new Vector2(805, 856), Color.White);

            graphicsFrame = new Animated2d(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\OptionsValueFrame"), new Vector2(1110 * GameGlobals.scaleX, 535 * GameGlobals.scaleY),
                new Vector2(181 * GameGlobals.scaleX, 57 * GameGlobals.scaleY), new Vector2(181, 57), Color.White);

            shadowFrame = new Animated2d(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\OptionsValueFrame"), new Vector2(1110 * GameGlobals.scaleX, 595 * GameGlobals.scaleY),
                new Vector2(181 * GameGlobals.scaleX, 57 * GameGlobals.scaleY), new Vector2(181, 57), Color.White);

            decMusic = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonMinus"), new Vector2(1085 * GameGlobals.scaleX, 300 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                MusicVolumeDecrease, menuFont, "", Color.Black);
            incMusic = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 300 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                MusicVolumeIncrease, menuFont, "", Color.Black);
            decEffects = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonMinus"), new Vector2(1085 * GameGlobals.scaleX, 360 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                EffectsVolumeDecrease, menuFont, "", Color.Black);
            incEffects = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 360 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                EffectsVolumeIncrease, menuFont, "", Color.Black);
            decResolution = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonMinus"), new Vector2(995 * GameGlobals.scaleX, 480 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                ResolutionDecrease, menuFont, "", Color.Black);
            incResolution = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 480 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ResolutionIncrease,
                menuFont, "", Color.Black);
            decScroll = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonMinus"), new Vector2(1085 * GameGlobals.scaleX, 420 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                ScrollDecrease, menuFont, "", Color.Black);
            incScroll = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 420 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ScrollIncrease,
                menuFont, "", Color.Black);
            decGraphics = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonMinus"), new Vector2(995 * GameGlobals.scaleX, 540 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                GraphicsDecrease, menuFont, "", Color.Black);
            incGraphics = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 540 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                GraphicsIncrease, menuFont, "", Color.Black);
            decShadows = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonMinus"), new Vector2(995 * GameGlobals.scaleX, 600 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128),
                ShadowsDecrease, menuFont, "", Color.Black);
            incShadows = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\GearButtonPlus"), new Vector2(1230 * GameGlobals.scaleX, 600 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(128, 128), ShadowsIncrease,
                menuFont, "", Color.Black);
            apply = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\ApplyButton"), new Vector2(1135 * GameGlobals.scaleX, 875 * GameGlobals.scaleY), new Vector2(350 * GameGlobals.scaleX, 65 * GameGlobals.scaleY),
                new Vector2(700, 130), Apply, menuFont, "", Color.Black);
            back = new TextButton(Globals.content.Load<Texture2D>(@"2d\Menus\LevelSelectMenu\BackButton"), new Vector2(780 * GameGlobals.scaleX, 875 * GameGlobals.scaleY), new Vector2(350 * GameGlobals.scaleX, 65 * GameGlobals.scaleY),
                new Vector2(700, 130), Return, menuFont, "", Color.Black);

            clearTutorials = new TextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\ResetTutsButton"), new Vector2(1115 * GameGlobals.scaleX, 775* GameGlobals.scaleY), new Vector2(300 * GameGlobals.scaleX, 75 * GameGlobals.scaleY), 
                new Vector2(700, 130), ResetTutorials,menuFont, "", Color.Black);

            // FullScreen is passed as the selection callback, and the two AddRadio calls add the
            // "No" (value "0") and "Yes" (value "1") choices.
            radioButtons = new RadioButtonControl(menuFont, "", new Vector2(1025*GameGlobals.scaleX,625*GameGlobals.scaleY), Color.Black, FullScreen);
            radioButtons.AddRadio(Globals.content.Load<Texture2D> (@"2d\Buttons\UI\NoButton"), new Vector2(0*GameGlobals.scaleX,50*GameGlobals.scaleY),new Vector2(100*GameGlobals.scaleX,100*GameGlobals.scaleY),new Vector2(256,256),Color.White,Color.Blue,"0");
            radioButtons.AddRadio(Globals.content.Load<Texture2D> (@"2d\Buttons\UI\YesButton"), new Vector2(125*GameGlobals.scaleX,50*GameGlobals.scaleY),new Vector2(100*GameGlobals.scaleX,100*GameGlobals.scaleY),new Vector2(256,256),Color.White,Color.Blue,"1");
            // Pre-selects the radio that matches the saved fullScreen setting, so the menu opens
            // showing the stored choice.
            radioButtons.SelectRadio(GameGlobals.settings.fullScreen);
        }


        /// <summary>
        /// Polls Escape and then updates every button with a zero offset, which lets each one
        /// detect clicks and call its handler.
        /// </summary>
        public void Update()
        {

            // Edge detection: Return fires only on the frame when Escape goes from up to down, so
            // holding the key does not trigger it every frame.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
            {
                Return();
            }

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

        public void Apply()
        {
            // Maps the 0..30 volume steps to a 0..1 fraction. For example, 15 becomes 0.5 and 30
            // becomes 1.0.
            Globals.volumeMusic = GameGlobals.settings.musicVolume / 30.0f;
            Globals.volumeSound = GameGlobals.settings.effectsVolume / 30.0f;

            // Splits the selected size text on 'x', so "1280x720" gives 1280 and 720; int.Parse
            // throws if either part is not a number.
            string dims = resolutions[resolutionSelected].Element("size").Value.ToString();
            string[] splitted = dims.Split('x');
            Globals.screenWidth = int.Parse(splitted[0]);
            Globals.screenHeight = int.Parse(splitted[1]);
            // Saves every current setting together with the local full-screen choice before the
            // menu state is reset.
            GameGlobals.settings.saveSettings(GameGlobals.settings.musicVolume, GameGlobals.settings.effectsVolume, GameGlobals.settings.scrollSpeed, GameGlobals.settings.graphicQuality,GameGlobals.settings.shadowQuality,fullScreenValue);
            Globals.GameState = 0;


            bool graphicsChange = false;
            // Compares the values currently in effect (Globals and the stored fullScreen) with the
            // edited ones. It must run before the assignments below overwrite them, or it would
            // never find a difference. A resolution change alone is not part of this check.
            if (Globals.graphicQuality != GameGlobals.settings.graphicQuality || Globals.shadowQuality != GameGlobals.settings.shadowQuality || fullScreenValue != GameGlobals.settings.fullScreen)
            {
                graphicsChange = true;
            }


            GameGlobals.settings.fullScreen = fullScreenValue;

            Globals.graphicQuality = GameGlobals.settings.graphicQuality;
            Globals.shadowQuality = GameGlobals.settings.shadowQuality;

            if (graphicsChange)
            {
                // Calls GraphicsChange only when graphics quality, shadow quality or full-screen
                // mode actually changed.
                GameGlobals.settings.GraphicsChange(null);
            }

        }

        /// <summary>
        /// Effects volume is kept within 0..30, the same range Apply divides by.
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
        /// Builds "WIDTHxHEIGHT" from the current screen size and returns the index of the first
        /// matching &lt;size&gt; entry. If nothing matches, or the list is empty, it returns 0.
        /// </summary>
        public int FindSelectedResolution()
        {
            string dims = Globals.screenWidth + "x" + Globals.screenHeight;


            int selectedResolutionId = 0;
            for (int i = 0; i < numOfResolutions; i++)
            {
                if (resolutions[i].Element("size").Value.ToString() == dims)
                {
                    selectedResolutionId = i;
                    break;
                }
            }
            return selectedResolutionId;

        }

        /// <summary>
        /// The INFO argument is ignored; the value of the selected radio ("0" or "1") is parsed
        /// with Globals.culture.
        /// </summary>
        public void FullScreen(object INFO)
        {
            fullScreenValue = Convert.ToInt32(radioButtons.selected.Value,Globals.culture);
        }

        /// <summary>
        /// Graphics quality is capped at 2, the highest index that ParseQuality can name.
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
        /// Loads from a relative path and replaces the whole list with every &lt;screen&gt; element
        /// at any depth. XDocument.Load throws if the file is missing or malformed.
        /// </summary>
        public void LoadResolutions()
        {

            XDocument xDoc = XDocument.Load("XML/System/Resolutions.xml");

            resolutions = (from x in xDoc.Descendants("screen") select x).ToList();
        }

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
        /// Maps 0, 1 and 2 to Low, Medium and High; any other value throws
        /// ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public string ParseQuality(int val)
        {
            List<string> QUALITIES = new List<string>() { "Low", "Medium", "High" };
            return QUALITIES[val];
        }

        /// <summary>
        /// -1 is a valid shadow level meaning None (ShadowsDecrease goes down to it); 0..2 map to
        /// the same three names as ParseQuality.
        /// </summary>
        public string ParseShadow(int val)
        {
            List<string> QUALITIES = new List<string>() { "Low", "Medium", "High" };
            if (val == -1)
            {
                return "None";
            }
            else
            {
                return QUALITIES[val];
            }
        }

        /// <summary>
        /// Also reached through Escape in Update. It calls loadSettings before leaving, while Apply
        /// saves first.
        /// </summary>
        public void Return()
        {
            GameGlobals.settings.loadSettings();
            Globals.GameState = 0;
        }

        /// <summary>
        /// After clearing the saved tutorial data it calls GraphicsChange(null), the same call
        /// Apply makes when graphics settings change.
        /// </summary>
        public void ResetTutorials()
        {
            GameGlobals.save.ClearTutorials();
            GameGlobals.settings.GraphicsChange(null);
        }

        /// <summary>
        /// Stops at the last index; with 5 entries, resolutionSelected can go no higher than 4.
        /// </summary>
        public void ResolutionIncrease()
        {
            if (resolutionSelected < numOfResolutions - 1)
            {
                resolutionSelected += 1;
            }
        }

        /// <summary>
        /// Stops at index 0, the first resolution in the file.
        /// </summary>
        public void ResolutionDecrease()
        {
            if (resolutionSelected > 0)
            {
                resolutionSelected -= 1;
            }
        }

        /// <summary>
        /// Scroll speed is kept within 0..30 in steps of one.
        /// </summary>
        public void ScrollIncrease()
        {
            if (GameGlobals.settings.scrollSpeed < 30)
            {
                GameGlobals.settings.scrollSpeed += 1;
            }
        }

        public void ScrollDecrease()
        {
            if (GameGlobals.settings.scrollSpeed > 0)
            {
                GameGlobals.settings.scrollSpeed -= 1;
            }
        }

        /// <summary>
        /// Shadow quality is capped at 2, matching the top name in ParseShadow.
        /// </summary>
        public void ShadowsIncrease()
        {
            if (GameGlobals.settings.shadowQuality < 2)
            {
                GameGlobals.settings.shadowQuality++;
            }
        }

        /// <summary>
        /// The lower bound is -1 rather than 0, because ParseShadow treats -1 as None.
        /// </summary>
        public void ShadowsDecrease()
        {
            if (GameGlobals.settings.shadowQuality > -1)
            {
                GameGlobals.settings.shadowQuality--;
            }
        }

        /// <summary>
        /// Backgrounds draw first so labels, values and buttons appear on top of them. Labels are
        /// placed from bkg.Pos minus half of bkg.Dims plus a scaled offset, while values use
        /// absolute scaled positions.
        /// </summary>
        public void Draw()
        {
            fullBackground.Draw(Vector2.Zero);
            bkg.Draw(Vector2.Zero);
            graphicsFrame.Draw(Vector2.Zero);
            shadowFrame.Draw(Vector2.Zero);

            string musVol="Music Volume Settings";
            string effVol="Effects Volume Settings";
            string res="Resolution Settings";
            string scrol="Scroll Speed";
            string grap="Graphics Quality";
            string shad="Shadow Quality";
            string fulls = "Full Screen Mode";

            Globals.spriteBatch.DrawString(menuFont, musVol, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 170 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f*GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, effVol, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 230 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, scrol, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 290 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, res, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 350 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, grap, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 410 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, shad, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 470 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);


            // Each value is drawn at a fixed scaled spot beside its label, at the same 0.7 * scale
            // text size.
            Globals.spriteBatch.DrawString(menuFont, GameGlobals.settings.musicVolume.ToString(), new Vector2(1145 * GameGlobals.scaleX, 290 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, GameGlobals.settings.effectsVolume.ToString(), new Vector2(1145 * GameGlobals.scaleX, 350 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            // Indexes resolutions with resolutionSelected, so the list must hold at least one
            // entry while the menu is drawn.
            Globals.spriteBatch.DrawString(menuFont, resolutions[resolutionSelected].Element("size").Value.ToString(), new Vector2(1060 * GameGlobals.scaleX, 465 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, GameGlobals.settings.scrollSpeed.ToString(), new Vector2(1145 * GameGlobals.scaleX, 405 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            // ParseQuality and ParseShadow turn the quality numbers into names; out-of-range
            // values would throw here during drawing.
            Globals.spriteBatch.DrawString(menuFont, ParseQuality(GameGlobals.settings.graphicQuality), new Vector2(1065 * GameGlobals.scaleX, 520 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(menuFont, ParseShadow(GameGlobals.settings.shadowQuality), new Vector2(1065 * GameGlobals.scaleX, 580 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);

            Globals.spriteBatch.DrawString(menuFont, fulls, bkg.Pos - bkg.Dims / 2 + new Vector2(100 * GameGlobals.scaleX, 540 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);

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

            // The radio control takes the overall scale as its own argument, unlike the buttons,
            // which only take an offset.
            radioButtons.Draw(Vector2.Zero,GameGlobals.scale);
        }
    }
}
