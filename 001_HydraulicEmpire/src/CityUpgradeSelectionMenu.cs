/*
 * Builds a slide-in panel on top of SlideMenu with six city-wide upgrade purchase buttons and a
 * close button. The panel starts off screen, is drawn only once pos leaves start, and lets options
 * respond only once pos reaches tempTarget. Update stores the current currency, which
 * OptionListUpdate passes to each PurchaseButton. A chosen option goes through ReturnObject to the
 * RETURNIMPROVEMENT callback, while RETURNCOST is handed straight to every button.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;
using Object2d;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class CityUpgradeSelectionMenu : SlideMenu
    {
        private float currency;
        private PassObject ReturnImprovement;
        private PassObject ReturnCosts;

        private TiledMiddleBkgVert2 realBkg;

        private ObjectTextButton closeButton;
        private List<PurchaseButton> optionList = new List<PurchaseButton>();

        public CityUpgradeSelectionMenu(PassObject RETURNIMPROVEMENT, PassObject RETURNCOST)
        {
            ReturnImprovement = RETURNIMPROVEMENT;
            ReturnCosts = RETURNCOST;

            currency = 0;
            // start mirrors moveTo around x = 0. At scale 1 both sit at y 300, with start at x
            // -168 (280 * 0.6) and moveTo at x 168, so the panel begins out of view.
            Vector2 ADJUST = new Vector2(280, 300);
            start = new Vector2(-ADJUST.X * 0.6f * GameGlobals.scaleX, ADJUST.Y * GameGlobals.scaleY);
            moveTo = new Vector2(ADJUST.X * 0.6f * GameGlobals.scaleX, ADJUST.Y * GameGlobals.scaleY);
            pos = new Vector2(start.X, start.Y);

            // The background is 280 by 400 scaled and sits 50 below pos. realBkg copies these
            // values, so they must be set before realBkg is created.
            bkg.Pos = new Vector2(pos.X, pos.Y + (50) * GameGlobals.scaleY);
            bkg.Dims = new Vector2(ADJUST.X * GameGlobals.scaleX, (400) * GameGlobals.scaleY);

            realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"), bkg.Pos, bkg.Dims);
            
            // Add options
            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\DamageImprovement"), new Vector2(pos.X - 30, pos.Y - 30), new Vector2(50, 50), new Vector2(128, 128), ReturnObject, null, "", Color.White, "DamageImprovementObject", 20, ReturnCosts));
            // Each tooltip goes on the button just added, through optionList.Count - 1, so every
            // Add must stay directly before its toolTip line.
            optionList[optionList.Count - 1].toolTip = new ToolTip("All Tower Damage");
            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\SpeedImprovement"), new Vector2(pos.X + 30, pos.Y - 30), new Vector2(50, 50), new Vector2(128, 128), ReturnObject, null, "", Color.White, "SpeedImprovementObject", 20, ReturnCosts));
            optionList[optionList.Count - 1].toolTip = new ToolTip("All Tower Speed");

            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\City\\BuilderDmageImprovement"), new Vector2(pos.X - 30, pos.Y + 30), new Vector2(50, 50), new Vector2(128, 128), ReturnObject, null, "", Color.White, "KeeperDamageImprovementObject", 20, ReturnCosts));
            optionList[optionList.Count - 1].toolTip = new ToolTip("Hero Damage");
            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\City\\ManaRegenImprovement"), new Vector2(pos.X + 30, pos.Y + 30), new Vector2(50, 50), new Vector2(128, 128), ReturnObject, null, "", Color.White, "KeeperManaImprovementObject", 20, ReturnCosts));
            optionList[optionList.Count - 1].toolTip = new ToolTip("Hero Mana Regen");

            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\City\\StartingScrapImprovement"), new Vector2(pos.X - 30, pos.Y + 90), new Vector2(50, 50), new Vector2(128, 128), ReturnObject, null, "", Color.White, "StartingScrapImprovementObject", 20, ReturnCosts));
            optionList[optionList.Count - 1].toolTip = new ToolTip("Starting Scrap MAX: 20%");

            optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\RangeImprovement"), new Vector2(pos.X + 30, pos.Y + 90), new Vector2(50, 50), new Vector2(128, 128), ReturnObject, null, "", Color.White, "TowerRangeImprovementObject", 20, ReturnCosts));
            optionList[optionList.Count - 1].toolTip = new ToolTip("All Tower Range");

            // The close button sits in the top-right corner of realBkg, pulled 10 scaled pixels
            // inward on each axis.
            closeButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Menus\\CancelButton"), new Vector2(realBkg.bkgPos.X + realBkg.bkgDims.X / 2 - 10 * GameGlobals.scaleX, realBkg.bkgPos.Y - realBkg.bkgDims.Y / 2 + 10 * GameGlobals.scaleY), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), CloseMenu, Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), "", Color.White, 0);
        }

        
        /// <summary>
        /// currency is stored first so that option updates in this frame see the amount passed in.
        /// closeButton updates on every call, whether or not the panel has stopped.
        /// </summary>
        public virtual void Update(float CURRENCY)
        {
            currency = CURRENCY;
            
            closeButton.Update(offset);
            
            base.Update();
        }


        public void CloseMenu(Object INFO)
        {
            Close();
        }

        public override void OptionListUpdate()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                // An option updates only when the panel has stopped exactly at tempTarget, and
                // then only if active is 1 or that button is already pressed.
                if ((active == 1 || optionList[i].IsPressed) && pos == tempTarget)
                {
                    optionList[i].Update(offset, currency);
                }
            }
        }
        /// <summary>
        /// Every option button shares this callback, which forwards the returned item unchanged to
        /// RETURNIMPROVEMENT.
        /// </summary>
        public virtual void ReturnObject(Object ITEM)
        {
            ReturnImprovement(ITEM);
        }
        public override void DrawOptionList()
        {
            for (int i = 0; i < optionList.Count; i++)
            {
                // A pressed button keeps drawing even when the panel is back at start.
                if (pos != start || optionList[i].IsPressed)
                {
                    optionList[i].Draw(offset);
                }
            }
        }
        public override void Draw()
        {
            // Nothing is drawn while pos equals start. ActivateButtonDraw runs last, so it is
            // drawn over the options and the close button.
            if (pos != start)
            {
                // Draw Bkg
                realBkg.Draw(offset);

                // Draw Options
                DrawOptionList();

                closeButton.Draw(offset);

                // Draw Option Desc
                ActivateButtonDraw();
            }
        }

    }
}
