/*
 * Builds a patch-notes screen: the constructor loads a font and a full-screen black backdrop, then
 * starts a web request for patch data. The request runs as a chain of callbacks. StartGetPatch
 * hands SendPatchRequest to mcIo, SendPatchRequest writes an XML body and passes PatchResponse on,
 * and PatchResponse reads the reply and checks it for Patch entries. Draw renders the backdrop,
 * then the title, then each entry in patchNotes. PatchNote is a plain record of one note.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object2d;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class PatchNotes
    {
        Animated2d bkg;
        string title;

        Microsoft.Xna.Framework.Graphics.SpriteFont font;

        List<Patch> patchNotes = new List<Patch>();

        public PatchNotes()
        {
            font = Globals.content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("Fonts\\Arial16");

            title = "Patch Notes";

            // The backdrop is centred on the screen and sized to it, so with Draw's zero offset it
            // covers everything behind the title and notes.
            bkg = new Animated2d(Object2d.Globals.content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("2d\\Misc\\solid"),
                                  new Microsoft.Xna.Framework.Vector2((float)(Object2d.Globals.screenWidth / 2), (float)(Object2d.Globals.screenHeight / 2)),
                                  new Microsoft.Xna.Framework.Vector2(Object2d.Globals.screenWidth, Object2d.Globals.screenHeight), Microsoft.Xna.Framework.Color.Black);

            StartGetPatch();
        }

        public void Update()
        {
        }

        public void StartGetPatch()
        {
            // Any exception while starting the request is caught and dropped, so a failed start
            // leaves only the backdrop and title on screen.
            try
            {
                Object2d.Globals.mcIo.SendAndRecieveXMLweb(SendPatchRequest, "http://games.example/scores/get-patch.php");
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs as mcIo's callback with the pending request. It builds a Root element holding one
        /// Entry whose Request child is 1, and hands that text, with PatchResponse as the next
        /// callback, to OnGetRequestStream.
        /// </summary>
        public void SendPatchRequest(IAsyncResult ascb)
        {
            XDocument xDoc = new XDocument(new XElement("Root",
                             new XElement("Entry", new XElement("Request", 1))));

            Object2d.Globals.mcIo.OnGetRequestStream(ascb, PatchResponse, xDoc.ToString());
        }

        /// <summary>
        /// A null reply is treated as a connection failure, and a reply with no Patch elements as
        /// an access failure; each case sets its own message.
        /// </summary>
        public void PatchResponse(IAsyncResult ascb)
        {
            XDocument rawData = Object2d.Globals.mcIo.ReadAsyncXML(ascb);

            bool errorFound = false;
            string errorString = "";

            if (rawData != null)
            {
                // Descendants at both steps matches Patch elements at any depth under Root, not
                // only its direct children.
                List<XElement> patches = rawData.Descendants("Root").Descendants("Patch").Select(t => t).ToList<XElement>();

                for (int i = 0; i < patches.Count; i++)
                {
                    // Each Patch needs id, name, content, active and date children. A missing one
                    // makes Element return null, and reading Value then throws; id or active text
                    // that is not an integer makes Convert.ToInt32 throw.
                    int ID = Convert.ToInt32(patches[i].Element("id").Value, Object2d.Globals.culture);
                    string name = patches[i].Element("name").Value;
                    string content = patches[i].Element("content").Value;
                    int active = Convert.ToInt32(patches[i].Element("active").Value, Object2d.Globals.culture);
                    string date = patches[i].Element("date").Value;
                }

                if (patches.Count == 0)
                {
                    errorFound = true;
                    errorString = "Patches could not be accessed.";
                }
            }
            else
            {
                errorFound = true;
                errorString = "Could not connect to database check your connection and try again.";
            }
        }

        /// <summary>
        /// The backdrop is drawn first so the title paints over it; the title's top-left corner
        /// sits at half the screen width, 75 pixels down.
        /// </summary>
        public void Draw()
        {
            ((Basic2d)bkg).Draw(Microsoft.Xna.Framework.Vector2.Zero);

            Object2d.Globals.spriteBatch.DrawString(font, title, new Microsoft.Xna.Framework.Vector2((float)(Object2d.Globals.screenWidth / 2), 75f), Microsoft.Xna.Framework.Color.White);

            for (int i = 0; i < patchNotes.Count; i++)
            {
                patchNotes[i].Draw();
            }
        }
    }

    /// <summary>
    /// Stores one note's values exactly as passed to the constructor; each property reads and
    /// writes its field directly, with no checks.
    /// </summary>
    class PatchNote
    {
        int parentPatch;
        int noteActive;
        string note;
        string date;
        string name;

        /// Constructor
        public PatchNote(int PARENT, int ACTIVE, string NOTE, string DATE, string NAME)
        {
            parentPatch = PARENT;
            noteActive = ACTIVE;
            note = NOTE;
            date = DATE;
            name = NAME;
        }

        #region Properties

        public int Parent
        {
            get
            {
                return parentPatch;
            }
            set
            {
                parentPatch = value;
            }
        }

        public int Active
        {
            get
            {
                return noteActive;
            }
            set
            {
                noteActive = value;
            }
        }

        public string Note
        {
            get
            {
                return note;
            }
            set
            {
                note = value;
            }
        }

        public string Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        #endregion

        public void Update()
        {
        }

        public void Draw()
        {
        }
    }
}
