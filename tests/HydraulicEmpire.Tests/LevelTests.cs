/*
 * Each test plays a real level in the one shared game. Inside OnSave with a save root, Enter goes
 * to the world map and loads a level through the fixture's LoadLevel, which waits for the loader
 * thread and steps three frames. It then removes the level's tutorials. Tests step frames, read
 * and write private fields by reflection with Get and Set from GameFixture, and assert on scrap,
 * lives, waves, the stored save and the screen states. Globals and GameGlobals carry over from
 * test to test, and the tests run one at a time, never in parallel.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>A level as GamePlay builds it, played through its own Update.</summary>
    [Collection("Game")]
    public class LevelTests : ScreenTests
    {
        public LevelTests(GameFixture g) : base(g) { }

        /// <summary>A level as the world map's Go starts it (level 1 with the Gatling gun), with its tutorials done.</summary>
        Level Enter(int id = 1, int difficulty = 1, params string[] towers)
        {
            EnterWorld();
            Level level = G.LoadLevel(id, difficulty, towers);
            // Both the list and activeTutorial are emptied, so no tutorial stays in progress once
            // the list is gone.
            Get<List<Tutorial>>(level, "tutorials").Clear();
            Set(level, "activeTutorial", null);
            return level;
        }

        /// <summary>Steps frames until the level is won or lost and its end screen has saved.</summary>
        WinScreen Ended(Level level)
        {
            G.Frames(() => Get<bool>(level, "win") || Get<bool>(level, "loss"), 600);
            // The flag is set during a frame; the extra frame lets the level act on it before
            // callers read the end screen and the stored save.
            G.Frame();
            return Get<WinScreen>(level, "winScreen");
        }

        [Fact]
        public void ALevelStartsWithItsGridStartTowerChosenTowersAbilitiesWavesKeeperAndScrap()
        {
            OnSave(SaveRoot(more: new[] { Improvement(1, 1, 1, "1", "StartingScrapImprovement", 0), Improvement(2, 2, 1, "1", "RangeImprovement", 0) }), () =>
            {
                Level level = Enter(5, 2, "3", "1");
                // The relative path resolves against the current directory, which the fixture set
                // to the game's output folder.
                XElement file = XDocument.Load("XML/Levels/5.xml").Descendants("Level").Single();
                HexGrid grid = Get<HexGrid>(level, "grid");
                // The spawn position must be the first node of the first start's path.
                Assert.Equal((grid.spawnPos.X, grid.spawnPos.Y), (grid.starts[0].currentPath[0].X, grid.starts[0].currentPath[0].Y));
                // Before anything is built, exactly one tower stands, and it occupies hex (2, 5).
                GridObject start = Assert.Single(Get<List<GridObject>>(level, "towers"));
                Assert.Same(start, grid.GetGridLocation(new Vector2(2, 5)).OccupiedBy);
                Assert.IsType<GatlingGun>(start);
                // The city's range improvement, level 1: 1 % more range, the same damage.
                Assert.Equal((1.01f, 1f), (((Tower)start).RangeModifier, ((Tower)start).DamageModifier));
                Assert.Equal(new[] { "PressureCannon", "GatlingGun" }, Get<List<TowerButton>>(level, "towerButtons").Select(b => Get<object>(b, "objectHolder")));
                Assert.Equal(4, Get<List<PurchaseButton>>(level, "abilityButtons").Count);
                Assert.Equal(file.Elements("Wave").Count(), Get<List<Wave>>(level, "waves").Count);
                // Builder.Pos is compared by distance, not for equality, so small float
                // differences still pass.
                Assert.InRange(Vector3.Distance(new Vector3(6, -15.588f, 0), Get<Builder>(level, "builder").Pos), 0, 0.1f);
                // A point in hex (0, 0) below the level of its centre, between two hexes of row 1.
                Vector3 upper = grid.GetWorldPos(new Vector2(0, 0)), left = grid.GetWorldPos(new Vector2(0, 1)), right = grid.GetWorldPos(new Vector2(1, 1));
                Assert.Equal(new Vector2(0, 0), grid.GetGridPos(new Vector3((left.X + right.X) / 2, left.Y + 0.45f * (upper.Y - left.Y), 0)));
                // 200 scrap and 2 % from the city's starting-scrap improvement.
                Assert.Equal((204f, 10, 2), (level.Scrap, Get<int>(level, "lives"), Get<int>(level, "difficulty")));
            });
        }

        [Fact]
        public void EscapePausesBehindTheBackMenuWhoseControlsContinueAndExitWork()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                BackMenu menu = Get<BackMenu>(level, "backMenu");
                Press(Keys.Escape);
                // BackMenu.Active and paused are ints here: 1 is open or paused, 0 is closed or
                // running.
                Assert.Equal((1, 1), (menu.Active, Get<int>(level, "paused")));
                level.ShowControlsMenu();
                Assert.True(Get<ControlsMenu>(level, "controlsMenu").active);
                Press(Keys.Escape);
                // Escape closes only the controls menu; the back menu stays open behind it.
                Assert.Equal((false, 1), (Get<ControlsMenu>(level, "controlsMenu").active, menu.Active));
                level.ContinueLevel();
                Assert.Equal((0, 0), (menu.Active, Get<int>(level, "paused")));

                // Space pauses without the back menu, and P turns on the path display.
                Press(Keys.Space);
                Assert.Equal(1, Get<int>(level, "paused"));
                Press(Keys.P);
                Assert.True(Get<bool>(level, "displayPath"));
                level.ExitLevel();
                Assert.Equal(1, PlayState);
            });
        }

        [Fact]
        public void WavesWaitForTheFirstSpendThenSpawnPayInterestAndBonusKillsPayAndALeakCostsALife()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                List<Wave> waves = Get<List<Wave>>(level, "waves");
                List<Mob> mobs = Get<List<Mob>>(level, "mobs");
                // Twenty frames with nothing spent: scrap stays at the starting 150, no mob spawns
                // and the first wave's timer has not moved.
                for (int i = 0; i < 20; i++)
                    G.Frame();
                Assert.Equal((150f, 0, 0), (level.Scrap, mobs.Count, waves[0].waveTimer.Timer));

                // Spending 10 leaves 140, which is the base of the interest worked out below.
                level.SpendScrap("10");
                G.Frames(() => mobs.Count > 0, 300);
                Mob grunt = Assert.IsType<Grunt>(Assert.Single(mobs));
                // Every 4 s: (140 + 15) * 1.1 % rounds to 2.
                G.Frames(() => Get<float>(level, "interestGained") > 0, 600);
                Assert.Equal(142f, level.Scrap);

                // A kill pays the Grunt's 8 scrap, the end of the wave its bonus of 15.
                grunt.TakeDamage(10000, 0, 0);
                // Setting the timer to its full length ends the wave on the next frame, so the
                // bonus is paid then: 142 + 8 + 15 = 165, and currentWave moves to 2.
                waves[0].waveTimer.SetTimer(TimeSpan.FromMilliseconds(waves[0].waveTimer.MSec));
                G.Frame();
                Assert.Equal((142f + 8 + 15, 2, 2), (level.Scrap, waves.Count, Get<int>(level, "currentWave")));

                // The next wave's first Grunt walks to the end of the path.
                G.Frames(() => mobs.Any(m => !m.Dead), 300);
                Mob walker = mobs.Single(m => !m.Dead);
                Vector3 end = walker.PathNodes.Last();
                // With its nodes cleared and moveTo at the end, the mob has reached the path's
                // end. Within 10 frames it must leave the list, and lives drop from 10 to 9.
                walker.PathNodes.Clear();
                walker.Pos = end;
                Set(walker, "moveTo", end);
                G.Frames(() => !mobs.Contains(walker), 10);
                Assert.Equal(9, Get<int>(level, "lives"));
            });
        }

        [Fact]
        public void TheKeeperBuildsAChosenGatlingBesideThePathAndItShootsTheGruntsThatPass()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                HexGrid grid = Get<HexGrid>(level, "grid");
                List<Mob> mobs = Get<List<Mob>>(level, "mobs");
                // A click on the hex, then on the ring's Gatling button.
                Set(level, "selectedGridLoc", grid.GetGridLocation(new Vector2(4, 4)));
                TowerButton gatling = Get<List<TowerButton>>(level, "towerButtons")[0];
                // The button is updated with the current scrap first, as a frame would do, before
                // its delegate runs.
                gatling.Update(Vector2.Zero, level.Scrap);
                gatling.CallDelegate();
                // The tower is built on loadTowerThread. Wait keeps pumping the UI-thread queue,
                // so content handed back from that thread can finish loading.
                G.Wait(() => Get<EndingThread>(level, "loadTowerThread").Done);
                Tower tower = (Tower)Assert.Single(Get<List<GridObject>>(level, "towersToConstruct"));
                // Until it is finished, the tower waits in towersToConstruct, then it moves into
                // towers.
                G.Frames(() => Get<List<GridObject>>(level, "towers").Contains(tower), 1500);

                // Buying the tower spent scrap, which is what lets the first wave start. The first
                // mob only counts as hit once its health drops below its maximum.
                G.Frames(() => mobs.Count > 0 && mobs[0].Health < mobs[0].MaxHealth, 1500);
                Assert.Same(mobs[0], tower.target);
                // Damage dealt by a tower leaves heroScore at 0.
                Assert.Equal(0, GameGlobals.heroScore);
            });
        }

        [Fact]
        public void TheTowerMenuUpgradesForScrapAndSellsForSeventyPercentFreeingTheHex()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter(5);
                Tower tower = (Tower)Get<List<GridObject>>(level, "towers")[0];
                TowerMenu menu = Get<TowerMenu>(level, "towerMenu");
                float scrap = level.Scrap;
                // The start tower of level 5, at hex (2, 5), has cost 60 so far.
                menu.OpenMenu(Vector2.Zero, tower.menuPacket);
                PurchaseButton upgrade = Get<List<PurchaseButton>>(menu, "buttons")[0];
                upgrade.Update(Vector2.Zero, level.Scrap);
                upgrade.CallDelegate();
                // A level-1 upgrade costs three quarters of the 60 paid so far.
                Assert.Equal((scrap - 45, 2, 105f), (level.Scrap, tower.Level, tower.TotalValue));

                // The menu is opened again so its packet reflects the upgraded tower.
                menu.OpenMenu(Vector2.Zero, tower.menuPacket);
                menu.SellTowerFunc(null);
                // Seventy percent of the 105 total is 73.5, and 74 comes back.
                Assert.Equal(scrap - 45 + 74, level.Scrap);
                Assert.Empty(Get<List<GridObject>>(level, "towers"));
                Assert.True(Get<HexGrid>(level, "grid").IsLocationEmpty(new Vector2(2, 5)));
            });
        }

        [Fact]
        public void TheKeepersBombAndTheBombLaunchersShellHurtTheMobsNearestTheBlastMost()
        {
            OnSave(SaveRoot(), () =>
            {
                Enter();
                foreach (Func<Mob, Projectile> blast in new Func<Mob, Projectile>[] {
                    hit => new BombStationary(Vector3.Zero, 20, 10, 1, null),
                    hit => new Bomb(Vector3.Zero, hit, 20, 10, 1, null) })
                {
                    // Grunts at x = 0, 1 and 8. The one at 0 is the one hit, the one at 1 stands
                    // beside the blast, and the one at 8 is farthest from it.
                    List<Mob> mobs = new[] { 0f, 1, 8 }.Select(x => (Mob)new Grunt(new Vector3(x, 0, 0), 1, 1, null, null, null, null)).ToList();
                    Projectile bomb = blast(mobs[0]);
                    // BombStationary takes the hit mob in DoDamage, while Bomb was given it in its
                    // constructor.
                    if (bomb is BombStationary placed)
                        placed.DoDamage(mobs, mobs[0]);
                    else
                        bomb.DoDamage(mobs);
                    Assert.True(mobs[1].Health < mobs[2].Health, bomb.GetType().Name + ": the mob beside the blast lost less than the one at its edge");
                }
            });
        }

        [Fact]
        public void TheKeeperSnipesAMobForManaAttacksItWhenOrderedAndWalksWhereSent()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                Builder keeper = Get<Builder>(level, "builder");
                List<Mob> mobs = Get<List<Mob>>(level, "mobs");
                // Spending 0 still counts as the first spend, so the wave comes and scrap does not
                // change.
                level.SpendScrap("0");
                G.Frames(() => mobs.Count > 0, 300);
                Mob grunt = mobs[0];

                // As a click on a mob with Snipe picked orders it: 22-35 damage for 27 of the 100 mana.
                float health = grunt.Health;
                keeper.AddAction(new UnitAction("Snipe", 1));
                keeper.abilityTarget = grunt;
                G.Frames(() => grunt.Health < health, 300);
                Assert.InRange(health - grunt.Health, 20, 35);
                // 100 minus 27 is 73; the range up to 76 allows for mana regained in the frames
                // that pass.
                Assert.InRange(keeper.CurrentMana, 73, 76);

                // As a right-click on a mob orders it.
                health = grunt.Health;
                keeper.AddAction(new UnitAction("AttackTarget", 1));
                keeper.Target = grunt;
                G.Frames(() => grunt.Health < health, 600);

                // As a right-click on the ground orders it.
                Vector3 to = Get<HexGrid>(level, "grid").GetWorldPos(new Vector2(6, 6));
                keeper.MoveTo = to;
                // The earlier attack order is cleared so that the move is the action that runs.
                keeper.actions.Clear();
                keeper.AddAction(new UnitAction("MoveToLocation", 1));
                keeper.Repath(new Vector2(to.X, to.Y));
                // Arrival is checked in x and y only, within one unit of the target hex's world
                // position.
                G.Frames(() => Vector2.Distance(new Vector2(keeper.Pos.X, keeper.Pos.Y), new Vector2(to.X, to.Y)) < 1, 900);

                // A route that lands after the keeper was stopped, here by building, is dropped.
                Vector3 before = Get<HexGrid>(level, "grid").GetWorldPos(new Vector2(2, 2));
                keeper.RunBuildAnimation();
                keeper.RepathRunThread(new Vector2(before.X, before.Y));
                Assert.Equal(keeper.Pos, keeper.MoveTo);
            });
        }

        [Fact]
        public void ClearingEveryWaveWinsSavesTheScoreAndCoresPostsItAndContinueReturnsToTheMap()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                // With no waves left, the level can be won on its first frames.
                Get<List<Wave>>(level, "waves").Clear();
                WinScreen end = Ended(level);

                Assert.True(Get<bool>(level, "win"));
                // Ten lives: 50000 plus the scrap left, under the map's 50500: the 1-star base plus 3 for the lives.
                int score = 5000 * 10 + (int)level.Scrap;
                XElement saved = Stored();
                XElement lvl = saved.Descendants("Lvl").Single(l => (string)l.Attribute("id") == "1");
                Assert.Equal((score.ToString(), "4"), (lvl.Element("score").Value, lvl.Element("stars").Value));
                // Compared as the float's string form: 100 + 9 + 1 + 6 = 116.
                Assert.Equal((100 + 9 + 1 + 4 * 1.5f).ToString(), saved.Element("researchPoints").Value);
                Assert.True(G.Granted("BEAT_LEVEL_1"));
                // The post reaches the score server through http_proxy on another thread, so Wait
                // polls its log for up to 20 s.
                G.Wait(() => G.Logged("post-scores"));

                end.ConfirmClick();
                Assert.Equal(1, PlayState);
                // ConfirmClick returns to play state 1 with the world map in mapState 1.
                Assert.Equal(1, Get<int>(World, "mapState"));
            });
        }

        [Fact]
        public void LosingTheLastLifeShowsDefeatKeepsTheScoreAndReplayStartsTheLevelAgain()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                // No lives left makes the level lost on the next frames.
                Set(level, "lives", 0);
                WinScreen end = Ended(level);

                Assert.Equal((true, false, false), (Get<bool>(level, "loss"), Get<bool>(level, "win"), end.win));
                XElement lvl = Stored().Descendants("Lvl").Single(l => (string)l.Attribute("id") == "1");
                // A loss leaves the level's stored score at 900.
                Assert.Equal("900", lvl.Element("score").Value);

                end.ReloadLevel();
                // ReloadLevel builds the level again behind the load screen, so Wait serves the
                // loader until the screen is done.
                G.Wait(() => !Globals.loadScreen.Loading, 120);
                Level again = Get<Level>(Play, "level");
                Assert.NotSame(level, again);
                // The new level runs in play state 2, has id 1 and starts again with 10 lives.
                Assert.Equal((2, 1, 10), (PlayState, Get<int>(again, "id"), Get<int>(again, "lives")));
            });
        }

        [Fact]
        public void AWinThatLevelsTheKeeperUpOffersTheTalentTree()
        {
            OnSave(SaveRoot(), () =>
            {
                Level level = Enter();
                // This much experience is enough for a level-up on winning.
                Set(level, "totalExp", 5000f);
                Get<List<Wave>>(level, "waves").Clear();
                WinScreen end = Ended(level);
                Assert.True(end.levelUp);
                Assert.True(GameGlobals.save.heroLevel > 1);

                // The end screen's ShowTalentTree delegate is called as its button would call it,
                // with the win flag. It leads to the city screen on cityState 3.
                Get<PassObject>(end, "ShowTalentTree")(end.win);
                Assert.Equal(1, PlayState);
                Assert.Equal((2, 3), (Get<int>(World, "mapState"), Get<CityScreen>(World, "city").cityState));
            });
        }
    }
}
