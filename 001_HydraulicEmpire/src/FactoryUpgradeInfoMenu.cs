/*
 * A side menu slides in to show one placed improvement's portrait, name and level, with an upgrade
 * button and a sell button. LoadOptions takes the chosen improvement, picks its portrait from
 * FactoryUpgrades.xml, builds a display name from its class name, and calls SetItems to price both
 * buttons. Upgrading sends the target through PassUpgrade and then raises its level. Selling hands
 * the target to ReturnImprovement and closes the menu. The owner must call Update every frame with
 * the current currency, which goes on to each button. Draw shows nothing while target is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
///TOP MAIN Namespaces
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using Object2d;

namespace Hydraulic_Empire
{
    class FactoryUpgradeInfoMenu : SlideMenu
    {
        /// <summary>
        /// Holds the last value given to Update and is passed to each option button when it
        /// updates.
        /// </summary>
        private float currency;
        private TiledMiddleBkgVert2 realBkg;
        public SpriteFont font;
        public PurchaseButton selected;

        /// <summary>
        /// Owner callbacks. ReturnImprovement receives the target on sell, and PassUpgrade receives
        /// it before its level rises. ReturnCosts is stored, and the constructor argument it comes
        /// from is also handed to both buttons.
        /// </summary>
        private PassObject ReturnImprovement;
        private PassObject ReturnCosts;
        private PassObject PassUpgrade;

        private Animated2d upgradePortrait;
        private string upgradeText;

        public ImprovementObject target;
        private ObjectTextButton closeButton;

        /// <summary>
        /// Index 0 is the upgrade button and index 1 the sell button; SetItems depends on this
        /// order.
        /// </summary>
        private List<PurchaseButton> optionList = new List<PurchaseButton>();

        public FactoryUpgradeInfoMenu(PassObject PASSUPGRADE,PassObject RETURNIMPROVEMENT, PassObject RETURNCOST)
        {
            ReturnImprovement = RETURNIMPROVEMENT;
            ReturnCosts = RETURNCOST;
            PassUpgrade = PASSUPGRADE;
            currency = 0;
            Vector2 bkgSize = new Vector2(280, 300);

            // start lies right of the screen edge and moveTo left of it, each by 0.6 of the 280
            // width. At scaleX 1 and screen width 1280, start.X is 1448 and moveTo.X is 1112.
            start = new Vector2(bkgSize.X * .6f * GameGlobals.scaleX + Globals.screenWidth, bkgSize.Y * GameGlobals.scaleY);
            moveTo = new Vector2(-bkgSize.X * .6f * GameGlobals.scaleX + Globals.screenWidth, bkgSize.Y * GameGlobals.scaleY);


            // Because pos begins at start, the menu begins off-screen to the right.
            pos = new Vector2(start.X, start.Y);
            bkg.Pos = new Vector2(pos.X - 20 * GameGlobals.scaleX, pos.Y + 175 * GameGlobals.scaleY);
            bkg.Dims = new Vector2(bkgSize.X * GameGlobals.scaleX, 400 * GameGlobals.scaleY);

            Vector2 bkgTopPos = new Vector2(bkg.Dims.X, 35 * GameGlobals.scaleY);

            Vector2 middlePos = new Vector2(bkg.Dims.X, bkg.Dims.Y - bkgTopPos.Y * 2);

            realBkg = new TiledMiddleBkgVert2(
            Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
            Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"),
            Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"), bkg.Pos, bkg.Dims);
            font = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");

            upgradePortrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\DamageImprovement"), new Vector2(bkg.Pos.X, bkg.Pos.Y - 125 * GameGlobals.scaleY), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), Color.White);

            // The upgrade button sits 45 units left of the frame centre and calls UpgradeItem. The
            // sell button below sits 45 units right and calls ReturnObject.
            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\FactoryUpgrades\\UpgradeButton"), new Vector2(realBkg.bkgPos.X - 45 * GameGlobals.scaleX, realBkg.bkgPos.Y + 100 * GameGlobals.scaleY), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), new PassObject(UpgradeItem), null, "", Color.White, null, 40, RETURNCOST));
            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\FactoryUpgrades\\SellButton"), new Vector2(realBkg.bkgPos.X + 45 * GameGlobals.scaleX, realBkg.bkgPos.Y + 100 * GameGlobals.scaleY), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), new PassObject(ReturnObject), null, "", Color.White, null, -15, RETURNCOST));


            // Puts the close button at the frame's top-right corner, inset by 10 scaled units on
            // each axis.
            closeButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Menus\\CancelButton"), new Vector2(realBkg.bkgPos.X + realBkg.bkgDims.X / 2 - 10 * GameGlobals.scaleX, realBkg.bkgPos.Y - realBkg.bkgDims.Y / 2 + 10 * GameGlobals.scaleY), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), new PassObject(CloseMenu), Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), "", Color.White, 0);




        }


        /// <summary>
        /// The currency is stored before anything updates, so option buttons updated later see this
        /// frame's value.
        /// </summary>
        public virtual void Update(float CURRENCY)
        {
            currency = CURRENCY;
            closeButton.Update(offset);
            base.Update();
        }

        /// <summary>
        /// target is cleared first, which makes Draw render nothing. Clearing the global tooltip
        /// when it belongs to an option button keeps a hovered button's hint from staying on screen
        /// after the menu closes.
        /// </summary>
        public override void Close()
        {
            target = null;
            base.Close();
            
            for (int i = 0; i < optionList.Count; i++)
            {
                if (Globals.activeToolTip == optionList[i].toolTip)
                {
                    Globals.activeToolTip = null;
                }
            }
        }

        public void CloseMenu(object INFO)
        {
            Close();
        }

        public void LoadOptions(ImprovementObject UPGRADE)
        {            
            target = UPGRADE;
            // Finds the Upgrade entries whose class child text equals the improvement's class
            // name. Only the first match's image is used. With no match, the previous portrait
            // stays; an entry without a class child throws on .Value.
            XDocument doc = GameGlobals.save.GetFile("XML/FactoryUpgrades.xml");
            List<XElement> selectedElements = doc.Descendants("Upgrade").Where(t => t.Element("class").Value == target.improvement.objectClass.ToString()).ToList();
            
            if (selectedElements.Count > 0)
            {
                upgradePortrait.MyModel = Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\" + selectedElements[0].Element("image").Value);
            }

            // For Factory types, the first seven characters (the length of "Factory") are cut off,
            // and the rest is cut at "Improvement". So "FactoryDamageImprovement" becomes
            // "DamageImprovement" and then "Damage".
            if (target.GetType().Name.Contains("Factory"))
            {
                upgradeText = target.improvement.objectClass.ToString();
                string firstPhrase = "Factory";
                string secondPhrase = "Improvement";
                int indexOfFactory = upgradeText.IndexOf(firstPhrase);
                int indexOfImprovement = upgradeText.IndexOf(secondPhrase);
                upgradeText = upgradeText.Substring(firstPhrase.Length);

                int indexOfClass = upgradeText.IndexOf("Improvement");

                if (indexOfClass == -1)
                {
                }
                else
                {
                    upgradeText = upgradeText.Substring(0, indexOfClass);
                }
            }
            else
            {
                // Other types are cut at "Improvement", so "SpeedImprovement" becomes "Speed". A
                // name without it is shown in full.
                upgradeText = target.improvement.objectClass.ToString();
                string firstPhrase = "Improvement";
                int indexOfImprovement = upgradeText.IndexOf(firstPhrase);
                if (indexOfImprovement == -1)
                {
                }
                else
                {
                    upgradeText = upgradeText.Substring(0, indexOfImprovement);
                }
            }

            SetItems();
        }


        /// <summary>
        /// Buttons update only once the menu has reached tempTarget, and only while active is 1 or
        /// the button is pressed.
        /// </summary>
        public override void OptionListUpdate()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                if ((active == 1 || optionList[i].IsPressed) && pos == tempTarget)
                {
                    optionList[i].Update(offset, currency);

                }
            }
        }

        /// <summary>
        /// The target is handed back before Close, because Close sets target to null.
        /// </summary>
        public virtual void ReturnObject(object ITEM)
        {
            ReturnImprovement(target);

            Close();

        }

        /// <summary>
        /// Buttons are drawn once the menu has left its start position, or while they are pressed.
        /// </summary>
        public override void DrawOptionList()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                if (pos != start || optionList[i].IsPressed)
                {
                    optionList[i].Draw(offset);
                }
            }
        }

        /// <summary>
        /// Level 3 is the cap: there the upgrade button is disabled with a holder value of 0.
        /// Otherwise the cost is 20 + level × 20, so levels 0, 1 and 2 cost 20, 40 and 60. The sell
        /// value is (int)(20 × 0.71) = 14. Both tooltips are rebuilt from these holder values.
        /// </summary>
        public void SetItems()
        {
            if (target != null)
            {
                if (target.level == 3)
                {
                    optionList[0].disable = true;
                    optionList[0].ObjectHolder = 0;
                }
                else
                {
                    optionList[0].disable = false;
                    
                    int UPGRADECOST = 20 + target.level * 20;
                    optionList[0].ObjectHolder = UPGRADECOST;
                    optionList[0].price = UPGRADECOST;
                }
                optionList[1].ObjectHolder = (int)(20 * .71f);
                if (target.level == 3)
                {
                    optionList[0].toolTip = new ToolTip("Fully Upgraded.");
                }
                else
                {
                    optionList[0].toolTip = new ToolTip("Upgrade cost: " + ((int)optionList[0].ObjectHolder));
                }                
                optionList[1].toolTip = new ToolTip("Sell Tower for: " + ((int)optionList[1].ObjectHolder));
            }
        }

        /// <summary>
        /// The level is not checked here; SetItems disables the upgrade button once the level
        /// reaches 3. PassUpgrade sees the level from before the increment.
        /// </summary>
        public void UpgradeItem(object INFO)
        {
            PassUpgrade(target);
            target.level++;
            SetItems();
        }


        public override void Draw()
        {
            string levelWord = "";

            if (target != null)
            {
                levelWord = "Level: " + target.level;
            }


            // The text widths are scaled like the drawn text, so subtracting half of each width
            // centres the string on bkg.Pos.X.
            Vector2 levelWordPos = font.MeasureString(levelWord) * (1f) * GameGlobals.scale;
            Vector2 otherWordPos = font.MeasureString(upgradeText) * (1f) * GameGlobals.scale;

            if (target != null)
            {
                realBkg.Draw(offset);

                DrawOptionList();
                ActivateButtonDraw();

                closeButton.Draw(offset);
                upgradePortrait.Draw(offset);

                // The level line sits 125 scaled units below the frame's top edge, and the name
                // line below sits at 200.
                Globals.spriteBatch.DrawString(font, levelWord, new Vector2((bkg.Pos.X) - levelWordPos.X / 2 + (0) * GameGlobals.scaleX, bkg.Pos.Y - bkg.Dims.Y / 2 + 125 * GameGlobals.scaleY) + offset, Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
                if (upgradeText != "")
                {
                    Globals.spriteBatch.DrawString(font, upgradeText, new Vector2((bkg.Pos.X) - otherWordPos.X / 2 + (0) * GameGlobals.scaleX, bkg.Pos.Y - bkg.Dims.Y / 2 + 200 * GameGlobals.scaleY) + offset, Color.White, 0, Vector2.Zero, 1f * GameGlobals.scale, SpriteEffects.None, 0);
                }
            }
        }

    }
}
