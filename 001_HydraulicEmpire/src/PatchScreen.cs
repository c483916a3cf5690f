/*
 * Shows a patch-notes screen made of a full-screen background, a centred frame and a title, and
 * sets the game state to 0 when Escape is pressed. Fetching the notes is a chain of callbacks.
 * StartGetPatch hands SendPatchRequest to the web helper, SendPatchRequest hands PatchResponse on
 * with the XML request body, and PatchResponse parses the reply. The constructor calls Resize, so
 * the sprites exist before the first Draw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Microsoft.Xna.Framework.Input.Touch;
using System.Security.Cryptography;
using Steamworks;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class PatchScreen
    {
        Animated2d bkg, frame;
        SpriteFont font;
        String title;

        private List<Patch> patches = new List<Patch>();

        public PatchScreen()
        {
            font = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            title = "Patch Notes";

            Resize();
        }

        /// <summary>
        /// Rebuilds both sprites from the current screen size. The background is stretched over the
        /// whole screen from a 1920 by 1080 source, and the frame stays 805 by 626 scaled, both
        /// centred.
        /// </summary>
        public void Resize()
        {
            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d\\Backgrounds\\MainMenuBkgOptions"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2((Globals.screenWidth) * GameGlobals.scaleX, (Globals.screenHeight) * GameGlobals.scaleY), new Vector2(1920, 1080), Color.White);
            frame = new Animated2d(Globals.content.Load<Texture2D>("2d\\Backgrounds\\MainMenuButtonFrame"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(805 * GameGlobals.scaleX, 626 * GameGlobals.scaleY), new Vector2(805, 626), Color.White);
        }
        /// <summary>
        /// Escape counts only when it is down now and was up last frame, so holding the key sets
        /// the state once.
        /// </summary>
        public void Update()
        {
            // Exit screen on ESC
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && Globals.oldKeyboard.IsKeyDown(Keys.Escape) == false)
            {
                Globals.GameState = 0;
            }
        }

        public void StartGetPatch()
        {
            // Any exception thrown while starting the request is caught and discarded, so the
            // screen carries on as before.
            try
            {
                Globals.mcIo.SendAndRecieveXMLweb(SendPatchRequest, "http://lanbeno.com/scores/get-patch.php");
            }
            catch { }
        }
        /// <summary>
        /// Receives the result of the first web step and builds a Root/Entry/Request document with
        /// Request set to "1". Its text becomes the request body.
        /// </summary>
        public void SendPatchRequest(IAsyncResult ascb)
        {
            // Create xml
            XDocument xmlDoc = new XDocument(
                new XElement("Root",
                    new XElement("Entry",
                        new XElement("Request", "1"))));

            // Stream it
            Globals.mcIo.OnGetRequestStream(ascb, PatchResponse, xmlDoc.ToString());
        }

        public void PatchResponse(IAsyncResult ascb)
        {
            // Read the XDoc
            XDocument xmlDoc = Globals.mcIo.ReadAsyncXML(ascb);

            bool error = false;
            String errorMessage = "";

            // A null document is treated as a connection failure, and a document with no
            // Root/Patch elements is treated as an access failure.
            if (xmlDoc != null)
            {
                // Get new data
                List<XElement> leaf = (from t in xmlDoc.Descendants("Root").Descendants("Patch") select t).ToList();
                for (int i = 0; i < leaf.Count; i++)
                {
                    // Each Patch must have an id child holding an integer, because a missing id or
                    // non-numeric text throws here.
                    int thisID = Convert.ToInt32(leaf[i].Element("id").Value, Globals.culture);
                }
                if (leaf.Count == 0)
                {
                    error = true;
                    errorMessage = "Patches could not be accessed.";
                }
            }
            else
            {
                error = true;
                errorMessage = "Could not connect to database check your connection and try again.";
            }
        }

        public void Draw()
        {
            // Find centered position based on text length
            Vector2 len = font.MeasureString(title) * GameGlobals.scale * 1.25f;

            // Draw
            bkg.Draw(Vector2.Zero);
            frame.Draw(Vector2.Zero);

            Globals.spriteBatch.DrawString(font, title, new Vector2((960) * GameGlobals.scaleX - len.X / 2, (125) * GameGlobals.scaleY), Color.White, 0f, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
        }
    }
}
