/*
 * Tests the main menu, the options screen and the credits by calling their handlers directly and
 * stepping game frames through the shared fixture. WithDefaultSettings and OnSave each swap in a
 * known settings file or save, then put the original bytes back, reload them and return to the
 * main menu, even when an assertion fails. EnterOptions must come first in each options test,
 * because it also confirms the state switch. Results are read back from the game's globals, from
 * the private fields that Get reaches, and from the XML files on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;

namespace HydraulicEmpire.Tests
{
    /// <summary>The main menu's buttons, the options and the credits.</summary>
    [Collection("Game")]
    public class MenuTests : ScreenTests
    {
        public MenuTests(GameFixture g) : base(g) { }

        /// <summary>
        /// Read through Get on every use, so after a rebuild it returns the game's current options
        /// instance and not a stale one.
        /// </summary>
        Options Options => Get<Options>(G.Game, "options");

        /// <summary>From the default settings; the settings file and the screen size are put back after.</summary>
        void WithDefaultSettings(Action body)
        {
            // The settings file's bytes are kept, or null if it did not exist. The finally block
            // then writes them back, or deletes the file again, so later tests see the same
            // settings whatever the body did.
            G.Run(() =>
            {
                string file = AppData("settings.xml");
                byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
                try
                {
                    // With the file gone, loadSettings falls back to its defaults. The tests below
                    // depend on these, for example music 10 and graphics 1.
                    File.Delete(file);
                    GameGlobals.settings.loadSettings();
                    Globals.GameState = (int)GameStates.MainMenuState;
                    G.Frame();
                    body();
                }
                finally
                {
                    if (before != null) File.WriteAllBytes(file, before); else File.Delete(file);
                    GameGlobals.settings.loadSettings();
                    // The options screen keeps its own resolution index, which ResolutionIncrease
                    // moves. After the restored settings are reloaded, it is set to the index that
                    // matches the restored resolution.
                    Set(Options, "resolutionSelected", Options.FindSelectedResolution());
                    Globals.GameState = (int)GameStates.MainMenuState;
                    G.Frame();
                }
            });
        }

        /// <summary>
        /// One frame is needed for OptionsClick's state change to take effect. The assert makes any
        /// later failure point at entering the screen rather than at the test's own step.
        /// </summary>
        Options EnterOptions()
        {
            Menu.OptionsClick();
            G.Frame();
            Assert.Equal((int)GameStates.OptionsState, Globals.GameState);
            return Options;
        }

        /// <summary>
        /// Reads the file from disk on each call, so it shows what Apply wrote and not what is in
        /// memory.
        /// </summary>
        XElement SettingsFile() => XDocument.Load(AppData("settings.xml")).Root;

        [Fact]
        public void ApplyStoresTheChangedSettingsSetsTheGameByThemAndARestartReadsThemBack()
        {
            WithDefaultSettings(() =>
            {
                // Starting from the defaults: music 10+1=11 and effects 20-1=19 (out of 30),
                // scroll 15+1=16, graphics 1+1=2, and shadows 1-2=-1, its lowest value.
                Options options = EnterOptions();
                WorldMap world = World;
                options.MusicVolumeIncrease();
                options.EffectsVolumeDecrease();
                options.ScrollIncrease();
                options.GraphicsIncrease();
                options.ShadowsDecrease();
                options.ShadowsDecrease();
                options.Apply();

                // Apply leaves the options screen for state 0.
                Assert.Equal(0, Globals.GameState);
                Assert.Equal((11 / 30f, 19 / 30f, 2, -1), (Globals.volumeMusic, Globals.volumeSound, Globals.graphicQuality, Globals.shadowQuality));
                // A new graphics quality rebuilds the play shell (GraphicsShift).
                Assert.NotSame(world, World);
                // Compared as one string, so the element order, the default resolution 1024x600
                // and the lack of any extra element all count.
                Assert.Equal("music=11 effects=19 resolution=1024x600 scroll=16 graphics=2 shadows=-1 fullscreen=0",
                    string.Join(" ", SettingsFile().Elements().Select(e => e.Name + "=" + e.Value)));

                // A separate Settings reads the file without the game's instance, as a new start
                // would.
                Settings restarted = new Settings(null);
                restarted.loadSettings();
                Assert.Equal((11, 19, 16, 2, -1, 0), (restarted.musicVolume, restarted.effectsVolume, restarted.scrollSpeed,
                    restarted.graphicQuality, restarted.shadowQuality, restarted.fullScreen));
                // One frame runs with the applied settings before the finally block restores the
                // defaults.
                G.Frame();
            });
        }

        [Fact]
        public void EscapeLeavesTheOptionsAndBackDropsTheChangesNotApplied()
        {
            WithDefaultSettings(() =>
            {
                // The first pass only checks that Escape, held for one frame by Press, leaves the
                // options screen.
                EnterOptions();
                Press(Keys.Escape);
                Assert.Equal(0, Globals.GameState);

                Options options = EnterOptions();
                options.MusicVolumeIncrease();
                options.GraphicsDecrease();
                options.ResolutionIncrease();
                // Return discards the three changes, so the shared settings still hold the
                // defaults, 10 and 1.
                options.Return();
                Assert.Equal(0, Globals.GameState);
                Assert.Equal((10, 1), (GameGlobals.settings.musicVolume, GameGlobals.settings.graphicQuality));

                // Opened again and applied untouched, nothing has changed.
                EnterOptions().Apply();
                // The ResolutionIncrease made before Return must not carry over into the reopened
                // screen. Applying it untouched writes and keeps 1024x600.
                Assert.Equal("music=10 graphics=1 resolution=1024x600", string.Join(" ", new[] { "music", "graphics", "resolution" }
                    .Select(n => n + "=" + SettingsFile().Element(n).Value)));
                Assert.Equal((1024, 600), (Globals.screenWidth, Globals.screenHeight));
            });
        }

        [Fact]
        public void ANewResolutionResizesTheWindowAndRebuildsEveryScreenForIt()
        {
            WithDefaultSettings(() =>
            {
                Options options = EnterOptions();
                // Picks the entry after the selected one in the options' resolution list and
                // splits its "WxH" size. This needs the default resolution not to be the list's
                // last entry.
                string next = Get<List<XElement>>(options, "resolutions")[Get<int>(options, "resolutionSelected") + 1].Element("size").Value;
                Vector2 size = new Vector2(int.Parse(next.Split('x')[0]), int.Parse(next.Split('x')[1]));
                WorldMap world = World;
                options.ResolutionIncrease();
                options.Apply();
                Assert.Equal(next, SettingsFile().Element("resolution").Value);

                // The new size is applied on the frame after Apply, so the back buffer and the
                // screens are checked only after it.
                G.Frame();
                var graphics = Get<GraphicsDeviceManager>(G.Game, "graphics");
                Assert.Equal(size, new Vector2(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight));
                // The horizontal scale is the width over 1920. A width of 1280, for example, gives
                // 0.6667.
                Assert.Equal(size.X / 1920f, GameGlobals.scaleX);
                Assert.Equal(size, Get<Basic2d>(Menu, "background").Dims);
                Assert.Equal(size, Get<Animated2d>(options, "fullBackground").Dims);
                // The credits are reached through an object-typed Get, and only their "bkg" field
                // is checked.
                Assert.Equal(size, Get<Animated2d>(Get<object>(G.Game, "credits"), "bkg").Dims);
                Assert.NotSame(world, World);
            });
        }

        [Fact]
        public void ResetTutorialsEmptiesTheSavesTutorialsAndTheWorldMapShowsItsOwnAgain()
        {
            OnSave(SaveRoot(), () =>
            {
                // SaveRoot marks tutorials 30 and 31 as done, so the world map starts with no
                // tutorial to show.
                Assert.Empty(Get<List<Tutorial>>(World, "tutorials"));
                EnterOptions().ResetTutorials();
                Assert.Empty(GameGlobals.save.tutorialsCompleted);
                Assert.Empty(Stored().Element("Tutorials").Elements());
                // After the reset, the world map lists both of its tutorials again, in order.
                Assert.Equal(new[] { "30", "31" }, Get<List<Tutorial>>(World, "tutorials").Select(t => t.id));
                Options.Return();
            });
        }

        [Fact]
        public void EachSettingStopsAtTheEndsOfItsRangeAndTheOptionsStillDraw()
        {
            WithDefaultSettings(() =>
            {
                Options options = EnterOptions();
                Settings s = GameGlobals.settings;
                // The highest valid resolution index, the top end for ResolutionIncrease.
                int last = Get<List<XElement>>(options, "resolutions").Count - 1;
                var ups = new Action[] { options.MusicVolumeIncrease, options.EffectsVolumeIncrease, options.ScrollIncrease, options.GraphicsIncrease, options.ShadowsIncrease, options.ResolutionIncrease };
                var downs = new Action[] { options.MusicVolumeDecrease, options.EffectsVolumeDecrease, options.ScrollDecrease, options.GraphicsDecrease, options.ShadowsDecrease, options.ResolutionDecrease };
                foreach (var (steps, top) in new[] { (ups, true), (downs, false) })
                {
                    // 40 rounds go past every range, the widest being 0..30 for the volumes and
                    // scroll speed. Each setting must stop at its end: graphics at 0..2, shadows
                    // at -1..2, and the resolution at 0..last.
                    for (int i = 0; i < 40; i++)
                        foreach (Action step in steps)
                            step();
                    Assert.Equal(top ? (30, 30, 30, 2, 2, last) : (0, 0, 0, 0, -1, 0), (s.musicVolume, s.effectsVolume, s.scrollSpeed,
                        s.graphicQuality, s.shadowQuality, Get<int>(options, "resolutionSelected")));
                    // A frame at each extreme checks that the options screen still draws with
                    // those values.
                    G.Frame();
                }
                options.Return();
            });
        }

        [Fact]
        public void CreditsOpenFromTheMenuAndEscapeReturnsToIt()
        {
            G.Run(() =>
            {
                Globals.GameState = (int)GameStates.MainMenuState;
                G.Frame();
                // PatchesClick is the handler that opens the credits state.
                Menu.PatchesClick();
                G.Frame();
                Assert.Equal((int)GameStates.CreditsState, Globals.GameState);
                Press(Keys.Escape);
                Assert.Equal(0, Globals.GameState);
            });
        }

        [Fact]
        public void ConfirmedResetBacksUpTheCampaignAndStartsANewOneAtTheStory()
        {
            // The played campaign has 70 cores, one improvement, level 3 scored 500 and tower 3.
            // These are the values the backup must keep and the new save must drop.
            XElement played = SaveRoot(70, 0, 0, Improvement(1, 1, 1, "1", "DamageImprovement", 0));
            played.Element("Completed").Add(Lvl(3, 500));
            played.Element("Towers").Add(new XElement("tower", 3));
            // Offline keeps the reset's save and reload from reaching the score server.
            OnSave(played, () => Offline(() =>
            {
                try
                {
                    Menu.OpenResetGame(null);
                    G.Frame();
                    ErrorMessage confirm = Get<ErrorMessage>(Menu, "resetConfirm");
                    Assert.True(Get<bool>(confirm, "active"));
                    Get<ObjectTextButton>(confirm, "confirm").CallDelegate();
                    Assert.False(Get<bool>(confirm, "active"));

                    // Slot 2 receives the old campaign as it was, with its cores and level 3's
                    // score.
                    XElement backup = G.Stored(2).Root;
                    Assert.Equal(("70", "500"), (backup.Element("researchPoints").Value, backup.Descendants("Lvl").Single(l => (string)l.Attribute("id") == "3").Element("score").Value));
                    XElement fresh = Stored();
                    // The new save holds a single Lvl scored 0 and no improvements.
                    Assert.Equal(("0", "0"), (fresh.Element("researchPoints").Value, fresh.Descendants("Lvl").Single().Element("score").Value));
                    Assert.Empty(fresh.Elements("Improvement"));
                    Save save = GameGlobals.save;
                    // The reloaded save has no cores, runIntro set to 1 and only tower 1, and play
                    // is in state 0, which is where the story starts.
                    Assert.Equal((0f, 1, "1"), (save.researchPoints, save.runIntro, string.Join(",", save.towers)));
                    Assert.Empty(save.improvements);
                    Assert.Equal(0, PlayState);
                }
                finally
                {
                    // The backup slot is deleted so that no later test finds a slot 2.
                    File.Delete(AppData("SavedGames/2"));
                }
            }));
        }

        [Fact]
        public void ReviewPromptFacebookAndTwitterReturnAndTheMenuGoesOnWhenNoBrowserCanStart()
        {
            // The fourth start of a campaign past level 8 asks once for a review.
            XElement root = SaveRoot(more: new object[] { new XElement("timesplayed", 3), new XElement("reviewed", 0) });
            root.Element("Completed").Add(Lvl(8, 900));
            OnSave(root, () =>
            {
                string path = Environment.GetEnvironmentVariable("PATH");
                // PATH is pointed at a new empty directory, so no program can be found by name
                // while the test runs. It is put back and the directory deleted in the finally
                // block.
                string none = Directory.CreateTempSubdirectory("he-no-browser-").FullName;
                Environment.SetEnvironmentVariable("PATH", none);
                try
                {
                    // firstLoad makes the next frame run the menu's first-start check, which opens
                    // the askToReview prompt.
                    Set(Menu, "firstLoad", true);
                    G.Frame();
                    ErrorMessage ask = Get<ErrorMessage>(Menu, "askToReview");
                    Assert.True(Get<bool>(ask, "active"));
                    // The stored value already changes from 0 to 4 while the prompt is open.
                    Assert.Equal("4", Stored().Element("reviewed").Value);
                    Get<ObjectTextButton>(ask, "confirm").CallDelegate();
                    Assert.False(Get<bool>(ask, "active"));

                    Get<ObjectTextButton>(Menu, "facebook").CallDelegate();
                    Get<ObjectTextButton>(Menu, "twitter").CallDelegate();
                    // The exit count is taken after the two link buttons have been clicked. The
                    // frame after them must neither leave state 0 nor ask the game to exit.
                    int exits = G.ExitRequests;
                    G.Frame();
                    Assert.Equal((0, exits), (Globals.GameState, G.ExitRequests));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                    Directory.Delete(none);
                }
            });
        }
    }
}
