/*
 * Slide-in menu that lists the factory upgrades of one tower. LoadOptions finds the tower in
 * Towers.xml, looks up each listed upgrade in FactoryUpgrades.xml and builds a two-column grid of
 * purchase buttons. Update passes the player's currency on to those buttons. A click comes back
 * through ReturnObject, which tints the chosen button blue and hands it to the improvement
 * callback. Close drops the parent reference that LoadOptions set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class FactoryUpgradeSelectionMenu : SlideMenu
    {
        /// <summary>
        /// Holds the latest currency given to Update, which each button receives when it updates.
        /// </summary>
        private float currency;
        
        /// <summary>
        /// The button that is tinted blue; it stays set after a click that matches no button.
        /// </summary>
        public PurchaseButton selected;

        private PassObject ReturnImprovement;
        private PassObject ReturnCosts;

        private TiledMiddleBkgVert2 realBkg;

        private List<PurchaseButton> optionList = new List<PurchaseButton>();

        public ImprovementObject parent;

        private ObjectTextButton closeButton;

        public FactoryUpgradeSelectionMenu(PassObject RETURNIMPROVEMENT, PassObject RETURNCOST)
        {
            ReturnImprovement = RETURNIMPROVEMENT;
            ReturnCosts = RETURNCOST;
            currency = 0;

            Vector2 menuSize = new Vector2(280, 300);
            // Start and target share one height and mirror each other in X, so with scaleX 1 the
            // menu slides from x = -168 to x = 168.
            start = new Vector2(-menuSize.X * .6f * GameGlobals.scaleX, menuSize.Y * GameGlobals.scaleY);
            moveTo = new Vector2(menuSize.X * .6f * GameGlobals.scaleX, menuSize.Y * GameGlobals.scaleY);

            pos = new Vector2(start.X, start.Y);
            bkg.Pos = new Vector2(pos.X, pos.Y);
            bkg.Dims = new Vector2(menuSize.X * GameGlobals.scaleX, 400 * GameGlobals.scaleY);

            Vector2 topBkgDims = new Vector2(bkg.Dims.X, 35 * GameGlobals.scaleY);
            Vector2 middleBkgDims = new Vector2(bkg.Dims.X, bkg.Dims.Y - topBkgDims.Y * 2);

            realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"), bkg.Pos, bkg.Dims);

            // Places the close button 10 scaled pixels in from the frame's top-right corner,
            // measured from the frame's centre position.
            closeButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Menus\\CancelButton"), new Vector2(realBkg.bkgPos.X +
            realBkg.bkgDims.X / 2 - 10 * GameGlobals.scaleX, realBkg.bkgPos.Y - realBkg.bkgDims.Y / 2 + 10 * GameGlobals.scaleY),
            new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), CloseMenu, Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), "", Color.White, 0);

            
        }

        public virtual void Update(float CURRENCY)
        {
            // Stored so OptionListUpdate can give the buttons the current amount.
            currency = CURRENCY;
            closeButton.Update(offset);
            base.Update();
        }

        public override void Close()
        {
            // Cleared before the base close so a closed menu holds no tower.
            parent = null;
            base.Close();
        }

        public void CloseMenu(object INFO)
        {
            Close();
        }

        public void LoadOptions(ImprovementObject PARENT)
        {
            parent = PARENT;
            optionList.Clear();
            XDocument saveFileTower = GameGlobals.save.GetFile("XML/Towers.xml");
            XDocument saveFileUpgrade = GameGlobals.save.GetFile("XML/FactoryUpgrades.xml");

            // Matches towers on their id attribute against parent.towerId; every Tower element
            // needs an id, because .Value is read directly.
            var towerXML = from t in saveFileTower.Descendants("Tower")
                           where t.Attribute("id").Value == parent.towerId
                           select t;

            List<XElement> list = towerXML.ToList();
            if (list.Count > 0)
            {
                var towerUpgradesXML = from t in list.Descendants("factoryUpgrade")
                                       select t;
                List<XElement> towerUpgradesXMLList = towerUpgradesXML.ToList();
                IEnumerable<XElement> upgradeXML;

                // i counts the tower's upgrade entries, not the buttons built, so an upgrade id
                // missing from FactoryUpgrades.xml leaves its grid slot empty.
                for (int i = 0; i < towerUpgradesXMLList.Count; i++)
                {
                    upgradeXML = from t in saveFileUpgrade.Descendants("Upgrade")
                                 where t.Attribute("id").Value == towerUpgradesXMLList[i].Attribute("id").Value
                                 select t;

                    List<XElement> listD = upgradeXML.ToList();

                    if (listD.Count > 0)
                    {
                        string buttonName = listD[0].Element("image").Value;
                        string className = listD[0].Element("class").Value;
                        string tooltip = listD[0].Element("tooltip").Value;


                        // Positions are measured from the frame's top-left at start: x = 90 + 80 ×
                        // (i % 2), y = 135 + 80 × (i / 2), so i = 3 lands at (170, 215) before
                        // scaling.
                        optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\" + buttonName),
                       start - bkg.Dims / 2 + new Vector2(90 * GameGlobals.scaleX + 80 * GameGlobals.scaleX * (i % 2), 
                       135 * GameGlobals.scaleY + 80 * GameGlobals.scaleY * (i/2)), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128),
                       ReturnObject, null, "", Color.White, className + "Object", 20, ReturnCosts)); //Where you would pass it.
                        optionList[optionList.Count - 1].toolTip = new ToolTip(tooltip);
                    }
                }
            }
        }

        public override void OptionListUpdate()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                // A button updates only once the menu has reached tempTarget, and then only while
                // active is 1 or that button is already pressed.
                if ((active == 1 || optionList[i].IsPressed) && pos == tempTarget)
                {
                    optionList[i].Update(offset, currency);
                }
            }
        }

        public virtual void ReturnObject(object ITEM)
        {
            // The old selection is reset to white before the search, so a click that matches
            // nothing still clears its tint.
            if(selected != null)
            {
                selected.color = Color.White;
            }
            for (int i = 0; i < optionList.Count; i++)
            {
                // If several buttons hold the same item, each match calls ReturnImprovement and
                // the last one stays selected.
                if (optionList[i].ObjectHolder == ITEM)
                {
                    selected = optionList[i];
                    selected.color = Color.Blue;
                    ReturnImprovement(selected);
                }
            }
        }

        public override void DrawOptionList()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                // While the menu rests at start, only pressed buttons are drawn.
                if (pos != start || optionList[i].IsPressed)
                {
                    optionList[i].Draw(offset);
                }
            }
        }

        public override void Draw()
        {
            // Nothing is drawn while the menu rests at its start position.
            if (pos != start)
            {
                realBkg.Draw(offset);
                closeButton.Draw(offset);
                DrawOptionList();
                ActivateButtonDraw();
            }
        }
    }
}
