/*
 * A radial pop-up menu for one selected tower. OpenMenu stores the tower's package and centre,
 * then builds level-dependent upgrade buttons followed by the shared sell and close buttons. It
 * spaces all of them evenly around a ring. Update first animates the buttons outward and larger
 * while they are disabled, then pins them in place and updates them with the current scrap.
 * Results go back to the owner through four PassObject callbacks. Selling and upgrading both end
 * in CloseMenu, which resets the menu and calls ReturnCloseMenu.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    public class TowerMenu
    {
        /// <summary>
        /// Drives the opening animation. Its Timer/MSec fraction sets both distance and size.
        /// </summary>
        public McTimer animateTimer = new McTimer(300);




        public bool active;
        public bool animate;

        /// <summary>
        /// Ring radius for the button targets.
        /// </summary>
        public float bubbleMaxDist;

        /// <summary>
        /// Button side length before screen scaling.
        /// </summary>
        public float buttonDims;

        public float currentScrap;

        public Vector2 center;

        /// <summary>
        /// Holds one offset from center per button. Entry i belongs to buttons[i], and OpenMenu
        /// rebuilds it.
        /// </summary>
        public List<Vector2> targetLocList = new List<Vector2>();



        public TowerMenuPackage package;

        public List<PurchaseButton> buttons = new List<PurchaseButton>();
        /// <summary>
        /// Created once and appended to buttons on every LoadButtons, so the same instances are
        /// reused on each open.
        /// </summary>
        public List<PurchaseButton> alwaysButtons = new List<PurchaseButton>();

        public PassObject ReturnCosts;
        public PassObject ReturnCloseMenu;
        public PassObject SellTower;
        public PassObject ReturnEffect;


        public TowerMenu(PassObject CLOSEMENU, PassObject RETURNCOSTS, PassObject SELLTOWER, PassObject RETURNEFFECT)
        {
            ReturnCloseMenu = CLOSEMENU;
            ReturnCosts = RETURNCOSTS;

            SellTower = SELLTOWER;

            ReturnEffect = RETURNEFFECT;

            active = false;
            animate = false;
            


            buttonDims = 64;

            bubbleMaxDist = 70;

            // The sell button must stay at index 0, because OpenMenu rewrites alwaysButtons[0]'s
            // tooltip.
            alwaysButtons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\Sell"), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), SellTowerFunc, null, "", Color.Green));
                alwaysButtons[alwaysButtons.Count-1].toolTip = new ToolTip("Sell Tower");

            alwaysButtons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\cancel"), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), CloseMenu, null, "", Color.Green));
                alwaysButtons[alwaysButtons.Count-1].toolTip = new ToolTip("Close Menu");
        }

        public bool Active
        {
            get
            {
                return active;
            }
            // Setting true also starts the animation. Setting false leaves animate unchanged,
            // which is why ResetMenu clears both.
            set
            {
                active = value;
                if (active)
                {
                    animate = true;
                }
            }
        }



        public void Update(float CURRENTSCRAP, Vector2 OFFSET)
        {
            currentScrap = CURRENTSCRAP;
            animateTimer.UpdateTimer(Globals.gameTime);
            // Stops the animation once the timer reports done.
            if (animateTimer.Test())
            {
                animate = false;
            }
            if (animate)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    // The distance passed grows linearly with the timer, from 0 to bubbleMaxDist.
                    buttons[i].Pos = center + Globals.RadialMovement(center + targetLocList[i], new Vector2(center.X, center.Y), bubbleMaxDist * animateTimer.Timer / animateTimer.MSec);

                    // Size grows from 10 to buttonDims. For example, with buttonDims 64 at half
                    // time: 10 + 54·0.5 = 37, then screen-scaled.
                    buttons[i].Dims = new Vector2((10 + (buttonDims -10)* animateTimer.Timer / animateTimer.MSec) * GameGlobals.scaleX, (10 + (buttonDims - 10) * animateTimer.Timer / animateTimer.MSec) * GameGlobals.scaleY);
                    // Buttons stay disabled until the animation ends.
                    buttons[i].Active = false;
                }
            }
            else
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].Pos = center + targetLocList[i];
                    // Buttons only get their own Update, with offset and scrap, after the
                    // animation.
                    buttons[i].Update(OFFSET, currentScrap);
                }
            }
        }

        public void SellTowerFunc(object ITEM)
        {
            // Hands the package's tower to the owner, then closes the menu.
            SellTower.Invoke(package.target);
            CloseMenu(null);
        }

        public void CloseMenu(object ITEM)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                // Only tooltips of buttons currently in the list are reset.
                if (buttons[i].toolTip != null)
                {
                    buttons[i].toolTip.Reset();
                }
            }
            ResetMenu();
            ReturnCloseMenu.Invoke(null);
        }

        public void LoadButtons()
        {
            buttons.Clear();
            // Full-upgrade price, used at levels 2 and 4:
            // floor(round(TotalValue·1.55)·CostModifier). For example, TotalValue 200 with
            // modifier 1 gives 310.
            float test = (float)Math.Floor(System.Math.Round(package.target.TotalValue * 1.55f) * package.target.CostModifier);
            float sellMulti = 0.75f;
            // Levels 1, 3 and 5 offer a pair of branch upgrades: package.upgrades 0–1, 2–3 and
            // 4–5. Each is priced floor(round(TotalValue·0.75)·CostModifier), which is 150 for the
            // same example. Other levels add only the always buttons.
            if (package.target.Level == 1)
            {
                test = (float)Math.Floor(System.Math.Round(package.target.TotalValue * sellMulti) * package.target.CostModifier);
                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>(package.upgrades[0].buttonName), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade,null, "", Color.Green, package.upgrades[0], test, ProcessValue));
                buttons[buttons.Count-1].toolTip = new ToolTip(package.upgrades[0].toolTip + "\n Cost:" +test);

                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>(package.upgrades[1].buttonName), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, package.upgrades[1], test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip(package.upgrades[1].toolTip + "\n Cost:" + test);
            }
            if (package.target.Level == 2)
            {
                // Carries no TowerUpgrade, so ProcessUpgrade receives null for a full upgrade.
                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\upgrade"), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, null,test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip("Full Upgrade" + "\n Cost:" + test);
            }
            if (package.target.Level == 3)
            {
                test = (float)Math.Floor(System.Math.Round(package.target.TotalValue * sellMulti) * package.target.CostModifier);
                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>(package.upgrades[2].buttonName), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, package.upgrades[2], test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip(package.upgrades[2].toolTip + "\n Cost:" + test);

                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>(package.upgrades[3].buttonName), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, package.upgrades[3], test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip(package.upgrades[3].toolTip + "\n Cost:" + test);
            }
            if (package.target.Level == 4)
            {
                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\Upgrades\\upgrade"), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, null, test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip("Full Upgrade 2" + "\n Cost:" + test);
            }
            if (package.target.Level == 5)
            {
                test = (float)Math.Floor(System.Math.Round(package.target.TotalValue * sellMulti) * package.target.CostModifier);
                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>(package.upgrades[4].buttonName), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, package.upgrades[4], test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip(package.upgrades[4].toolTip + "\n Cost:" + test);

                buttons.Add(new PurchaseButton(Globals.content.Load<Texture2D>(package.upgrades[5].buttonName), new Vector2(0, 0), new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(128, 128), ProcessUpgrade, null, "", Color.Green, package.upgrades[5], test, ProcessValue));
                buttons[buttons.Count - 1].toolTip = new ToolTip(package.upgrades[5].toolTip + "\n Cost:" + test);
            }

            // The always buttons are reset and appended last, so sell and close take the final
            // ring slots.
            for (int i = 0; i < alwaysButtons.Count; i++)
            {
                alwaysButtons[i].Reset();
                buttons.Add(alwaysButtons[i]);
            }
        }

        public void OpenMenu(Vector2 CENTER, TowerMenuPackage PACKAGE)
        {
            package = PACKAGE;
            center = CENTER;
            targetLocList.Clear();
            // The sell tooltip shows round(TotalValue·0.7). For example, 200 shows 140 Scrap.
            alwaysButtons[0].toolTip = new ToolTip("Sell Tower: " + Convert.ToString(Math.Round(PACKAGE.target.TotalValue *.7f)) + " Scrap");
            LoadButtons();
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Pos = new Vector2(center.X, center.Y);
                // Slot i gets angle i/Count·2π at distance bubbleMaxDist. With 4 buttons that is
                // 0, π/2, π and 3π/2.
                targetLocList.Add(Globals.MoveByAngle(bubbleMaxDist, (float)i / (float)buttons.Count * (float)System.Math.PI * 2.0f));
            }
            // The timer is reset before Active turns the animation on, so each open animates from
            // the centre.
            animateTimer.Reset();
            Active = true;
        }

        
        public void ProcessUpgrade(object UPGRADE)
        {
            TowerUpgrade upgrade = null;
            // A null argument, from the full-upgrade buttons, is passed on to the tower as null.
            if (UPGRADE != null)
            {
                upgrade = (TowerUpgrade)UPGRADE;
            }

            package.target.ProcessUpgrade(upgrade);

            // Spawns an upgrade indicator at the tower's position through the owner's effect
            // callback.
            ReturnEffect.Invoke(new UpgradeIndicator(package.target.Pos));

            CloseMenu(null);

        }

        /// <summary>
        /// VALUE must be a boxed float, or the casts throw InvalidCastException. The cost goes both
        /// to the tower and to ReturnCosts.
        /// </summary>
        public void ProcessValue(object VALUE)
        {
            package.target.ProcessValue((float)VALUE);
            ReturnCosts.Invoke((float)VALUE);
        }

        /// <summary>
        /// Clears both flags, since the Active setter alone does not clear animate.
        /// </summary>
        public void ResetMenu()
        {
            Active = false;
            animate = false;
        }

        public void Draw(Vector2 OFFSET)
        {
            // Draws every button in the list, including the sell and close buttons.
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Draw(OFFSET);
            }
        }
    }
}
