/*
 * Tests play through the story, the world map and its level panel, each test on its own save put
 * in slot 1 by OnSave. A level is started by clicking the same buttons a player would.
 * StartedLevel then waits for the background load to finish and returns the level that GamePlay
 * built. Where a test needs to know which level comes from its own click, it first sets GamePlay's
 * level field to null. The checks compare the level's id, difficulty and towers, and the save
 * stored on disk, with what the clicks chose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Object2d;
using Object3d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;

namespace HydraulicEmpire.Tests
{
    /// <summary>Play, the story, the world map and its level panel.</summary>
    [Collection("Game")]
    public class PlayTests : ScreenTests
    {
        public PlayTests(GameFixture g) : base(g) { }

        Level StartedLevel()
        {
            // Level building runs on the load screen. The wait ends when Loading clears, with 120
            // as its limit, and playState 2 then means the level is playing.
            G.Wait(() => !Globals.loadScreen.Loading, 120);
            Assert.Equal(2, PlayState);
            return Get<Level>(Play, "level");
        }

        [Fact]
        public void NewCampaignPlaysTheStoryWhoseLastSlideStartsLevel1()
        {
            // An intro value of 1 sends Play to the story (playState 0) instead of the world map.
            OnSave(SaveRoot(0, 0, 1), () =>
            {
                Menu.PlayClick();
                G.Frame();
                Assert.Equal(0, PlayState);
                SlideShow story = Get<SlideShow>(Play, "introSlideshow");
                // There is one slide for each Slide element in Story.xml, so adding slides to the
                // file does not break this test.
                Assert.Equal(XDocument.Load("XML/Story.xml").Descendants("Slide").Count(), story.slides.Count);
                // Clearing the level field means the level that StartedLevel returns must be the
                // one built when the last slide was continued.
                Set(Play, "level", null);
                foreach (Slide2d slide in story.slides)
                {
                    slide.continueButton.CallDelegate();
                    G.Frame();
                }

                Level level = StartedLevel();
                Assert.Equal((1, 1), (Get<int>(level, "id"), Get<int>(level, "difficulty")));
                Assert.Equal(new[] { "1" }, Get<LevelStartInfo>(level, "levelPacket").towers);
                Assert.Equal(0, GameGlobals.save.runIntro);
            });
        }

        [Fact]
        public void PlayOpensTheWorldMapWithTheLevelsTheSavesWinsUnlockAndBackLeavesIt()
        {
            XElement root = SaveRoot();
            // Level 1 comes from SaveRoot. Level 2 is won with 700, and level 3 is recorded with
            // score 0.
            root.Element("Completed").Add(Lvl(2, 700), Lvl(3, 0));
            OnSave(root, () =>
            {
                WorldMap world = EnterWorld();
                // Level 3 is open (2 is won) but not won (score 0): it is marked new; 4 waits for it.
                List<Button3d> levels = Get<List<Button3d>>(world, "levels");
                Assert.Equal(new[] { "1", "2", "3" }, levels.Select(l => Convert.ToString(l.returnObject)));
                XElement node3 = XDocument.Load("XML/WorldMapNodes.xml").Descendants("Level").Single(l => (string)l.Attribute("id") == "3");
                // Each level button sits at the x and y given for that level's node in
                // WorldMapNodes.xml.
                Assert.Equal(new Vector2((float)node3.Element("Pos").Element("x"), (float)node3.Element("Pos").Element("y")), new Vector2(levels[2].Pos.X, levels[2].Pos.Y));
                Assert.Single(Get<IList>(world, "newLevelsList"));

                Get<Button2d>(world, "backBtn").CallDelegate();
                Assert.Equal(0, Globals.GameState);
                G.Frame();
            });
        }

        [Fact]
        public void LevelPanelsGoStoresTheTowersAndDifficultyAndStartsTheLevelWithThem()
        {
            OnSave(SaveRoot(more: new object[] { new XElement("LastTowerSetup", new XElement("towerID", 1)), new XElement("LastDifficulty", 1) }), () =>
            {
                WorldMap world = EnterWorld();
                // Index 1 of the buttons is level 2.
                world.SelectLevel(Get<List<Button3d>>(world, "levels")[1].returnObject);
                G.Frame();
                WorldLevelUI panel = Get<WorldLevelUI>(world, "levelUi");
                RadioButtonControl difficulty = Get<RadioButtonControl>(panel, "radioButtons");
                // The panel preselects the LastDifficulty stored in the save.
                Assert.Equal("1", difficulty.selected.Value);
                // radioList[3] holds difficulty "3", which the stored save and the started level
                // both show below.
                difficulty.CharFocus(difficulty.radioList[3]);
                // Cleared so that StartedLevel can only return the level that playBtn starts.
                Set(Play, "level", null);
                // The last setup (tower 1) and the tower level 2 brings (2, locked in the last slot).
                Get<Button2d>(panel, "playBtn").CallDelegate();

                XElement saved = Stored();
                Assert.Equal("3", saved.Element("LastDifficulty").Value);
                // The new setup replaces the stored one and is written before the level loads.
                Assert.Equal(new[] { "1", "2" }, saved.Element("LastTowerSetup").Elements("towerID").Select(t => t.Value));
                Level level = StartedLevel();
                Assert.Equal((2, 3), (Get<int>(level, "id"), Get<int>(level, "difficulty")));
                Assert.Equal(new[] { "1", "2" }, Get<LevelStartInfo>(level, "levelPacket").towers);
            });
        }

        [Fact]
        public void LevelPanelWithNoTowerChosenDoesNotStartAndItsBackButtonClosesIt()
        {
            XElement root = SaveRoot();
            // Range(2, 9) yields levels 2 to 10, all won, which opens level 11.
            root.Element("Completed").Add(Enumerable.Range(2, 9).Select(id => Lvl(id, 500)));
            OnSave(root, () =>
            {
                // Level 11 brings no tower, and the save has no last setup.
                WorldMap world = EnterWorld();
                world.SelectLevel(Get<List<Button3d>>(world, "levels").Single(l => Convert.ToString(l.returnObject) == "11").returnObject);
                G.Frame();
                WorldLevelUI panel = Get<WorldLevelUI>(world, "levelUi");
                Get<Button2d>(panel, "playBtn").CallDelegate();
                // Instead of starting, the panel posts a floating message. The world map stays
                // open (playState 1) and no setup is stored.
                Assert.IsType<FloatingMessage>(Globals.msgList.Last());
                Assert.Equal(1, PlayState);
                Assert.Null(Stored().Element("LastTowerSetup"));

                Get<Button2d>(panel, "backBtn").CallDelegate();
                // The back button clears the selection, so selectedLevel goes back to -1.
                Assert.Equal(-1, Get<int>(world, "selectedLevel"));
                G.Frame();
            });
        }
    }
}
