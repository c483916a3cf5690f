/*
 * Drives the level and save code through the fixture to check the achievement flags. Loading a
 * level must reset them, and building a tower must clear noTowersBuilt. SaveLevelProgress must
 * grant level 1's no-towers achievement only for a win above difficulty 0 with that flag still
 * set. Both tests share GameGlobals.achievementFlags and the static granted set in SteamUserStats,
 * so each test sets that state up itself.
 */
using System.Collections.Generic;
using System.IO;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Object2d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;
using Path = System.IO.Path;

namespace HydraulicEmpire.Tests
{
    /// <summary>The achievement flags a level keeps and Save reads when it ends.</summary>
    [Collection("Game")]
    public class AchievementTests
    {
        readonly GameFixture G;
        public AchievementTests(GameFixture g) { G = g; }

        [Fact]
        public void LoadingALevelResetsTheFlagsAndBuildingATowerClearsNoTowersBuilt()
        {
            G.Run(() =>
            {
                // The flags are one shared global object; the next line gives every field a
                // non-default value, so the assertion after LoadLevel passes only if loading
                // resets all four.
                AchievementFlags flags = GameGlobals.achievementFlags;
                (flags.noTowersBuilt, flags.sniper, flags.heroKills, flags.waypointsReached) = (false, true, 7, 3);
                Level level = G.LoadLevel(1);
                Assert.Equal((true, false, 0, 0), (flags.noTowersBuilt, flags.sniper, flags.heroKills, flags.waypointsReached));

                // Click an empty hex, then the Gatling button of the ring that opens.
                HexGrid grid = Get<HexGrid>(level, "grid");
                Set(level, "selectedGridLoc", grid.GetGridLocation(new Vector2(4, 6)));
                TowerButton gatling = Get<List<TowerButton>>(level, "towerButtons")[0];
                // The scrap read before the click is the baseline for the price check at the end.
                float scrap = level.Scrap;
                gatling.Update(Vector2.Zero, scrap);
                gatling.CallDelegate();
                // The tower is loaded on loadTowerThread, so the assertions below wait for that
                // thread to report Done.
                G.Wait(() => Get<EndingThread>(level, "loadTowerThread").Done);

                Assert.False(flags.noTowersBuilt);
                GridObject tower = Assert.Single(Get<List<GridObject>>(level, "towersToConstruct"));
                Assert.Same(tower, grid.GetGridLocation(new Vector2(4, 6)).OccupiedBy);
                // The tower's price is already taken from the level's scrap once the tower sits in
                // towersToConstruct.
                Assert.Equal(scrap - tower.Price, level.Scrap);
            });
        }

        [Fact]
        public void BeatingLevel1AboveEasyWithoutBuildingATowerGrantsItsAchievement()
        {
            G.Run(() =>
            {
                AchievementFlags flags = GameGlobals.achievementFlags;
                Save save = GameGlobals.save;
                // None granted yet: other tests win levels too.
                ((SortedSet<string>)typeof(Steamworks.SteamUserStats).GetField("achievements", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
                // SetAchievement adds to a static set that StoreStats writes out whole and
                // RequestCurrentStats merges back from this file, so both the set and the file are
                // emptied.
                File.Delete(Path.Combine(G.GameDir, "steam_achievements.txt"));
                void Finish(int difficulty, bool win, bool noTowers)
                {
                    // Reset before each call so no flag left by the previous result leaks into the
                    // next one; only noTowersBuilt is then chosen.
                    flags.Reset();
                    flags.noTowersBuilt = noTowers;
                    save.SaveLevelProgress(1, 30000, 10, 10, 3, 100, 150, 0, 10, difficulty, win);
                }

                Finish(1, true, false);
                Assert.True(G.Granted("BEAT_LEVEL_1"));
                Assert.False(G.Granted("BEAT_LEVEL_1_NO_BUILT_TOWERS"));
                // Difficulty 0 and a loss must each withhold the achievement, even with no towers
                // built.
                Finish(0, true, true);
                Finish(1, false, true);
                Assert.False(G.Granted("BEAT_LEVEL_1_NO_BUILT_TOWERS"));
                Finish(2, true, true);
                Assert.True(G.Granted("BEAT_LEVEL_1_NO_BUILT_TOWERS"));
            });
        }
    }
}
