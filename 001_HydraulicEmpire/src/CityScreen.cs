/*
 * Runs the city hub: a hex grid of saved city improvements drawn over a 3D scene, plus buttons
 * that hand control to a factory screen or a talent tree screen. cityState picks which of the
 * three views Update and Draw serve, and the sub-screens return through callbacks that reset it to
 * the city menu. Clicking an empty grid cell remembers it and opens a selection menu whose
 * callback builds the improvement there; clicking an occupied cell opens an info menu wired to the
 * upgrade, sell and spend callbacks. Every add, sell and upgrade is written to the shared save
 * data and saved at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Microsoft.Xna.Framework;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class CityScreen
    {
        public int gameId;
        /// <summary>
        /// Holds a CityStates value cast to int; Update and Draw branch on it, and only the
        /// matching view is updated or drawn.
        /// </summary>
        public int cityState; //1:city menu 2:factory 3:talenttree

        //States
        bool coresToSpend;
        /// <summary>
        /// True while any talent point is left; it drives the talent highlight the same way.
        /// </summary>
        bool pointsToSpend;

        protected Vector3 camera;
        protected Vector3 viewPoint;

        Animated2d comingSoon;
        Animated2d factoryHighlight;
        Animated2d talentHighlight;

        Animated2d coreFrame;
        Animated2d cores;
        /// <summary>
        /// Text of the researchPoints element in the save XML, reread on every Update and drawn
        /// beside the cores icon.
        /// </summary>
        String numOfCores;
        /// <summary>
        /// Non-null only while the info menu is showing an improvement; Update and Draw skip that
        /// menu when it is null.
        /// </summary>
        protected GridObject selectedUpgrade;
        SpriteFont coreFont;

        /// <summary>
        /// Live objects for the save records of type "1"; filled by Load and AddImprovement,
        /// trimmed by SellUpgrade.
        /// </summary>
        public List<ImprovementObject> improvements = new List<ImprovementObject>();
        FactoryButton factoryButton;
        FactoryScreen factoryScreen;
        TalentTreeScreen talentScreen;
        ButtonClick Back;

        protected HexGridLocation selectedLoc; //temp location while the player decides what to put on it
        protected GridObject selected; //the selected unit in the grid

        Button2d backBtn;

        Button2d talentTreeBtn;

        private HexGrid grid;

        Scene scene;

        CityUpgradeSelectionMenu towerSelectMenu;
        FactoryUpgradeInfoMenu upgradeInfoMenu;

        
        /// <summary>
        /// BACK is stored and called by GoBack after saving; the menus and sub-screens get this
        /// screen's methods as their callbacks.
        /// </summary>
        public CityScreen(int GAMEID, ButtonClick BACK)
        {
            gameId = GAMEID;
            Back = BACK;

            cityState = (int)CityStates.CityMenu;
            // Element returns null for a missing element, so a save without Root/researchPoints
            // throws NullReferenceException here.
            numOfCores = GameGlobals.save.saveFile.Element("Root").Element("researchPoints").Value;

            coreFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");

            factoryHighlight = new Animated2d(Globals.content.Load<Texture2D>("2d\\Buttons\\LocationHighlight"), new Vector2(Globals.screenWidth, 0) * 1, new Vector2(350 * GameGlobals.scaleX, 350 * GameGlobals.scaleY), new Vector2(350, 350), Color.White);
            talentHighlight = new Animated2d(Globals.content.Load<Texture2D>("2d\\Buttons\\LocationHighlight"), new Vector2(Globals.screenWidth, 175 * GameGlobals.scaleY), new Vector2(350 * GameGlobals.scaleX, 350 * GameGlobals.scaleY), new Vector2(350, 350), Color.White);

            coresToSpend = (GameGlobals.save.researchPoints > 60);
            pointsToSpend = (GameGlobals.save.heroTalents.TalentPoints > 0);

            upgradeInfoMenu = new FactoryUpgradeInfoMenu(UpgradeItem, SellUpgrade, SpendPoints);
            factoryButton = new FactoryButton(FactoryClick, gameId);
            factoryButton.toolTip = new ToolTip("Go to the factory to spend cores and upgrade your towers!");
            factoryScreen = new FactoryScreen(GAMEID, ReturnFromFactory);
            talentScreen = new TalentTreeScreen(GAMEID, ReturnFromTalentTree);

            coreFrame = new Animated2d(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\OptionsValueFrame"), new Vector2(Globals.screenWidth / 2, 38 * GameGlobals.scaleY), new Vector2(181 * GameGlobals.scaleX, 67 * GameGlobals.scaleY), new Vector2(181, 57), Color.White);
            cores = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\EndLevel\\CoresIcon"), new Vector2(Globals.screenWidth / 2 - 50 * GameGlobals.scaleX, 38 * GameGlobals.scaleY), new Vector2(50 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(256, 256), Color.White);
            talentTreeBtn = new TextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\TalentTreeButton"), new Vector2(Globals.screenWidth - 100 * GameGlobals.scaleX / 2, 175 * GameGlobals.scaleY), new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(256,256), GoToTalentTree, Globals.content.Load<SpriteFont>("Fonts\\Arial24"), "", Color.Black);
            talentTreeBtn.toolTip = new ToolTip("Go to the talent tree to spend talent points and make your hero stronger!");

            towerSelectMenu = new CityUpgradeSelectionMenu(AddImprovement, SpendPoints);
            backBtn = new TextButton(Globals.content.Load<Texture2D>("2d\\Menus\\LevelSelectMenu\\BackButton"), new Vector2(225 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(323 * GameGlobals.scaleX, 60 * GameGlobals.scaleY), new Vector2(700, 130), GoBack, Globals.content.Load<SpriteFont>("Fonts\\Arial24"), "", Color.Black);

            // Must run before viewPoint is set, because that line reads grid.rows.
            Load();
            // viewPoint is the grid's centre using the same 6 as the grid's third constructor
            // argument; with 4 rows of 4 slots it is (12, -12, 0). camera starts as the zero
            // vector, so the += leaves it at (12, -37, 35).
            viewPoint = new Vector3(((float)grid.rows[0].slots.Count * 6f) / 2, -((float)grid.rows.Count * 6f) / 2 , 0);
            camera += new Vector3(viewPoint.X, viewPoint.Y - 25, 35);

            scene = new Scene("Enviornments/City.xml", new Vector3(0, -1000, 50));
        }

        /// <summary>
        /// Only the branch for the current cityState runs; in the factory and talent tree states
        /// the sub-screen handles all input until its return callback restores the city menu.
        /// </summary>
        public void Update()
        {
            // Reread on every call, so the text follows the researchPoints element instead of the
            // value taken at construction.
            numOfCores = GameGlobals.save.saveFile.Element("Root").Element("researchPoints").Value;

            if (cityState == (int)CityStates.CityMenu)
            {
                // Fires once per press, since the key must be down now and up in the previous
                // keyboard state. Each press closes only one thing: the selection menu first, then
                // the info menu, and only with both closed does it leave the city.
                if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && (!Globals.oldKeyboard.IsKeyDown(Keys.Escape)))
                {
                    Globals.activeToolTip = null;
                    if (towerSelectMenu.Active == (int)ToolTipMenu.OPEN)
                    {
                        towerSelectMenu.Close();
                    }
                    else if (upgradeInfoMenu.Active == (int)ToolTipMenu.OPEN)
                    {
                        upgradeInfoMenu.Close();
                    }
                    else
                    {
                        GoBack();
                    }
                }

                coresToSpend = (GameGlobals.save.researchPoints > 60);
                pointsToSpend = (GameGlobals.save.heroTalents.TalentPoints > 0);

                // Casting to object makes this a plain reference test that bypasses any ==
                // overload.
                if ((object)selectedUpgrade != null)
                {
                    upgradeInfoMenu.Update(GameGlobals.save.researchPoints);
                }

                if (coresToSpend == true)
                {
                    // Turns the highlight by 0.005 per update while more than 60 cores remain.
                    factoryHighlight.Rot += 0.005f;
                }

                if (pointsToSpend == true)
                {
                    talentHighlight.Rot += 0.005f;
                }

                towerSelectMenu.Update(GameGlobals.save.researchPoints);

                // The back button is updated only while the selection menu's Active equals CLOSED.
                if (towerSelectMenu.Active == (int)ToolTipMenu.CLOSED)
                {
                    backBtn.Update(Vector2.Zero);
                }

                talentTreeBtn.Update(Vector2.Zero);

                //UPDATING THE GRID BASED ON CLICK
                grid.Update(null);

                // Null when the cursor is not over a grid cell; the two click checks below branch
                // on that.
                Vector2? mousePos = grid.GetMousePos();

                // A click counts on the update where the left button goes from pressed to
                // released, over a cell, with no UI element flagged as touched.
                if (Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed && mousePos != null && Globals.uiTouched == false)
                {
                    if (!grid.IsLocationEmpty(new Vector2(mousePos.Value.X, mousePos.Value.Y)))
                    {
                        HexGridLocation gridLocation = grid.GetGridLocation(new Vector2(mousePos.Value.X, mousePos.Value.Y));
                        // The occupant is cast to ImprovementObject, so any other occupant type
                        // throws InvalidCastException.
                        ImprovementObject improvement = (ImprovementObject)gridLocation.occupiedBy;
                        if ((gridLocation != null) && ((object)selected != (object)gridLocation.OccupiedBy))
                        {
                            // Setting selectedUpgrade is what lets Update and Draw reach the info
                            // menu; the selection menu is closed so that only one menu is open.
                            selectedUpgrade = improvement;

                            upgradeInfoMenu.LoadOptions(improvement);
                            upgradeInfoMenu.Open();
                            towerSelectMenu.Close();
                            selected = gridLocation.OccupiedBy;
                            selected = null;
                        }
                    }
                    else
                    {
                        //set the temp location and open the select unit menu
                        selectedLoc = grid.GetGridLocation(new Vector2(mousePos.Value.X, mousePos.Value.Y));
                        towerSelectMenu.Open();
                        // Clears selectedUpgrade too, so the info menu stops updating and drawing.
                        CloseUpgradeMenu();
                    }
                }

                // A release off the grid closes both menus.
                if (Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed && mousePos == null && Globals.uiTouched == false)
                {
                    towerSelectMenu.Close();
                    CloseUpgradeMenu();
                }

                for (int i = 0; i < improvements.Count; i++)
                {
                    improvements[i].Update();
                }

                factoryButton.Update(Vector2.Zero);

                // Written on every city-menu update, so the shared 3D globals hold this screen's
                // view.
                Globals3d.cameraPosition = camera;
                Globals3d.viewPoint = viewPoint;
            }
            else if (cityState == (int)CityStates.Factory)
            {
                factoryScreen.Update();
            }
            else if (cityState == (int)CityStates.TalentTree)
            {
                talentScreen.Update();
            }
        }

        /// <summary>
        /// Callback of the selection menu. It does nothing unless an empty cell was clicked first,
        /// and it builds the improvement named by ITEM at that cell.
        /// </summary>
        public void AddImprovement(object ITEM)
        {
            if (selectedLoc != null)
            {
                // The new id is one more than the largest id among all saved improvements of any
                // type: ids "3", "7" and "5" give 8, and an empty list gives 1. A non-numeric id
                // throws FormatException.
                int newId = 0;

                for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
                {
                    if (Convert.ToInt32(GameGlobals.save.improvements[i].id, Globals.culture) > newId)
                    {
                        newId = Convert.ToInt32(GameGlobals.save.improvements[i].id, Globals.culture);
                    }
                }

                newId += 1;

                Vector2 position = grid.ReturnGridLocationOfGridObject(selectedLoc);
                // ITEM's string must be the full class name in the Hydraulic_Empire namespace,
                // unlike Load, which appends "Object"; throwOnError makes an unknown name throw.
                Type improvementClass = Type.GetType("Hydraulic_Empire." + Convert.ToString(ITEM), true);

                // The constructor arguments are the id, parent "0", level 1 and the cell position;
                // a class without a matching constructor makes CreateInstance throw.
                improvements.Add((ImprovementObject)Activator.CreateInstance(improvementClass, new Object[] { Convert.ToString(newId), Convert.ToString(0), 1, position }));
                grid.AddObjectToGrid(improvements[improvements.Count - 1], position);
                towerSelectMenu.Close();
                // The new object's improvement record joins the save list and is saved at once.
                GameGlobals.save.improvements.Add(improvements[improvements.Count - 1].improvement);
                GameGlobals.save.SaveState();

                // Counts saved records of type "1", the same records Load rebuilds. Once that
                // count reaches the grid's TotalSlots, the MAX_CITY achievement is set on this add
                // and on every later one.
                int howManyImprovements = 0;

                for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
                {
                    if (GameGlobals.save.improvements[i].type == "1")
                    {
                        howManyImprovements++;
                    }
                }

                if (howManyImprovements >= grid.TotalSlots())
                {
                    GameGlobals.steamManager.SetAchievement("MAX_CITY");
                }
            }
        }

        /// <summary>
        /// Clears selectedUpgrade as well as closing the menu, because Update and Draw test that
        /// field rather than the menu's state.
        /// </summary>
        public void CloseUpgradeMenu()
        {
            selectedUpgrade = null;
            upgradeInfoMenu.Close();
        }
        /// <summary>
        /// Callback of the factory button. Clearing activeToolTip keeps a city-menu tooltip from
        /// staying up on the factory view.
        /// </summary>
        public void FactoryClick(object INFO)
        {
            cityState = (int)CityStates.Factory;
            Globals.activeToolTip = null;
        }

        /// <summary>
        /// CreateBuilder runs before the state switch, so it has already run by the first
        /// talentScreen.Update.
        /// </summary>
        public void GoToTalentTree()
        {
            talentScreen.CreateBuilder();
            cityState = (int)CityStates.TalentTree;
            Globals.activeToolTip = null;
        }

        /// <summary>
        /// Saves before handing control to the BACK callback given to the constructor; Escape
        /// reaches here only when neither menu is open.
        /// </summary>
        public void GoBack()
        {
            GameGlobals.save.SaveState();
            Back();
        }

        /// <summary>
        /// Builds a fresh 4 by 4 grid and recreates an object for each saved record of type "1",
        /// using the class name objectClass + "Object".
        /// </summary>
        public void Load()
        {
            grid = new HexGrid(new Vector2(4, 4), Vector3.Zero, 6);

            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                if (GameGlobals.save.improvements[i].type == "1")
                {
                    Type improvementClass = Type.GetType("Hydraulic_Empire." + GameGlobals.save.improvements[i].objectClass + "Object", true);

                    // The arguments are the id, parent, level parsed as an int, and the saved
                    // position; a level that is not an integer throws FormatException.
                    improvements.Add((ImprovementObject)Activator.CreateInstance(improvementClass, new Object[] { GameGlobals.save.improvements[i].id, GameGlobals.save.improvements[i].parent, Convert.ToInt32(GameGlobals.save.improvements[i].level, Globals.culture), new Vector2(GameGlobals.save.improvements[i].pos.X, GameGlobals.save.improvements[i].pos.Y) }));
                    grid.AddObjectToGrid(improvements[improvements.Count - 1], GameGlobals.save.improvements[i].pos);
                }
            }
        }

        /// <summary>
        /// Passed to FactoryScreen as its return callback; the talent tree gets the next method the
        /// same way.
        /// </summary>
        public void ReturnFromFactory()
        {
            cityState = (int)CityStates.CityMenu;
        }

        public void ReturnFromTalentTree()
        {
            cityState = (int)CityStates.CityMenu;
        }

        /// <summary>
        /// Callback of the info menu. It refuses to sell an improvement while any live improvement
        /// names that id as its parent, and posts a message instead.
        /// </summary>
        public void SellUpgrade(object IMPROVEMENT)
        {
            ImprovementObject upgrade = (ImprovementObject)IMPROVEMENT;

            bool safeToDelete = true;

            for (int i = 0; i < improvements.Count; i++)
            {
                if (upgrade.id == improvements[i].parent)
                {
                    safeToDelete = false;
                }
            }

            if (safeToDelete == true)
            {
                for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
                {
                    // Save records whose id matches the sold improvement are taken out of the save
                    // list.
                    if (GameGlobals.save.improvements[i].id == upgrade.id)
                    {
                        GameGlobals.save.improvements.Remove(GameGlobals.save.improvements[i]);
                    }
                }

                // Nullable .Value throws InvalidOperationException if GetGridPos returns null for
                // the improvement's position.
                grid.RemoveObjectFromGrid(upgrade, grid.GetGridPos(upgrade.Pos).Value);
                improvements.Remove(upgrade);
                GameGlobals.save.SaveState();
            }
            else
            {
                Globals.msgList.Add(new Message("You must first sell the children of this node..."));
            }
        }

        /// <summary>
        /// Shared by both menus. POINTS goes through Convert.ToDecimal with Globals.culture, so
        /// "75" against 100 points leaves 25.
        /// </summary>
        public void SpendPoints(object POINTS)
        {
            GameGlobals.save.researchPoints -= (float)Convert.ToDecimal(POINTS, Globals.culture);
        }

        /// <summary>
        /// Raises the level string of each save record with the improvement's id by one, so "2"
        /// becomes "3", then saves.
        /// </summary>
        public void UpgradeItem(object INFO)
        {
            ImprovementObject improvement = (ImprovementObject)INFO;
            for (int i = 0; i < GameGlobals.save.improvements.Count; i++)
            {
                if (GameGlobals.save.improvements[i].id == improvement.id)
                {
                    GameGlobals.save.improvements[i].level = (Convert.ToString(Convert.ToInt32(GameGlobals.save.improvements[i].level, Globals.culture) + 1));
                }
            }
            GameGlobals.save.SaveState();
        }

        /// <summary>
        /// Draws only the view that matches cityState; in the city menu, the info menu is drawn
        /// last and only while selectedUpgrade is set.
        /// </summary>
        public void Draw()
        {
            if (cityState == (int)CityStates.CityMenu)
            {
                coreFrame.Draw(Vector2.Zero);
                cores.Draw(Vector2.Zero);
                // The core count is drawn 15 * scaleX right of screen centre, at 0.8 times
                // GameGlobals.scale.
                Globals.spriteBatch.DrawString(coreFont, numOfCores, new Vector2(Globals.screenWidth / 2 + 15 * GameGlobals.scaleX, 20 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 0.8f * GameGlobals.scale, SpriteEffects.None, 0);

                backBtn.Draw(Vector2.Zero);

                if (pointsToSpend == true)
                {
                    talentHighlight.Draw(Vector2.Zero);
                }

                talentTreeBtn.Draw(Vector2.Zero);
                towerSelectMenu.Draw();
                scene.Draw();
                // scene.Draw runs first, then the grid and each improvement take scene.shadowMap.
                grid.Draw(scene.shadowMap);

                for (int i = 0; i < improvements.Count; i++)
                {
                    improvements[i].Draw(scene.shadowMap);
                }

                if (coresToSpend == true)
                {
                    // The factory highlight is drawn just before the factory button, as the talent
                    // highlight is drawn before its button.
                    factoryHighlight.Draw(Vector2.Zero);
                }

                factoryButton.Draw(Vector2.Zero);

                if ((object)selectedUpgrade != null)
                {
                    upgradeInfoMenu.Draw();
                }
            }
            else if (cityState == (int)CityStates.Factory)
            {
                factoryScreen.Draw();
            }
            else if (cityState == (int)CityStates.TalentTree)
            {
                talentScreen.Draw();
            }
        }
    }
}
