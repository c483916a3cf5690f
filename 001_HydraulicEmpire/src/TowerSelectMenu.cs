/*
 * Runs a radial menu of tower buttons around a screen point. OpenMenu spaces target offsets evenly
 * on a circle and restarts a 300 ms timer. While the timer runs, Update slides the buttons out
 * from the centre, grows them and keeps them inactive; afterwards it pins them in place and
 * updates them with the current scrap. A cancel button at the centre calls CloseMenu, which resets
 * tooltips and hides the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    public class TowerSelectMenu
    {
        public bool active;
        public bool animate;

        public float bubbleMaxDist;

        public float buttonDims;

        public float currentScrap;

        public Vector2 center;

        public HexGridLocation package;

        public McTimer animateTimer = new McTimer(300);
        /// <summary>
        /// Runs parallel to buttons: entry i is the final offset of button i from center. OpenMenu
        /// fills it, so it must run before Update whenever there are buttons.
        /// </summary>
        public List<Vector2> targetLocList = new List<Vector2>();
        public List<TowerButton> buttons = new List<TowerButton>();

        public List<ObjectTextButton> alwaysButtons = new List<ObjectTextButton>();

        public PassObject ReturnCosts;
        public PassObject ReturnCloseMenu;
        public PassObject SellTower;

        public TowerSelectMenu(List<TowerButton> TOWERBUTTONS, PassObject CLOSEMENU, PassObject RETURNCOSTS, PassObject SELLTOWER)
        {
            ReturnCloseMenu = CLOSEMENU;
            ReturnCosts = RETURNCOSTS;
            SellTower = SELLTOWER;

            active = false;
            animate = false;
            buttonDims = 64f;
            bubbleMaxDist = 70;
            for (int i = 0; i < TOWERBUTTONS.Count; i++)
            {
                buttons.Add(TOWERBUTTONS[i]);
                buttons[buttons.Count - 1].Active = false;
            }

            alwaysButtons.Add(new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\cancel"), new Vector2(0, 0), 
                new Vector2(buttonDims * GameGlobals.scaleX, buttonDims * GameGlobals.scaleY), new Vector2(64, 64), new PassObject(CloseMenu), null, "", Color.Green));
        }

        public bool Active
        {
            get { return active; }
            // Setting true starts the animation, but setting false leaves animate unchanged, so
            // ResetMenu clears it itself.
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
            if (animateTimer.Test())
            {
                animate = false;
            }
            if (animate)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    // Progress is Timer / MSec. At 150 of 300 ms a button is 35 units out toward
                    // its target and 37 units across before scaling, growing from 10 to 64.
                    buttons[i].Pos = center + Globals.RadialMovement(center + targetLocList[i], new Vector2(center.X, center.Y), bubbleMaxDist * animateTimer.Timer / animateTimer.MSec);
                    buttons[i].Dims = new Vector2((10 + ((buttonDims - 10) * animateTimer.Timer / animateTimer.MSec)) * GameGlobals.scaleX, 
                        (10 + ((buttonDims - 10) * animateTimer.Timer / animateTimer.MSec)) * GameGlobals.scaleY);
                    buttons[i].Active = false;
                }
            }
            else
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].Pos = center + targetLocList[i];
                    buttons[i].Update(OFFSET, currentScrap);
                }
            }
            for (int i = 0; i < alwaysButtons.Count; i++)
            {
                alwaysButtons[i].Pos = center;
                alwaysButtons[i].Update(OFFSET);
            }
        }

        public void CloseMenu(object ITEM)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (buttons[i].toolTip != null)
                {
                    buttons[i].toolTip.Reset();
                }
            }
            ResetMenu();
        }

        public void OpenMenu(Vector2 CENTER, HexGridLocation PACKAGE)
        {
            package = PACKAGE;
            center = CENTER;
            targetLocList.Clear();
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Pos = new Vector2(center.X, center.Y);
                // The angles split the full circle evenly, so four buttons sit at 0, π/2, π and
                // 3π/2, each bubbleMaxDist from the centre.
                targetLocList.Add(Globals.MoveByAngle(bubbleMaxDist, (i / (float)buttons.Count) * (float)Math.PI * 2));
            }
            // The timer is reset before Active is set, so the opening animation replays from the
            // centre.
            animateTimer.Reset();
            Active = true;
        }

        public void ResetMenu()
        {
            Active = false;
            animate = false;
        }

        public void Draw(Vector2 OFFSET)
        {
            if (active)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].Draw(OFFSET);
                }
                for (int i = 0; i < alwaysButtons.Count; i++)
                {
                    alwaysButtons[i].Draw(OFFSET);
                }
            }
        }
    }
}
