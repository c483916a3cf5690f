using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace Hydraulic_Empire
{
    using System;
    using System.IO;
    using Object2d;

    /// <summary>
    /// The settings class/file.
    /// </summary>
    public class Settings
    {
        /// The music volume.
        public int musicVolume;

        /// The effects volume.
        public int effectsVolume;

        /// The resolution.
        public int resolution;

        /// The scroll speed.
        public int scrollSpeed;

        /// The graphic quality.
        public int graphicQuality;

        /// The shadow quality.
        public int shadowQuality;

        /// The full screen.
        public int fullScreen;

        /// The graphics change.
        public PassObject GraphicsChange;

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings"/> class.
        /// </summary>
        /// <param name="GRAPHICSCHANGE">
        /// The graphics change.
        /// </param>
        public Settings(PassObject GRAPHICSCHANGE)
        {
            GraphicsChange = GRAPHICSCHANGE;
        }

        /// <summary>
        /// Return true if settings.xml exists at appdata location.
        /// </summary>
        /// <returns>
        /// The check load file exists.
        /// </returns>
        public bool CheckLoadFileExists()
        {
            bool loadFileExists = File.Exists(Globals.appDataFilePath + "/Hydraulic Empire/XML/settings.xml");
            return loadFileExists;
        }

        /// <summary>
        /// Creates the new settings file.
        /// </summary>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <returns>
        /// The <see cref="XDocument"/>.
        /// </returns>
        public XDocument CreateNewSettingsFile(XDocument settings)
        {
            // Create the folders we need if they are not present.
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire/XML");

            // Create the xml file from scratch if settings.xml isn't present.
            settings = new XDocument(
                            new XElement(
                                "Root",
                                new XElement("music", 10),
                                new XElement("effects", 20),
                                new XElement("resolution", "1024x600"),
                                new XElement("scroll", 15),
                                new XElement("graphics", 1),
                                new XElement("shadows", 1),
                                new XElement("fullscreen", 0)));

            // Save our new xml document.
            settings.Save(Globals.appDataFilePath + "/Hydraulic Empire/XML/settings.xml");

            return settings;
        }

        /// <summary>
        /// Load our settings from our file.
        /// </summary>
        public void loadSettings()
        {
            var settings = new XDocument();

            // This just talks for itself, if it doesn't exist in the righ place, recreate it.
            if (!CheckLoadFileExists())
            {
                settings = this.CreateNewSettingsFile(settings);
            }

            // Lets attempt to load from it, if it's crappy, recreate it here.
            try
            {
                this.LoadSettingsVariables(settings);
            }
            catch (Exception)
            {
                CreateNewSettingsFile(settings);
                this.LoadSettingsVariables(settings);
            }
        }

        /// <summary>
        /// Load our settings from our settings.xml file.
        /// </summary>
        /// <param name="xDoc">
        /// The xDoc.
        /// </param>
        public void LoadSettingsVariables(XDocument xDoc)
        {
            xDoc = XDocument.Load(Globals.appDataFilePath + "/Hydraulic Empire/XML/settings.xml");

            var data = from x in xDoc.Descendants("Root") select x;

            var elements = data.ToList();

            Globals.volumeMusic = (float.Parse(elements[0].Element("music").Value, Globals.culture) / 30);
            Globals.volumeSound = (float.Parse(elements[0].Element("effects").Value, Globals.culture) / 30);
            this.musicVolume = Convert.ToInt32(elements[0].Element("music").Value, Globals.culture);
            this.effectsVolume = Convert.ToInt32(elements[0].Element("effects").Value, Globals.culture);

            string s = elements[0].Element("resolution").Value;
            var strArray = s.Split(new[] { 'x' });

            // Load the screen width and height.
            Globals.screenWidth = int.Parse(strArray[0], Globals.culture);
            Globals.screenHeight = int.Parse(strArray[1], Globals.culture);

            this.scrollSpeed = int.Parse(elements[0].Element("scroll").Value, Globals.culture);
            this.graphicQuality = int.Parse(elements[0].Element("graphics").Value, Globals.culture);
            this.shadowQuality = int.Parse(elements[0].Element("shadows").Value, Globals.culture);

            Globals.scrollSpeed = (float.Parse(elements[0].Element("scroll").Value, Globals.culture) / 30);
            Globals.graphicQuality = int.Parse(elements[0].Element("graphics").Value, Globals.culture);
            Globals.shadowQuality = int.Parse(elements[0].Element("shadows").Value, Globals.culture);

            this.fullScreen = Convert.ToInt32(elements[0].Element("fullscreen").Value, Globals.culture);
        }

        /// <summary>
        /// Save settings to our settings.xml file.
        /// </summary>
        /// <param name="MUSIC">
        /// The m u s i c.
        /// </param>
        /// <param name="EFFECTS">
        /// The e f f e c t s.
        /// </param>
        /// <param name="SCROLL">
        /// The s c r o l l.
        /// </param>
        /// <param name="GRAPHICS">
        /// The g r a p h i c s.
        /// </param>
        /// <param name="SHADOWS">
        /// The s h a d o w s.
        /// </param>
        /// <param name="FULLSCREEN">
        /// The f u l l s c r e e n.
        /// </param>
        public void saveSettings(int MUSIC, int EFFECTS, int SCROLL, int GRAPHICS, int SHADOWS, int FULLSCREEN)
        {
            // Create folders if they do not exist.
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire/XML");

            // Create new xml document.
            XDocument settingsData = new XDocument(
                                            new XElement(
                                                "Root",
                                                    new XElement("music", MUSIC),
                                                    new XElement("effects", EFFECTS),
                                                    new XElement(
                                                        "resolution",
                                                        Globals.screenWidth + "x" + Globals.screenHeight),
                                                    new XElement("scroll", SCROLL),
                                                    new XElement("graphics", GRAPHICS),
                                                    new XElement("shadows", SHADOWS),
                                                    new XElement("fullscreen", FULLSCREEN)));

            settingsData.Save(Globals.appDataFilePath + "/Hydraulic Empire/XML/settings.xml");
        }
    }
}
