/*
 * The factory, reached from the city: cores spent on research for one tower type. A click on an
 * empty hex offers the towers owned (FactoryTowerSelectionMenu); the one picked is set there as a
 * crate, the root (type "2") of that tower's tree. A click on a crate or a machine opens its info
 * menu (a crate can be sold, a machine upgraded or sold) and offers the upgrades of its tower
 * (FactoryUpgradeSelectionMenu); an upgrade bought is built on an empty hex beside it, as its child
 * (type "3"), joined to it by the machine's conveyor belt. Tower.LoadUpgrades reads these trees.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class FactoryScreen
    {
        /// <summary>
        /// Identifier of the game this screen was opened for.
        /// </summary>
        public int gameId;
        /// <summary>
        /// Called by GoBack to leave the factory.
        /// </summary>
        ButtonClick Back;

        /// <summary>
        /// Set in the constructor from the grid size and pushed to Globals3d every Update.
        /// </summary>
        protected Vector3 camera;
        protected Vector3 viewPoint;

        /// <summary>
        /// The HUD frame, icon and font that show the current research points.
        /// </summary>
        Animated2d coreFrame;
        Animated2d cores;
        SpriteFont coreFont;
        Button2d backBtn;

        /// <summary>
        /// A 7 × 6 hex grid at the origin with 6-unit cells, holding every crate and machine.
        /// </summary>
        private HexGrid grid;
        /// <summary>
        /// Live objects for the save's type "2" and "3" records. Place and SellImprovement change
        /// this list, the grid and the save together.
        /// </summary>
        public List<ImprovementObject> improvements = new List<ImprovementObject>();
        protected ImprovementObject selected; //the crate or machine whose upgrades are offered
        protected HexGridLocation selectedLoc; //the empty hex a new crate goes on

        FactoryTowerSelectionMenu towerSelectMenu;
        FactoryUpgradeSelectionMenu upgradeSelectMenu;
        FactoryTowerInfoMenu towerInfoMenu;
        FactoryUpgradeInfoMenu upgradeInfoMenu;

        public FactoryScreen(int GAMEID, ButtonClick BACK)
        {
            gameId = GAMEID;
            Back = BACK;

            coreFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");
            coreFrame = new Animated2d(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\OptionsValueFrame"), new Vector2(Globals.screenWidth / 2, 38 * GameGlobals.scaleY), new Vector2(181 * GameGlobals.scaleX, 67 * GameGlobals.scaleY), new Vector2(181, 57), Color.White);
            cores = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\CoresIcon"), new Vector2(Globals.screenWidth / 2 - 50 * GameGlobals.scaleX, 38 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(256, 256), Color.White);
            backBtn = new TextButton(Globals.content.Load<Texture2D>("2d\\Menus\\LevelSelectMenu\\BackButton"), new Vector2(225 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(323 * GameGlobals.scaleX, 60 * GameGlobals.scaleY), new Vector2(700, 130), GoBack, Globals.content.Load<SpriteFont>("Fonts\\Arial24"), "", Color.Black);

            // Every menu is handed SpendPoints, so each purchase it makes goes through one
            // deduction from researchPoints.
            towerSelectMenu = new FactoryTowerSelectionMenu(AddTower, SpendPoints);
            upgradeSelectMenu = new FactoryUpgradeSelectionMenu(AddUpgrade, SpendPoints);
            towerInfoMenu = new FactoryTowerInfoMenu(SellImprovement, SpendPoints);
            upgradeInfoMenu = new FactoryUpgradeInfoMenu(UpgradeItem, SellImprovement, SpendPoints);

            // Load must run first because it creates the grid that the camera is framed on.
            Load();
            // Centres the view on the grid at 6 units per cell. For example, a first row of 7
            // slots and 6 rows gives (21, -18, 0); the camera sits 30 units back in Y and 45 units
            // up.
            viewPoint = new Vector3(((float)grid.rows[0].slots.Count * 6f) / 2, -((float)grid.rows.Count * 6f) / 2, 0);
            camera = new Vector3(viewPoint.X, viewPoint.Y - 30, 45);
        }

        public void Load()
        {
            // Starts from a fresh grid, so calling Load again does not keep earlier placements.
            grid = new HexGrid(new Vector2(7, 6), Vector3.Zero, 6);

            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                Improvement saved = GameGlobals.save.improvements[i];
                // Only crate ("2") and machine ("3") records belong here; other improvement
                // records are skipped.
                if (saved.type == "2" || saved.type == "3")
                {
                    // For a crate, "Improvement" is stripped from the class name; a machine's name
                    // is used as stored. "Object" is then appended, so a crate of class
                    // "XImprovement" loads as Hydraulic_Empire.XObject.
                    string objectClass = saved.type == "2" ? saved.objectClass.Replace("Improvement", "") : saved.objectClass;
                    // With throwOnError set, an unknown class name throws instead of returning
                    // null.
                    Type improvementClass = Type.GetType("Hydraulic_Empire." + objectClass + "Object", true);
                    // The constructor receives id, parent id, level and grid position. The stored
                    // level string is parsed with Globals.culture.
                    ImprovementObject add = (ImprovementObject)Activator.CreateInstance(improvementClass, new Object[] { saved.id, saved.parent, Convert.ToInt32(saved.level, Globals.culture), saved.pos });
                    // Binds the object to its own save record, so later level changes and removals
                    // act on the saved data.
                    add.improvement = saved;
                    grid.AddObjectToGrid(add, saved.pos);
                    // FindImprovement only sees objects loaded so far. A child saved before its
                    // parent finds nothing, so it keeps its own towerId and parentPos.
                    Join(add, FindImprovement(saved.parent));
                    improvements.Add(add);
                }
            }
        }

        public ImprovementObject FindImprovement(string ID)
        {
            // Linear search by id. It returns the first match, or null when no object has that id.
            for (int i = 0; i < improvements.Count; i++)
            {
                if (improvements[i].id == ID)
                {
                    return improvements[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A machine works for the tower of its parent, and its belt points at the parent.
        /// </summary>
        public void Join(ImprovementObject CHILD, ImprovementObject PARENT)
        {
            // A null parent, such as a crate's "0", leaves the child's tower and belt target as
            // they are.
            if (PARENT != null)
            {
                CHILD.towerId = PARENT.towerId;
                CHILD.parentPos = PARENT.Pos;
            }
        }

        /// <summary>
        /// The next id is one past the largest saved id: "3" and "7" give "8", and an empty save
        /// gives "1". A non-numeric id makes Convert.ToInt32 throw.
        /// </summary>
        public string NewId()
        {
            int newId = 0;
            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                newId = Math.Max(newId, Convert.ToInt32(GameGlobals.save.improvements[i].id, Globals.culture));
            }
            return Convert.ToString(newId + 1);
        }

        /// <summary>
        /// CLASSNAME is used exactly as given, with no "Object" added. Every new improvement starts
        /// at level 1.
        /// </summary>
        public void Place(string CLASSNAME, string PARENT, Vector2 POSITION)
        {
            Type improvementClass = Type.GetType("Hydraulic_Empire." + CLASSNAME, true);
            ImprovementObject add = (ImprovementObject)Activator.CreateInstance(improvementClass, new Object[] { NewId(), PARENT, 1, POSITION });
            grid.AddObjectToGrid(add, POSITION);
            Join(add, FindImprovement(PARENT));
            improvements.Add(add);
            // The new record goes into the save before SaveState writes it, so a placement is
            // persisted at once.
            GameGlobals.save.improvements.Add(add.improvement);
            GameGlobals.save.SaveState();
        }

        public void AddTower(object ITEM)
        {
            // A crate is placed only if an empty hex was picked. It gets the parent id "0", which
            // makes it a tree root.
            if (selectedLoc != null)
            {
                Place(Convert.ToString(ITEM), "0", grid.ReturnGridLocationOfGridObject(selectedLoc));
                selectedLoc = null;
            }
            towerSelectMenu.Close();
        }

        /// <summary>
        /// Builds on the first empty neighbour of the chosen crate or machine. Update opens this
        /// menu only when at least one empty neighbour exists.
        /// </summary>
        public void AddUpgrade(object ITEM)
        {
            ImprovementObject parent = upgradeSelectMenu.parent;
            List<Vector2> empty = grid.GetEmptyNeighbors(parent.gridLoc);
            // The purchase button's ObjectHolder carries the class name of the machine to build.
            Place(Convert.ToString(((PurchaseButton)ITEM).ObjectHolder), parent.id, empty[0]);
            CloseMenus();
        }

        public void SellImprovement(object IMPROVEMENT)
        {
            ImprovementObject upgrade = (ImprovementObject)IMPROVEMENT;

            // Any improvement that names this one as its parent blocks the sale, so a tree is sold
            // from the leaves up.
            for (int i = 0; i < improvements.Count; i++)
            {
                if (upgrade.id == improvements[i].parent)
                {
                    Globals.msgList.Add(new Message("You must first sell the children of this node..."));
                    // A machine's sell button has paid its 15 cores already: the refused sale takes them back.
                    if (upgrade.improvement.type == "3")
                    {
                        SpendPoints(15);
                    }
                    return;
                }
            }

            // Removes the improvement from the save, the grid and the live list, then persists the
            // change.
            GameGlobals.save.improvements.Remove(upgrade.improvement);
            grid.RemoveObjectFromGrid(upgrade, upgrade.gridLoc);
            improvements.Remove(upgrade);
            GameGlobals.save.SaveState();
            CloseMenus();
        }

        public void UpgradeItem(object INFO)
        {
            ImprovementObject improvement = (ImprovementObject)INFO;
            // The level is stored as a string and read with Globals.culture: "2" becomes "3". The
            // price is charged separately through SpendPoints.
            improvement.improvement.level = Convert.ToString(Convert.ToInt32(improvement.improvement.level, Globals.culture) + 1);
            GameGlobals.save.SaveState();
        }

        public void SpendPoints(object POINTS)
        {
            // Subtracts the amount, converted through decimal to float: a purchase passing 15
            // lowers researchPoints by 15. A negative amount would add points.
            GameGlobals.save.researchPoints -= (float)Convert.ToDecimal(POINTS, Globals.culture);
        }

        public void CloseMenus()
        {
            // Clearing selected also stops Draw from showing either info menu.
            selected = null;
            towerSelectMenu.Close();
            upgradeSelectMenu.Close();
            towerInfoMenu.Close();
            upgradeInfoMenu.Close();
        }

        public void GoBack()
        {
            CloseMenus();
            Globals.activeToolTip = null;
            GameGlobals.save.SaveState();
            Back();
        }

        public void Update()
        {
            // Reacts only on the frame Escape goes down, so holding the key triggers once.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
            {
                // With a selection or an open tower menu, Escape only closes the menus; otherwise
                // it leaves the factory.
                if (selected != null || towerSelectMenu.Active == (int)ToolTipMenu.OPEN)
                {
                    CloseMenus();
                }
                else
                {
                    GoBack();
                }
            }

            // Each menu gets the current research points every frame.
            towerSelectMenu.Update(GameGlobals.save.researchPoints);
            upgradeSelectMenu.Update(GameGlobals.save.researchPoints);
            towerInfoMenu.Update(GameGlobals.save.researchPoints);
            upgradeInfoMenu.Update(GameGlobals.save.researchPoints);
            backBtn.Update(Vector2.Zero);

            grid.Update(null);
            // Null when the mouse is not over a hex, so clicks off the grid open nothing.
            Vector2? mousePos = grid.GetMousePos();

            // A click counts on the frame the left button is released after being pressed, and is
            // ignored while Globals.uiTouched is set.
            if (Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed && Globals.uiTouched == false)
            {
                // Every click first closes all menus, so clicking elsewhere dismisses the open
                // ones.
                CloseMenus();
                if (mousePos != null)
                {
                    HexGridLocation gridLocation = grid.GetGridLocation(mousePos.Value);
                    // An empty hex offers a new crate. An occupied one opens the info menu for a
                    // crate or a machine.
                    if (gridLocation.OccupiedBy == null)
                    {
                        selectedLoc = gridLocation;
                        towerSelectMenu.Open();
                    }
                    else
                    {
                        // Everything placed on this grid is an ImprovementObject, so the cast
                        // holds for occupied hexes.
                        selected = (ImprovementObject)gridLocation.OccupiedBy;
                        if (selected.improvement.type == "2")
                        {
                            towerInfoMenu.LoadOptions(selected);
                            towerInfoMenu.Open();
                        }
                        else
                        {
                            upgradeInfoMenu.LoadOptions(selected);
                            upgradeInfoMenu.Open();
                        }
                        // The upgrade list opens only when there is room beside the selection,
                        // which AddUpgrade relies on when it takes the first empty neighbour.
                        if (grid.GetEmptyNeighbors(selected.gridLoc).Count > 0)
                        {
                            upgradeSelectMenu.LoadOptions(selected);
                            upgradeSelectMenu.Open();
                        }
                    }
                }
            }

            for (int i = 0; i < improvements.Count; i++)
            {
                // Improvements update with no target list and a zero argument.
                improvements[i].Update(null, 0);
            }

            // Writes the factory camera into the shared globals each frame, so the 3D scene is
            // viewed from here while this screen runs.
            Globals3d.cameraPosition = camera;
            Globals3d.viewPoint = viewPoint;
        }

        public void Draw()
        {
            // The grid and improvements are drawn before the 2D HUD and menus, so the menus appear
            // on top.
            grid.Draw(null);
            for (int i = 0; i < improvements.Count; i++)
            {
                improvements[i].Draw(Globals3d.SceneShadowMap);
            }

            coreFrame.Draw(Vector2.Zero);
            cores.Draw(Vector2.Zero);
            // The points count is printed just right of the cores icon, scaled with the screen.
            Globals.spriteBatch.DrawString(coreFont, Convert.ToString(GameGlobals.save.researchPoints, Globals.culture), new Vector2(Globals.screenWidth / 2 + 15 * GameGlobals.scaleX, 20 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.8f * GameGlobals.scale, SpriteEffects.None, 0);
            backBtn.Draw(Vector2.Zero);
            towerSelectMenu.Draw();
            upgradeSelectMenu.Draw();
            // Only the info menu matching the selection's type is drawn.
            if (selected != null)
            {
                if (selected.improvement.type == "2")
                {
                    towerInfoMenu.Draw();
                }
                else
                {
                    upgradeInfoMenu.Draw();
                }
            }
        }
    }
}
