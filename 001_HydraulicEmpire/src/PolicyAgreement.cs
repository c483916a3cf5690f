/*
 * Shows a location-consent message over the privacy policy screen with Yes and No buttons. Either
 * button sets the game state to 0, records the choice in GameGlobals.agreement and writes it to
 * XML/Agreement.xml, replacing any earlier file; only Yes invokes the callback given by the
 * caller.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Xml.Linq;
using Object2d;

namespace Hydraulic_Empire
{
    class PolicyAgreement
    {
        TutorialBit agreement;
        Button2d yes;
        Button2d no;
        ButtonClick yesClick, noClick;
        public PolicyAgreement(ButtonClick YESCLICK, ButtonClick NOCLICK)
        {
            yesClick = YESCLICK;
            noClick = NOCLICK;
            // The 440-wide text box starts 210 pixels left of screen centre.
            agreement = new TutorialBit(Globals.content.Load<SpriteFont>("Fonts\\Arial16"), "Because this is a free game, we need to transmit your location to receive ads. Do you agree to allow us to send your location to Microsoft Pubcenter?", new Rectangle(Globals.screenWidth / 2 - 210, 265, 440, 300), true, 1.0f);

            // The buttons sit at fixed pixel positions, No at x 290 and Yes at x 510.
            no = new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\No"), new Vector2(290, 430), new Vector2(180, 55), new Vector2(260, 95), new ButtonClick(No), Color.White);
            yes = new Button2d(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\Yes"), new Vector2(510, 430), new Vector2(180, 55), new Vector2(260, 95), new ButtonClick(Yes), Color.White);
        }

        public void Update()
        {
            // Back on the first gamepad leaves the screen without saving a choice or changing
            // GameGlobals.agreement.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Globals.GameState = 0;
            yes.Update(Vector2.Zero);
            no.Update(Vector2.Zero);
        }

        public void No()
        {
            Globals.GameState = 0;
            GameGlobals.agreement = false;
            // The file holds Root/Agreement/decision with the text No.
            XDocument docW = new XDocument(new XElement("Root", new XElement("Agreement",
                new XElement("decision", Convert.ToString("No")))));
            docW.Save("XML/Agreement.xml");
        }
        public void Yes()
        {
            Globals.GameState = 0;
            GameGlobals.agreement = true;
            // The callback runs before the file is written.
            yesClick.Invoke();
            XDocument docW = new XDocument(new XElement("Root", new XElement("Agreement",
                new XElement("decision", Convert.ToString("Yes")))));
            docW.Save("XML/Agreement.xml");
        }

        public void Draw()
        {
            // The policy image is drawn first so the text and buttons appear over it.
            GameGlobals.privacyPollicy.Draw(Vector2.Zero);
            agreement.Draw(Vector2.Zero);
            yes.Draw(Vector2.Zero);
            no.Draw(Vector2.Zero);

        }
    }
}
