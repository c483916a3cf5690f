/*
 * Checks the game's stored data against files on disk. The settings file in the config folder is
 * tested first, then the encoded save and its one-time import of an older plain file, then the
 * record SaveLevelProgress keeps. Further tests cover path finding on a grid built from a level
 * file and the waves a level builds. Files are reached through AppData under the fixture's
 * ConfigHome, or through relative XML/Levels paths. The save tests run under Offline with their
 * own slots, 41 to 43, and the settings test restores the defaults in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Object2d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;
using Path = System.IO.Path;

namespace HydraulicEmpire.Tests
{
    /// <summary>Settings, the save, the level grid and the level's waves.</summary>
    [Collection("Game")]
    public class DataTests
    {
        readonly GameFixture G;
        public DataTests(GameFixture g) { G = g; }

        /// <summary>
        /// Settings and saved games both live under this folder.
        /// </summary>
        string AppData(string file) => Path.Combine(G.ConfigHome, "Hydraulic Empire", "XML", file);

        [Fact]
        public void SettingsWriteTheDefaultsReadBackWhatOptionsSavesAndReplaceADamagedFile()
        {
            Settings settings = GameGlobals.settings;
            string file = AppData("settings.xml");
            (int, int, int, int, int, int, float, float) Loaded() => (settings.musicVolume, settings.effectsVolume, settings.scrollSpeed,
                settings.graphicQuality, settings.shadowQuality, settings.fullScreen, Globals.volumeMusic, Globals.volumeSound);
            // Volumes are read as the setting divided by 30, so 10 and 20 become 10/30 and 20/30.
            var defaults = (10, 20, 15, 1, 1, 0, 10 / 30f, 20 / 30f);
            G.Run(() =>
            {
                try
                {
                    // With no file present, loadSettings must write one that holds the defaults.
                    File.Delete(file);
                    settings.loadSettings();
                    Assert.True(File.Exists(file));
                    Assert.Equal(defaults, Loaded());
                    // Screen size and the quality settings are also copied to Globals.
                    Assert.Equal((1024, 600, 1, 1), (Globals.screenWidth, Globals.screenHeight, Globals.graphicQuality, Globals.shadowQuality));

                    // Options' Apply saves, Back reloads.
                    settings.saveSettings(30, 0, 5, 2, -1, 1);
                    settings.loadSettings();
                    // Music 30 gives 30/30 = 1 and effects 0 gives 0.
                    Assert.Equal((30, 0, 5, 2, -1, 1, 1f, 0f), Loaded());
                    Assert.Equal((1024, 600, 2, -1), (Globals.screenWidth, Globals.screenHeight, Globals.graphicQuality, Globals.shadowQuality));

                    // A file lacking most elements counts as damaged: loading falls back to every
                    // default and rewrites the file, fullscreen included.
                    File.WriteAllText(file, "<Root><music>10</music></Root>");
                    settings.loadSettings();
                    Assert.Equal(defaults, Loaded());
                    Assert.Equal("0", XDocument.Load(file).Root.Element("fullscreen").Value);
                }
                finally
                {
                    // Removing the file and loading again puts the defaults back for the other
                    // tests that share these globals.
                    File.Delete(file);
                    settings.loadSettings();
                }
            });
        }

        // Saves here are made offline: online, a new save's user-id reply is written from a
        // web callback while LoadGame still writes the file (a race ScoreServerTests meets).
        [Fact]
        public void SaveCreatesADefaultSaveReadsBackWhatItsWritersStoreAndImportsAPlainOne()
        {
            G.Run(() => Offline(() =>
            {
                Save save = new Save(41);
                // A new slot starts with the intro on, one load, hero level 1, no cores or exp,
                // tower 1 only and one talent point.
                Assert.Equal((1, 1, 1, 0f, 0f), (save.runIntro, save.timesLoaded, save.heroLevel, save.researchPoints, save.exp));
                Assert.Equal(new[] { "1" }, save.towers);
                Assert.Empty(save.tutorialsCompleted);
                Assert.Equal(1, save.heroTalents.TalentPoints);
                // Stored encoded: eight binary digits a character of the XML text.
                string stored = File.ReadAllText(AppData("SavedGames/41"));
                Assert.Matches("^([01]{8})+$", stored);
                // Decoding the stored digits gives back exactly the XML the save holds in memory.
                Assert.Equal(save.saveFile.ToString(), Save.BinaryToString(stored));

                save.saveLastDifficulty(2);
                save.saveTowerSetUp(new List<int> { 1, 3 });
                save.heroTalents.talents[0] = 1;
                save.saveTalents();
                save.researchPoints = 40;
                save.SaveState();
                save.SaveTutorialFromAnyWhere("31");

                // Loading the slot again counts a second load and turns the intro off; the single
                // talent point went into talents[0], so none remain.
                Save again = new Save(41);
                Assert.Equal((0, 2, 40f, 1, 0), (again.runIntro, again.timesLoaded, again.researchPoints, again.heroTalents.talents[0], again.heroTalents.TalentPoints));
                Assert.Equal(new[] { "31" }, again.tutorialsCompleted);
                Assert.Equal("2", again.saveFile.Root.Element("LastDifficulty").Value);
                Assert.Equal(new[] { "1", "3" }, again.saveFile.Root.Element("LastTowerSetup").Elements("towerID").Select(t => t.Value));

                // A plain 42.xml from an older version is read once and replaced by the encoded file.
                new XDocument(new XElement("Root",
                    new XElement("Completed", new XElement("Lvl", new XAttribute("id", 3), new XAttribute("diff", 1), new XElement("score", 700), new XElement("stars", 2))),
                    new XElement("researchPoints", 12), new XElement("heroExp", 0),
                    new XElement("Towers", new XElement("tower", 1), new XElement("tower", 4)), new XElement("Tutorials"))).Save(AppData("SavedGames/42.xml"));
                Save imported = new Save(42);
                Assert.Equal(12f, imported.researchPoints);
                Assert.Equal(new[] { "1", "4" }, imported.towers);
                // The plain file is gone after the import, and a fresh load from the encoded file
                // still has its score.
                Assert.False(File.Exists(AppData("SavedGames/42.xml")));
                Assert.Equal("700", new Save(42).saveFile.Descendants("Lvl").Single().Element("score").Value);
            }));
        }

        [Fact]
        public void LevelProgressKeepsTheBestScoreAndStarsAddsCoresAndExpAndUnlocksTheLevelsTower()
        {
            G.Run(() => Offline(() =>
            {
                Save save = new Save(43);
                XElement Lvl(int id) => save.saveFile.Descendants("Lvl").SingleOrDefault(l => l.Attribute("id").Value == id.ToString());
                // Total exp for hero level 3, rounded up so that the level is surely reached.
                int toLevel3 = (int)Math.Ceiling(save.calcTotalExpNeeded(3));

                // As the assertions show, the arguments read as level 2, score 1200, exp, 15 cores
                // and 3 stars, with difficulty 1 in tenth place and a win last.
                save.SaveLevelProgress(2, 1200, toLevel3, 15, 3, 100, 150, 0, 10, 1, true);
                Assert.Equal(("1", "1200", "3"), (Lvl(2).Attribute("diff").Value, Lvl(2).Element("score").Value, Lvl(2).Element("stars").Value));
                // The exp lifts the hero to level 3 with 3 talent points, and winning level 2
                // unlocks tower 2.
                Assert.Equal((15f, 3, 3), (save.researchPoints, save.heroLevel, save.heroTalents.TalentPoints));
                Assert.Equal(new[] { "1", "2" }, save.towers);
                Assert.Equal(new[] { "4", "5", "6" }, save.tutorialsCompleted);

                // A lower score with more stars keeps the score and takes the stars.
                save.SaveLevelProgress(2, 900, 0, 5, 4, 100, 150, 0, 10, 1, true);
                // The cores add up across results: 15 + 5 = 20.
                Assert.Equal(("1200", "4", 20f), (Lvl(2).Element("score").Value, Lvl(2).Element("stars").Value, save.researchPoints));

                // A loss records no result but still unlocks the level's tower.
                save.SaveLevelProgress(3, 5000, 0, 0, 5, 100, 150, 0, 0, 1, false);
                Assert.Null(Lvl(3));
                // This is read through a fresh load, so the unlock was also written to the file.
                Assert.Equal(new[] { "1", "2", "3" }, new Save(43).towers);
            }));
        }

        /// <summary>
        /// Maps each cell's world position back to its x,y, since GetPath answers in world
        /// positions.
        /// </summary>
        static Dictionary<Vector3, Vector2> Cells(HexGrid grid)
        {
            var cells = new Dictionary<Vector3, Vector2>();
            // Rows may differ in length, so each row's own slot count bounds x.
            for (int y = 0; y < grid.rows.Count; y++)
                for (int x = 0; x < grid.rows[y].slots.Count; x++)
                    cells[grid.GetWorldPos(new Vector2(x, y))] = new Vector2(x, y);
            return cells;
        }

        [Fact]
        public void GridFromALevelFileFindsTheShortestWayAroundItsTerrainAndRefusesTowersThatBlockIt()
        {
            G.Run(() =>
            {
                XElement level1 = XDocument.Load("XML/Levels/1.xml").Descendants("Level").Single();
                HexGrid grid = new HexGrid(level1, Vector3.Zero, 6);
                Vector2 start = grid.starts[0].gridPos, end = grid.nodes[0].gridPos;
                // Level 1's start and first node sit at the two ends of row 3.
                Assert.Equal((new Vector2(0, 3), new Vector2(11, 3)), (start, end));

                // Two hexes of the straight row between them are impassable terrain.
                var cells = Cells(grid);
                List<Vector2> path = grid.GetPath(start, end, 999999).Select(p => cells[p]).ToList();
                Assert.Equal((start, end), (path[0], path[path.Count - 1]));
                for (int i = 1; i < path.Count; i++)
                {
                    // Each step must go to a neighbour of the one before and never onto impassable
                    // terrain.
                    Assert.Contains(path[i], grid.GetNeighbors(path[i - 1]));
                    Assert.False(grid.GetGridLocation(path[i]).Impassable, "path crosses " + path[i]);
                }
                // Shortest: a breadth-first count over the same neighbours.
                var distance = new Dictionary<Vector2, int> { [start] = 0 };
                for (var queue = new Queue<Vector2>(new[] { start }); queue.Count > 0;)
                {
                    Vector2 at = queue.Dequeue();
                    // Only empty neighbours are followed, and each gets its distance when first
                    // seen, which is its fewest steps from the start.
                    foreach (Vector2 n in grid.GetEmptyNeighbors(at).Where(n => !distance.ContainsKey(n)))
                    {
                        distance[n] = distance[at] + 1;
                        queue.Enqueue(n);
                    }
                }
                // The path lists both ends, so it is one longer than its number of steps.
                Assert.Equal(distance[end] + 1, path.Count);
                // The start keeps the same route as its currentPath.
                Assert.Equal(path, grid.starts[0].currentPath.Select(p => cells[p]));
                Assert.Empty(grid.GetPath(start, end, 999999, grid.GetNeighbors(start)));

                // Towers go neither on the start nor on a path node, nor where they close the last way out.
                Assert.False(grid.AddObjectToGrid(new Rock(Vector3.Zero), start));
                Assert.False(grid.AddObjectToGrid(new Rock(Vector3.Zero), end));
                List<Vector2> around = grid.GetEmptyNeighbors(start);
                // Filling all but one empty neighbour is allowed while one way out remains.
                for (int i = 0; i < around.Count - 1; i++)
                    Assert.True(grid.AddObjectToGrid(new Rock(Vector3.Zero), around[i]));
                // The last one would close the start in, so it is refused and that hex stays
                // empty.
                Assert.False(grid.AddObjectToGrid(new Rock(Vector3.Zero), around[around.Count - 1]));
                Assert.True(grid.IsLocationEmpty(around[around.Count - 1]));

                // Flyers take the air nodes by their number, 10 after 9.
                XElement air = XDocument.Load("XML/Levels/4.xml").Descendants("Level").Single();
                // The file's air nodes are replaced by ten made here, with ids 1 to 10 and x = 10
                // × id.
                air.Descendants("AirNode").Remove();
                air.Add(Enumerable.Range(1, 10).Select(i => new XElement("AirNode", new XAttribute("id", i), new XElement("x", i * 10), new XElement("y", 0), new XElement("z", 10))));
                // After the first entry the x values must rise from 10 to 100, so ids are ordered
                // as numbers, not as text, where 10 would sort before 2.
                Assert.Equal(Enumerable.Range(1, 10).Select(i => i * 10f), new HexGrid(air, Vector3.Zero, 6).airPath.Skip(1).Select(p => p.X));
            });
        }

        [Fact]
        public void LevelRunsItsWavesInOrderAndEachWaveSpawnsItsMobsInTheFilesOrder()
        {
            G.Run(() =>
            {
                Level level = G.LoadLevel(3);
                List<Wave> waves = Get<List<Wave>>(level, "waves");
                List<XElement> file = XDocument.Load("XML/Levels/3.xml").Descendants("Wave").ToList();
                // Waves are kept in ascending order of their i attribute, whatever their order in
                // the file.
                Assert.Equal(file.Select(w => (int)w.Attribute("i")).OrderBy(i => i), waves.Select(w => w.waveId));

                // The first wave's mobs reach the level one by one as their timers run out.
                HexGrid grid = Get<HexGrid>(level, "grid");
                List<Mob> mobs = Get<List<Mob>>(level, "mobs");
                // Each Update advances the timers by 50 ms, and the loop runs until wave 0 has
                // sent everything.
                Globals.gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50));
                while (!waves[0].done)
                    waves[0].Update(grid);
                // The expected order is the first wave's starts by index, and within each start
                // its mobs by index.
                IEnumerable<string> sent = file.Single(w => (int)w.Attribute("i") == 1).Elements("S").OrderBy(s => (int)s.Attribute("i"))
                    .SelectMany(s => s.Elements("m").OrderBy(m => (int)m.Attribute("i")).Select(m => m.Value));
                Assert.Equal(sent, mobs.Select(m => m.GetType().Name));
                // Each spawned mob is handed the start's current path.
                Assert.All(mobs, m => Assert.Equal(grid.starts[0].currentPath, m.PathNodes));

                // Out of order in the data: starts and mobs are still taken by their index.
                Wave shuffled = new Wave(XElement.Parse("<Wave i='9' t='100' b='5'><S i='2' t='0'><m i='2' t='0' b=''>Zoom</m><m i='1' t='0' b=''>Tinker</m></S>"
                    + "<S i='1' t='0'><m i='1' t='0' b=''>Grunt</m></S></Wave>"), Vector3.Zero, 1, null, null, null, null);
                // Start 1's Grunt comes first although listed last, then start 2's mobs by index,
                // with Tinker (1) before Zoom (2).
                Assert.Equal(new[] { "Grunt", "Tinker", "Zoom" }, shuffled.starts.SelectMany(s => s.items.Select(i => i.className)));
            });
        }

        [Fact]
        public void EveryMobALevelsWavesSendSpawnsOnThatLevelsGrid()
        {
            G.Run(() =>
            {
                var failures = new List<string>();
                PassObject none = o => { };
                // Shorter names sort first, then by name, so 2.xml comes before 10.xml.
                foreach (string file in Directory.GetFiles("XML/Levels", "*.xml").OrderBy(f => f.Length).ThenBy(f => f))
                {
                    XElement level = XDocument.Load(file).Descendants("Level").Single();
                    HexGrid grid = new HexGrid(level, Vector3.Zero, 6);
                    // Each mob name is tried once per level, however often its waves send it.
                    foreach (string mob in level.Descendants("m").Select(m => m.Value).Distinct())
                    {
                        var spawned = new List<object>();
                        try
                        {
                            Globals.gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(1));
                            // One Update with a 1 ms step must hand exactly one object to
                            // spawned.Add, and that object must be a Mob.
                            new WaveItem(1, grid.spawnPos, 1, 0, "", mob, 1, spawned.Add, none, none, none).Update(grid);
                            Assert.IsAssignableFrom<Mob>(Assert.Single(spawned));
                        }
                        catch (Exception e)
                        {
                            // Failures are collected rather than thrown, so one run reports every
                            // level and mob that fails to spawn.
                            failures.Add(Path.GetFileName(file) + " " + mob + ": " + e.GetType().Name + " " + e.Message);
                        }
                    }
                }
                Assert.True(failures.Count == 0, string.Join("\n", failures));
            });
        }
    }
}
