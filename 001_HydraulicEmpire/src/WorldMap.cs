/*
 * Runs the world map screen. It reads level nodes from WorldMapNodes.xml and shows only those
 * whose required levels have a positive score in the save. The player can pan, zoom, pick a level
 * or open the city screen. mapState switches Update and Draw between the 3d map and the city, and
 * selectedLevel switches the map between free camera control and the level panel. Update rebuilds
 * viewPoint and camera each frame from the previous Globals3d values and writes them back at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class WorldMap
    {
        /// <summary>
        /// Set when a new level is loaded so that Update glides the camera toward
        /// nextLevelLocation; any manual pan or a selected node clears it.
        /// </summary>
        bool traveling;
        /// <summary>
        /// Guards the one-time snap to nextLevelLocation in Update; no code in this class sets it
        /// back to false.
        /// </summary>
        bool snaped;

        /// <summary>
        /// False until the first Update, so Draw never runs before the camera globals and the
        /// shadow map are set.
        /// </summary>
        bool hasUpdated;

        /// <summary>
        /// True when the hero has talent points or research points exceed 60.
        /// </summary>
        bool pointsToSpend;

        int gameId;

        int mapState; // 1 = level select; 2 = city

        /// <summary>
        /// Level nodes built by ReloadLevels in ascending numeric id order; each carries its id as
        /// the return object passed to SelectLevel.
        /// </summary>
        List<Button3d> levels = new List<Button3d>();
        /// <summary>
        /// Markers placed three units higher on Z than each shown level that has no positive score
        /// yet.
        /// </summary>
        List<NewLevelIndicator> newLevelsList = new List<NewLevelIndicator>();

        /// <summary>
        /// -1 means no level is selected and the map has free camera control; any other value shows
        /// levelUi for that id.
        /// </summary>
        int selectedLevel;

        /// <summary>
        /// Units per frame for panning; zoom steps use three times this, 0.9.
        /// </summary>
        float scrollSpeed;

        Vector3 viewPoint;
        Vector3 camera;
        /// <summary>
        /// Pan and zoom bounds: X and Y give the edge points the frustum tests check, and Z gives
        /// the camera height range 23 to 40. minCamera.Y is the upper edge, so it is larger than
        /// maxCamera.Y.
        /// </summary>
        Vector3 minCamera;
        Vector3 maxCamera;
        /// <summary>
        /// Position of the last shown, unscored level in id order; it is the target for the snap
        /// and the glide.
        /// </summary>
        Vector3 nextLevelLocation;

        /// <summary>
        /// Offset from camera to view point, taken from the previous frame's Globals3d values;
        /// panning keeps it fixed and zooming scales it.
        /// </summary>
        Vector3 tempViewVec;

        Button2d cityButton;
        Animated2d buttonHighlight;

        protected Tutorial activeTutorial;
        List<Tutorial> tutorials = new List<Tutorial>();

        CityScreen city;

        Button2d backBtn;

        /// <summary>
        /// The node the camera follows while a level is selected; null otherwise.
        /// </summary>
        Doodad selected;

        Scene scene;

        WorldLevelUI levelUi;

        /// <summary>
        /// Receives the LevelStartInfo once the player starts a level from the level panel.
        /// </summary>
        PassObject ReturnLevel;

        public WorldMap(int GAMEID, PassObject RETURNLEVEL)
        {
            gameId = GAMEID;
            ReturnLevel = RETURNLEVEL;
            scrollSpeed = 0.3f;

            mapState = 1; // level select
            selected = null;

            traveling = false;
            snaped = false;

            hasUpdated = false;

            pointsToSpend = GameGlobals.save.heroTalents.TalentPoints > 0 || GameGlobals.save.researchPoints > 60f;

            // This first load runs before city exists, so ReloadLevels skips rebuilding the city;
            // Resize then builds the UI and loads the data again.
            LoadData();
            Resize();

            selectedLevel = -1;

            viewPoint = new Vector3(-15f, 16f, 0f);

            // camera starts at zero, so it begins at (-15, -6, 38): 22 below the view point on Y
            // and at height 38.
            camera += new Vector3(viewPoint.X, viewPoint.Y - 22f, 38f);

            minCamera = new Vector3(-64f, 59f, 23f);
            maxCamera = new Vector3(90f, -37f, 40f);
        }

        public void GoBack()
        {
            // Back button callback; it only changes the global game state.
            Globals.GameState = (int)GameStates.MainMenu;
        }

        public void ReLoad()
        {
            // Clears the nodes before Resize, which reloads them through LoadData.
            levels.Clear();

            Resize();
        }

        /// <summary>
        /// Rebuilds every UI object, the city screen and the scene, sizing 2d elements by
        /// GameGlobals.scaleX and scaleY. It then reloads the level nodes and tutorials.
        /// </summary>
        public void Resize()
        {
            cityButton = new CityButton(new PassObject(CityClick), gameId);
            cityButton.toolTip = new ToolTip("Go to the city where you can get persistent\n " +
	            "upgrades as well as level up your hero and factory!");

            // Placed at the screen's right edge and sized 350 by 350 scaled; Update spins it, and
            // Draw shows it only while pointsToSpend is true.
            buttonHighlight = new Animated2d(Globals.content.Load<Texture2D>(@"2d\Buttons\LocationHighlight"), new Vector2(Globals.screenWidth, 0), 
                new Vector2(350f * GameGlobals.scaleX, 350f * GameGlobals.scaleY), new Vector2(350, 350), Color.White);
            
            city = new CityScreen(gameId, new ButtonClick(ReturnFromCity));
            

            backBtn = new TextButton(Globals.content.Load<Texture2D>(@"2d\Menus\LevelSelectMenu\BackButton"), 
                new Vector2(225f * GameGlobals.scaleX, 50f * GameGlobals.scaleY), new Vector2(323f * GameGlobals.scaleX, 60f * GameGlobals.scaleY),
                new Vector2(700, 130), new ButtonClick(GoBack), Globals.content.Load<SpriteFont>(@"Fonts\Arial24"), "", Color.Black);

            scene = new Scene("Enviornments/WorldMap.xml", new Vector3(0, -1000, 50));

            LoadData(); 
            LoadTutorials(XDocument.Load("XML/WorldMapNodes.xml"));

        }

        /// <summary>
        /// Called once per frame. In map state it runs tutorials, then camera control or the level
        /// panel, then clamps the zoom, publishes the camera and renders the shadow map. In city
        /// state it defers to the city screen.
        /// </summary>
        public void Update()
        {
            GameGlobals.cursorSlot = 0;

            if (mapState == 1)
            {
               
                //game jam, yep!
                if (activeTutorial == null)
                {
                    // Only while no tutorial is active: each one is updated in list order, and the
                    // first to report active takes over.
                    for (int i = 0; i < tutorials.Count; i++)
                    {
                        tutorials[i].Update(null, null, null, null, 0);
                        if (tutorials[i].active)
                        {
                            activeTutorial = tutorials[i];
                            break;
                        }
                    }
                }

                if (activeTutorial != null)
                {
                    if (activeTutorial.active)
                    {
                        activeTutorial.Update(null, null, null, null, 0);
                        if (activeTutorial.changedCamera)
                        {
                            // A tutorial that moved the camera itself overrides the local copies,
                            // so the writes at the end of Update don't undo its move.
                            camera = Globals3d.cameraPosition;
                            viewPoint = Globals3d.viewPoint;
                        }
                        
                    }
                    else
                    {
                        // A tutorial that has turned inactive is dropped from the list and
                        // recorded as completed in the save, so LoadTutorials won't create it
                        // again.
                        tutorials.Remove(activeTutorial);
                        GameGlobals.save.SaveTutorialFromAnyWhere(activeTutorial.id);
                        activeTutorial = null;
                    }
                }

                #region camera

                // Uses last frame's published camera, so every pan and zoom step below keeps the
                // same view direction.
                tempViewVec = Globals3d.viewPoint - Globals3d.cameraPosition;

                if (selectedLevel == -1)
                {
                    if (newLevelsList.Count > 0)
                    {
                        if (snaped == false)
                        {
                            // Runs once: jumps straight to the newest level and cancels the glide
                            // that ReloadLevels started.
                            SnapCamera(nextLevelLocation);
                            snaped = true;
                            traveling = false;
                        }
                    }

                    // Edge-triggered, so it acts only on the frame Escape goes down.
                    if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
                    {
                        Globals.GameState = (int)GameStates.MainMenu;
                        Globals.activeToolTip = null;
                    }

                    for (int i = 0; i < levels.Count; i++)
                    {
                        levels[i].Update();
                    }

                    // Refreshed each frame so that the highlight follows the current save values.
                    pointsToSpend = GameGlobals.save.heroTalents.TalentPoints > 0 || GameGlobals.save.researchPoints > 60f;

                    cityButton.Update(Vector2.Zero);
                    buttonHighlight.Rot += 0.005f;

                    backBtn.Update(Vector2.Zero);

                    #region camera movement

                    // Scrolls while the key is held or while the mouse sits in the edge strip,
                    // 1/400 of the screen wide; on a 1600 pixel screen that is X below 4.
                    if ((Globals.newKeyboard.IsKeyDown(Keys.Left) || //goes a slow a speed.. ie stair steps
                    Globals.newKeyboard.IsKeyDown(Keys.A)
                    || Globals.mouse.newMousePos.X < Globals.screenWidth * (1f / 400f)
                    ))
                    {
                        // Pans only while a unit sphere at the left bound is still outside the
                        // view frustum, so scrolling stops once that edge comes into view. The
                        // camera moves by the same amount to keep its offset, and any manual pan
                        // cancels the glide.
                        if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(minCamera.X - .5f, viewPoint.Y - 1, -.5f), 1)) == ContainmentType.Disjoint)
                        {
                            viewPoint = new Vector3(viewPoint.X - scrollSpeed, viewPoint.Y, viewPoint.Z);
                            camera = viewPoint - tempViewVec;
                            traveling = false;
                        }

                    }

                    if ((Globals.newKeyboard.IsKeyDown(Keys.Right) || //goes a slow a speed.. ie stair steps
                    Globals.newKeyboard.IsKeyDown(Keys.D) || Globals.mouse.newMousePos.X > Globals.screenWidth * (399f/400f)))
                    {
                        // Same test against the right bound at maxCamera.X.
                        if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(maxCamera.X - .5f, viewPoint.Y - 1, -.5f), 1)) == ContainmentType.Disjoint)
                        {

                            viewPoint = new Vector3(viewPoint.X + scrollSpeed, viewPoint.Y, viewPoint.Z);
                            camera = viewPoint - tempViewVec;
                            traveling = false;
                        }

                    }

                    if ((Globals.newKeyboard.IsKeyDown(Keys.Up) || //goes a slow a speed.. ie stair steps
                    Globals.newKeyboard.IsKeyDown(Keys.W) || Globals.mouse.newMousePos.Y < Globals.screenHeight * (1f / 400f)))
                    {
                        // Up uses minCamera.Y as the upper bound and raises Y.
                        if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(viewPoint.X, minCamera.Y, -.5f), 1)) == ContainmentType.Disjoint)
                        {
                            viewPoint = new Vector3(viewPoint.X, viewPoint.Y + scrollSpeed, viewPoint.Z);
                            camera = viewPoint - tempViewVec;
                            traveling = false;
                        }

                    }

                    if ((Globals.newKeyboard.IsKeyDown(Keys.Down) || //goes a slow a speed.. ie stair steps
                    Globals.newKeyboard.IsKeyDown(Keys.S) || Globals.mouse.newMousePos.Y > Globals.screenHeight * (399f/400f)))
                    {
                        // Down uses maxCamera.Y as the lower bound.
                        if (Globals3d.ViewFrustum.Contains(new BoundingSphere(new Vector3(viewPoint.X, maxCamera.Y, -.5f), 1)) == ContainmentType.Disjoint)
                        {
                            viewPoint = new Vector3(viewPoint.X, viewPoint.Y - scrollSpeed, viewPoint.Z);
                            camera = viewPoint - tempViewVec;
                            traveling = false;
                        }

                    }

                    //zoom
                    if (Globals.mouse.New.ScrollWheelValue < Globals.mouse.Old.ScrollWheelValue) //zoom out
                    {
                        // Scaling the offset by (Z - 0.9)/Z moves the camera out along the view
                        // line. With the view point at height 0 and the camera at 38, Z is -38,
                        // the factor is 38.9/38 and the camera ends at 38.9.
                        camera = viewPoint - tempViewVec * ((tempViewVec.Z - scrollSpeed * 3) / tempViewVec.Z);
                    }

                    else if (Globals.mouse.New.ScrollWheelValue > Globals.mouse.Old.ScrollWheelValue) //zoom in
                    {
                        // Zoom in uses (Z + 0.9)/Z instead; from height 38 the camera moves to
                        // 37.1.
                        camera = viewPoint - tempViewVec * ((tempViewVec.Z + scrollSpeed * 3) / tempViewVec.Z);
                    }

                    #endregion
                }
                else
                {
                    // While a level is selected the panel handles input, and the free camera
                    // controls above are skipped.
                    levelUi.Update();
                }

                Vector3 movement;

                if (selected != null)
                {
                    // Moves toward the selected node by the step RadialMovement3D returns at rate
                    // .5: X and Y shift the view point and Z changes the camera height. This also
                    // stops any glide.
                    movement = Globals3d.RadialMovement3D(new Vector3(selected.Pos.X, selected.Pos.Y, minCamera.Z), new Vector3(Globals3d.viewPoint.X, Globals3d.viewPoint.Y, Globals3d.cameraPosition.Z), .5f);

                    viewPoint += new Vector3(movement.X, movement.Y, viewPoint.Z);
                    camera = viewPoint - tempViewVec * ((tempViewVec.Z - movement.Z) / tempViewVec.Z);

                    traveling = false;
                }

                if (traveling && selected == null)
                {
                    // The glide toward the newest level runs only when no node is selected.
                    movement = Globals3d.RadialMovement3D(new Vector3(nextLevelLocation.X, nextLevelLocation.Y, Globals3d.cameraPosition.Z), new Vector3(Globals3d.viewPoint.X, Globals3d.viewPoint.Y, Globals3d.cameraPosition.Z), .5f);

                    viewPoint += new Vector3(movement.X, movement.Y, viewPoint.Z);
                    camera = viewPoint - tempViewVec * ((tempViewVec.Z - movement.Z) / tempViewVec.Z);

                    // The glide ends when RadialMovement3D returns a zero step.
                    if (movement == Vector3.Zero)
                    {
                        traveling = false;
                    }

                }

                //zoom restrictions
                if (camera.Z < minCamera.Z)
                {
                    // Rebuilds the camera from the previous frame's offset plus the overshoot. If
                    // last frame's height was 23 and zooming gave 22.1, the overshoot 0.9 is added
                    // to 23, giving 23.9.
                    camera = viewPoint - tempViewVec * ((tempViewVec.Z - (minCamera.Z - camera.Z)) / tempViewVec.Z);
                }

                if (camera.Z > maxCamera.Z)
                {
                    // Same rule at the top: going past 40 puts the camera below last frame's
                    // height by the overshoot.
                    camera = viewPoint - tempViewVec * ((tempViewVec.Z - (maxCamera.Z - camera.Z)) / tempViewVec.Z);
                }


           
                // Published here; next frame's tempViewVec and the pan frustum tests read these
                // values.
                Globals3d.cameraPosition = camera;
                Globals3d.viewPoint = viewPoint;
                #endregion

                scene.Update();
                // Rendered during Update so that Draw can pass scene.shadowMap to nodes and
                // markers.
                scene.CreateShadowMap();

            }
            else if (mapState == 2)
            {
                city.Update();
            }

            // Markers update in both states.
            for (int i = 0; i < newLevelsList.Count; i++)
            {
                newLevelsList[i].Update();
            }

            hasUpdated = true;
        }

        public void LoadData()
        {
            //do all the loading stuff..only the things neccesary

            ReloadLevels();
        }

        /// <summary>
        /// Rebuilds the node and marker lists from WorldMapNodes.xml and the save file. It then
        /// reloads the tutorials and, if the city screen exists, replaces it.
        /// </summary>
        public void ReloadLevels()
        {
            levels.Clear();
            newLevelsList.Clear();

            // Sets the shared light to (-45, -90, 105).
            Globals3d.lightPos = new Vector3(-15f, -30f, 35f) * 3;

            // Creates the save folder path under the app data folder.
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire/XML");
            Globals.mcIo.CreateFolder(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames");

            XDocument worldDoc = XDocument.Load("XML/WorldMapNodes.xml");

            XDocument mySave;

            bool fileExsists = System.IO.File.Exists(Globals.appDataFilePath + "/Hydraulic Empire/XML/SavedGames/" + Convert.ToString(gameId) + ".xml");

            mySave = GameGlobals.save.saveFile;
            // Sorted by numeric id so that nodes, and the last new level found, follow id order; a
            // missing or non-numeric id throws.
            List<XElement> nodes = worldDoc.Descendants("Level").OrderBy(t => Convert.ToInt32(t.Attribute("id").Value, Globals.culture)).ToList();

            bool lockedLevel = true;

            for (int i = 0; i < nodes.Count; i++)
            {
                // lockedLevel stays true only when every requires entry names a level with a
                // positive score under Completed, and a node with no requires entries is always
                // shown. For example, requires 3 and 4 with only 3 scored leaves it false.
                lockedLevel = true;

                List<XElement> requiresXML = nodes[i].Descendants("requires").Select(t => t).ToList();
                List<XElement> requireScore; 
                for (int m = 0; m < requiresXML.Count; m++)
                {
                    requireScore = mySave.Descendants("Completed").Descendants("Lvl").Where(t => t.Attribute("id").Value == requiresXML[m].Value && Convert.ToInt32(t.Element("score").Value, Globals.culture) > 0).ToList();

                    if (requireScore.Count == 0)
                    {
                        lockedLevel = false;
                    }
                }

                // Only these nodes are placed; the id string becomes the button's return object
                // for SelectLevel.
                if (lockedLevel)
                {
                    string levelId = nodes[i].Attribute("id").Value;
                    levels.Add(new LevelNode(Globals.content.Load<Model>(@"assets\LevelAssets\Node"),

                        new Vector3((float)Convert.ToDouble(nodes[i].Element("Pos").Element("x").Value, Globals.culture), (float)Convert.ToDouble(nodes[i].Element("Pos").Element("y").Value, Globals.culture), (float)Convert.ToDouble(nodes[i].Element("Pos").Element("z").Value, Globals.culture)),
                        new Vector3(2, 2, 2), new Vector3(0, 0, 0), new Vector3(1, 1, 1),
                            new PassObject(SelectLevel), levelId));

                    List<XElement> levelCompleted = mySave.Descendants("Completed").Descendants("Lvl").Where(t => t.Attribute("id").Value == levelId && Convert.ToInt32(t.Element("score").Value, Globals.culture) > 0).ToList();

                    // A shown but unscored level gets a marker and becomes the glide target; when
                    // there are several, the one with the highest id wins.
                    if (levelCompleted.Count == 0)
                    {
                        newLevelsList.Add(new NewLevelIndicator(new Vector3(levels[levels.Count - 1].Pos.X, levels[levels.Count - 1].Pos.Y, levels[levels.Count - 1].Pos.Z + 3)));
                        nextLevelLocation = new Vector3(levels[levels.Count - 1].Pos.X, levels[levels.Count - 1].Pos.Y, levels[levels.Count - 1].Pos.Z);
                        traveling = true;

                        List<XElement> levelDescription = worldDoc.Descendants("Level").Where(t => t.Attribute("id").Value == levelId).ToList();
                    }
                }
            }

            LoadTutorials(worldDoc);

            // city is null on the constructor's first load, so this only replaces an existing city
            // screen.
            if (city != null)
            {
                city = new CityScreen(gameId, new ButtonClick(ReturnFromCity));
            }

        }

        /// <summary>
        /// Builds the tutorial list from the tutorial ids in the given world file, in file order.
        /// Ids recorded as completed in the save are skipped, and so are ids not found in
        /// Tutorials.xml.
        /// </summary>
        public void LoadTutorials(XDocument worldXML)
        {
            List<XElement> levelTutorialsXML = worldXML.Descendants("tutorial").Select(t => t).ToList();

            XDocument tutXML = GameGlobals.save.GetFile("XML/Tutorials.xml");
            List<XElement> tut;
            Type tutType = null;

            tutorials.Clear();

            for (int i = 0; i < levelTutorialsXML.Count; i++)
            {
                tut = tutXML.Descendants("Tutorial").Where(t => t.Attribute("id").Value == levelTutorialsXML[i].Value).ToList();

                if (tut.Count > 0)
                {

                    bool didntcompletyet = true;
                    for (int j = 0; j < GameGlobals.save.tutorialsCompleted.Count; j++)
                    {
                        if (levelTutorialsXML[i].Value == GameGlobals.save.tutorialsCompleted[j])
                        {
                            didntcompletyet = false;
                        }
                    }

                    if (didntcompletyet)
                    {
                        // The class element names a type in this namespace; GetType with true
                        // throws if no such type exists, and the instance is built by passing the
                        // Tutorial element to its constructor.
                        tutType = Type.GetType("Hydraulic_Empire." + tut[0].Element("class").Value, true);
                        tutorials.Add((Tutorial)Activator.CreateInstance(tutType, new object[] { tut[0] }));
                    }
                }
            }
        }

        /// <summary>
        /// Level panel callback: adds the selected level id to the LevelStartInfo and hands it to
        /// ReturnLevel. INFO must be a LevelStartInfo, or the cast throws.
        /// </summary>
        public void PassLevel(object INFO)
        {
            LevelStartInfo lInfo = (LevelStartInfo)INFO;

            lInfo.id = selectedLevel;

            ReturnLevel(lInfo);
        }

        /// <summary>
        /// Node click callback: parses the id, opens a panel for it and points selected at the
        /// matching node, which the camera then follows. If several nodes share the id, the last
        /// one is used.
        /// </summary>
        public void SelectLevel(object INFO)
        {
            selectedLevel = Convert.ToInt32(INFO, Globals.culture);

            levelUi = new WorldLevelUI(selectedLevel, new PassObject(PassLevel), new ButtonClick(ReturnFromLevel));

            for (int i = 0; i < levels.Count; i++)
            {
                if (Convert.ToInt32(levels[i].returnObject, Globals.culture) == selectedLevel)
                {
                    selected = levels[i];
                }
            }
        }

        /// <summary>
        /// After a win the map returns to free control. After a loss the selection is kept, so the
        /// level panel for the same level shows again.
        /// </summary>
        public void SetStateAfterLevel(bool loss)
        {
            if (loss == false)
            {
                mapState = 1;
                selectedLevel = -1;
                selected = null;
            }
        }

        /// <summary>
        /// Opens the city screen with its state set to 3 and clears the level selection.
        /// </summary>
        public void SetStateTalentTree()
        {
            selectedLevel = -1;
            selected = null;

            mapState = 2;
            city.cityState = 3;
        }

        /// <summary>
        /// Moves the view point to the target's X and Y, keeping its height, and rebuilds the
        /// camera from tempViewVec. It relies on Update having set tempViewVec earlier in the same
        /// frame.
        /// </summary>
        public void SnapCamera(Vector3 SNAPTO)
        {
            viewPoint = new Vector3(SNAPTO.X, SNAPTO.Y, viewPoint.Z);
            camera = viewPoint - tempViewVec * ((tempViewVec.Z - camera.Z) / tempViewVec.Z);
        }

        /// <summary>
        /// City button callback: switches to the city and marks tutorial 31 completed. It also
        /// deactivates any running tutorial, so Update removes it once the map is back.
        /// </summary>
        public void CityClick(object INFO)
        {
            mapState = 2;
            Globals.activeToolTip = null;
            GameGlobals.save.SaveTutorialFromAnyWhere("31");
            if (activeTutorial != null) activeTutorial.active = false;
        }

        public void ReturnFromCity()
        {
            mapState = 1;
            selected = null;
        }

        /// <summary>
        /// Level panel close callback; the map regains free camera control.
        /// </summary>
        public void ReturnFromLevel()
        {
            selectedLevel = -1;
            selected = null;
        }

        /// <summary>
        /// Draws nothing before the first Update, and the active tutorial is drawn last, over
        /// either state.
        /// </summary>
        public void Draw()
        {
            if (hasUpdated)
            {
                if (mapState == 1)
                {
                    scene.Draw();

                    if (selectedLevel == -1)
                    {
                        for (int i = 0; i < levels.Count; i++)
                        {
                            levels[i].Draw(scene.shadowMap);
                        }

                        for (int i = 0; i < newLevelsList.Count; i++)
                        {
                            newLevelsList[i].Draw(scene.shadowMap);
                        }

                        if (pointsToSpend)
                        {
                            buttonHighlight.Draw(Vector2.Zero);
                        }

                        cityButton.Draw(Vector2.Zero);

                        backBtn.Draw(Vector2.Zero);
                    }
                    else
                    {
                        levelUi.Draw();
                    }

                }
                else if (mapState == 2)
                {
                    city.Draw();
                }

                if (activeTutorial != null && activeTutorial.active)
                {
                    activeTutorial.Draw();
                }



            }
        }
    }
}
