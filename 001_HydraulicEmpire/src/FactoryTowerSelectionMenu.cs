/*
 * Builds a sliding factory menu with one purchase button for each tower ID in the save data. Each
 * ID is looked up in the towers XML, and the tower's name picks its button texture. The
 * constructor lays out the frame, a close button and a two-column grid of buttons. Update stores
 * the current currency, which OptionListUpdate forwards to each button. A chosen tower goes back
 * through the improvement callback, the cost callback is handed to every button, and nothing is
 * drawn while the menu sits at its start position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Hydraulic_Empire
{
    /// <summary>
    /// this is the menu of the towers that can be chosen in the factory
    /// </summary>
    internal class FactoryTowerSelectionMenu : SlideMenu
    {
        /// <summary>
        /// Latest value given to Update and forwarded to every button; it stays 0 until the first
        /// Update call.
        /// </summary>
        private float currency;

        private PassObject ReturnImprovement;
        private PassObject ReturnCosts;

        //main background for the menu
        TiledMiddleBkgVert2 realBkg;
        
        private ObjectTextButton closeButton;

        private List<PurchaseButton> optionList = new List<PurchaseButton>();

        public FactoryTowerSelectionMenu(PassObject RETURNIMPROVEMENT,PassObject RETURNCOST)
        {
            ReturnImprovement = RETURNIMPROVEMENT;
            ReturnCosts = RETURNCOST;

            currency = 0f;

            Vector2 dimensions = new Vector2(280f, 300f);

            // Start and moveTo mirror each other around X = 0 at the same height; at scale 1,
            // width 280 gives start (-168, 300) and moveTo (168, 300).
            start = new Vector2(-dimensions.X * 0.6f * GameGlobals.scaleX, dimensions.Y * GameGlobals.scaleY);
            moveTo = new Vector2(dimensions.X * 0.6f * GameGlobals.scaleX, dimensions.Y * GameGlobals.scaleY);
            pos = new Vector2(start.X, start.Y);

            // The frame sits 100 scaled units below the menu position and has a fixed height of
            // 500 scaled units.
            bkg.Pos = new Vector2(pos.X,pos.Y + 100f*GameGlobals.scaleY);
            bkg.Dims = new Vector2(dimensions.X * GameGlobals.scaleX, 500f*GameGlobals.scaleY);

            Vector2 topBottomDims = new Vector2(bkg.Dims.X, 35f * GameGlobals.scaleY);
            // At scale 1 the middle section is 500 - 2 * 35 = 430 units tall.
            Vector2 mainDims = new Vector2(bkg.Dims.X, (bkg.Dims.Y - topBottomDims.Y * 2));

            realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
                bkg.Pos, bkg.Dims);

            // Offsets by half the frame size from bkgPos, then 10 scaled units inward, which puts
            // the button near the frame's top-right corner; clicking it calls CloseMenu.
            closeButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Menus\\CancelButton"), 
                                                                new Vector2(realBkg.bkgPos.X + realBkg.bkgDims.X / 2 - 10f*GameGlobals.scaleX, realBkg.bkgPos.Y - realBkg.bkgDims.Y / 2 + 10f*GameGlobals.scaleY), 
                                                                new Vector2(64f * GameGlobals.scaleX, 64f * GameGlobals.scaleY), 
                                                                new Vector2(128, 128), 
                                                                new PassObject(CloseMenu), Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), 
                                                                "", Color.White, 0);

            //put all of the towers whose IDs are in the save file into the list
            XDocument doc = GameGlobals.save.GetFile("XML/Towers.xml");
            List<XElement> BuildingsQuery;

            // The index i counts save entries, not added buttons, so an ID with no match in the
            // XML leaves an empty grid slot.
            for (int i = 0; i < GameGlobals.save.towers.Count; i++)
            {

                //go through the buildings file and get the object that corresponds to the ID
                BuildingsQuery = doc.Descendants("Tower").Where(t => t.Attribute("id").Value == GameGlobals.save.towers[i]).ToList();

                if(BuildingsQuery.Count > 0)
                {
                    // Only the first matching Tower element is used if the ID appears more than
                    // once.
                    string towerName = BuildingsQuery[0].Element("name").Value;
                    // The column is i % 2 and the row is i / 2, each 80 scaled units apart; for
                    // example, i = 3 gives column 1 and row 1, which is 80 right and 80 down from
                    // the first slot.
                    optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\" + BuildingsQuery[0].Element("name").Value + "Button"),
                                                  pos - bkg.Dims / 2 + new Vector2(90f * GameGlobals.scaleX + 80 * (i % 2) * GameGlobals.scaleX, realBkg.bkgPos.Y / 2 + 5f*GameGlobals.scaleY + 80f*GameGlobals.scaleY * (i / 2)),
                                                  new Vector2(64f*GameGlobals.scaleX,64f*GameGlobals.scaleY),//pretty small now
                                                  new Vector2(256, 256),
                                                  this.ReturnObject,
                                                  null,
                                                  "",
                                                  Color.White,
                                                  towerName + "Object", 0,
                                                  ReturnCosts));


                }


            }
           


        }

        public virtual void Update(float CURRENCY)
        {
            currency = CURRENCY;
            // The close button updates every frame, whatever the slide position.
            closeButton.Update(offset);
            base.Update();
        }

        public void CloseMenu(object INFO)
        {
            this.Close();
        }

        //handle button clicking for the tower/upgrade options
        public override void OptionListUpdate()
        {
            //only update the buttons once the menu has slid in
            for (int i = 0; i < optionList.Count; i++)
            {
                // A button updates when the menu is active or the button is pressed, and only
                // while pos equals tempTarget.
                if ((active == 1||optionList[i].IsPressed)&&(pos == tempTarget))
                {
                    optionList[i].Update(offset,currency);

                    

                }
            }
        }

        /// <summary>
        /// Passed to every PurchaseButton as its selection callback.
        /// </summary>
        public virtual void ReturnObject(object ITEM)
        {
            //puts info about the type of object selected back in the factory
            ReturnImprovement(ITEM);
        }

        //draw option list
        public override void DrawOptionList()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                // Buttons are drawn once the menu has left its start position; a pressed button is
                // also drawn while the menu is at start.
                if (pos != start || optionList[i].IsPressed)
                {
                    optionList[i].Draw(offset);
                }
            }
        }

        //draws everything
        public override void Draw()
        {
            //dont draw anything when the inventory is closed
            if(pos != start)
            {
                realBkg.Draw(offset);

                closeButton.Draw(offset);

                DrawOptionList();

                // Drawn last, after the frame, close button and options.
                ActivateButtonDraw();
            }

            
        }





    }
}
