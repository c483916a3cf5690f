/*
 * Drives the city screen, its factory and the keeper's talent tree on a seeded save, checking both
 * the live objects and what is written back. OnSave runs each body against a save built from a
 * SaveRoot element. StoredImprovements and StoredTalents flatten the written XML so that one
 * string compare checks every field. Cores are the save's researchPoints, so each cost shows as a
 * drop in Cores and in the stored cores value together.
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
    /// <summary>The city, its factory and the keeper's talent tree, paid with cores and points.</summary>
    [Collection("Game")]
    public class CityTests : ScreenTests
    {
        public CityTests(GameFixture g) : base(g) { }

        /// <summary>
        /// Read live from the global save rather than from the written XML, so it shows the
        /// in-memory balance.
        /// </summary>
        float Cores => GameGlobals.save.researchPoints;

        /// <summary>The stored improvements as class/type/parent/level at x,y, and the stored cores.</summary>
        string StoredImprovements()
        {
            XElement root = Stored();
            // Each Improvement becomes class/type/parent/level@x,y, e.g.
            // DamageImprovement/1/0/1@1,2; with none left the join is empty and the string starts
            // with a space, as in " cores=55".
            return string.Join(" ", root.Elements("Improvement").Select(i => i.Element("class").Value + "/" + i.Element("type").Value + "/"
                + i.Element("parent").Value + "/" + i.Element("level").Value + "@" + i.Element("GridPos").Element("x").Value + "," + i.Element("GridPos").Element("y").Value))
                + " cores=" + root.Element("researchPoints").Value;
        }

        [Fact]
        public void CityBuildsAnImprovementForCoresThenUpgradesAndSellsItSavingEachStep()
        {
            XElement root = SaveRoot(100);
            // Drops the seeded save's last tutorial entry; after entering the city, 31 must still
            // be among the completed ones.
            root.Element("Tutorials").Elements().Last().Remove();
            OnSave(root, () =>
            {
                CityScreen city = EnterCity();
                Assert.Equal((int)CityStates.CityMenu, city.cityState);
                Assert.Contains("31", GameGlobals.save.tutorialsCompleted);

                // A click on an empty hex, then on the tower-damage button (20 cores).
                HexGrid grid = Get<HexGrid>(city, "grid");
                // The selection is set directly instead of clicking a hex; the menu's option 0
                // then builds on that location.
                Set(city, "selectedLoc", grid.GetGridLocation(new Vector2(1, 2)));
                Click(Option(Get<object>(city, "towerSelectMenu"), 0));
                ImprovementObject built = Assert.Single(city.improvements);
                Assert.Same(built, grid.GetGridLocation(new Vector2(1, 2)).OccupiedBy);
                // The 100 seeded cores minus 20 for the build leave 80, and the build is written
                // to the save at once.
                Assert.Equal(80f, Cores);
                Assert.Equal("DamageImprovement/1/0/1@1,2 cores=80", StoredImprovements());

                // A click on it opens its menu: upgrade (40 cores at level 1), then sell (15 back).
                FactoryUpgradeInfoMenu menu = Get<FactoryUpgradeInfoMenu>(city, "upgradeInfoMenu");
                menu.LoadOptions(built);
                menu.Open();
                Click(Option(menu, 0));
                // Option 0 upgrades from level 1 to 2 for 40 cores: 80 - 40 = 40.
                Assert.Equal("DamageImprovement/1/0/2@1,2 cores=40", StoredImprovements());
                Click(Option(menu, 1));
                Assert.Empty(city.improvements);
                Assert.Null(grid.GetGridLocation(new Vector2(1, 2)).OccupiedBy);
                // Selling frees the hex and refunds 15: 40 + 15 = 55.
                Assert.Equal(" cores=55", StoredImprovements());

                Get<Button2d>(city, "backBtn").CallDelegate();
                // Back leaves the city for the world map, whose mapState is then 1.
                Assert.Equal(1, Get<int>(World, "mapState"));
            });
        }

        FactoryScreen EnterFactory(CityScreen city)
        {
            // One frame is run after the click before the factory state is checked.
            city.FactoryClick(null);
            G.Frame();
            Assert.Equal((int)CityStates.Factory, city.cityState);
            return Get<FactoryScreen>(city, "factoryScreen");
        }

        [Fact]
        public void FactorySetsACrateThenBuysAndUpgradesAMachineBesideItForCoresSavingThem()
        {
            OnSave(SaveRoot(100), () =>
            {
                CityScreen city = EnterCity();
                FactoryScreen factory = EnterFactory(city);
                HexGrid grid = Get<HexGrid>(factory, "grid");
                Set(factory, "selectedLoc", grid.GetGridLocation(new Vector2(3, 3)));
                Click(Option(Get<object>(factory, "towerSelectMenu"), 0));
                ImprovementObject crate = Assert.Single(factory.improvements);
                // Setting the crate costs nothing: the cores stay at 100.
                Assert.Equal("GatlingGunImprovement/2/0/1@3,3 cores=100", StoredImprovements());

                // A click on the crate offers its tower's upgrades; the first costs 20.
                var upgrades = Get<FactoryUpgradeSelectionMenu>(factory, "upgradeSelectMenu");
                upgrades.LoadOptions(crate);
                upgrades.Open();
                // Option 0 places a machine for the crate's tower on a free neighbouring hex for
                // 20 cores: 100 - 20 = 80.
                Click(Option(upgrades, 0));
                ImprovementObject machine = factory.improvements[1];
                // The machine points at the crate by its id and belongs to tower 1.
                Assert.Equal((crate.id, "1"), (machine.parent, machine.towerId));
                Assert.Contains(machine.gridLoc, grid.GetNeighbors(crate.gridLoc));
                Assert.Same(machine, grid.GetGridLocation(machine.gridLoc).OccupiedBy);
                Assert.Equal(80f, Cores);

                var info = Get<FactoryUpgradeInfoMenu>(factory, "upgradeInfoMenu");
                info.LoadOptions(machine);
                info.Open();
                Click(Option(info, 0));
                // Upgrading the machine to level 2 costs 40: 80 - 40 = 40.
                Assert.Equal(40f, Cores);
                Assert.Equal("GatlingGunImprovement/2/0/1@3,3 FactoryDamageImprovement/3/" + crate.id + "/2@" + machine.gridLoc.X + "," + machine.gridLoc.Y + " cores=40",
                    StoredImprovements());

                Get<Button2d>(factory, "backBtn").CallDelegate();
                Assert.Equal((int)CityStates.CityMenu, city.cityState);
            });
        }

        [Fact]
        public void FactoryRefusesToSellANodeThatHasChildrenKeepingTheCoresAndSellsFromTheLeavesUp()
        {
            // Fifty cores and three improvements on row 3: a crate and two machines chained below
            // it, so the crate and the middle machine each have a child.
            OnSave(SaveRoot(50, 0, 0, Improvement(1, 3, 3, "2", "GatlingGunImprovement", 0), Improvement(2, 4, 3, "3", "FactoryDamageImprovement", 1),
                Improvement(3, 5, 3, "3", "FactoryRangeImprovement", 2)), () =>
            {
                FactoryScreen factory = EnterFactory(EnterCity());
                ImprovementObject crate = factory.FindImprovement("1"), middle = factory.FindImprovement("2"), leaf = factory.FindImprovement("3");
                Assert.Equal(("1", "1"), (middle.towerId, leaf.towerId));
                var crateMenu = Get<FactoryTowerInfoMenu>(factory, "towerInfoMenu");
                var machineMenu = Get<FactoryUpgradeInfoMenu>(factory, "upgradeInfoMenu");
                void Sell(ImprovementObject node)
                {
                    // A crate's sell button is free, a machine's pays 15.
                    if (node == crate) { crateMenu.LoadOptions(node); crateMenu.Open(); Click(Option(crateMenu, 0)); }
                    else { machineMenu.LoadOptions(node); machineMenu.Open(); Click(Option(machineMenu, 1)); }
                }

                string stored = StoredImprovements();
                // The message count before selling; each refused sale must add exactly one
                // message.
                int messages = Globals.msgList.Count;
                Sell(middle);
                Sell(crate);
                // Both sales are refused: nothing is removed, no cores are paid and two messages
                // are added.
                Assert.Equal((3, 50f, messages + 2), (factory.improvements.Count, Cores, Globals.msgList.Count));
                // Nothing is rewritten to the save either.
                Assert.Equal(stored, StoredImprovements());

                Sell(leaf);
                Sell(middle);
                Sell(crate);
                Assert.Empty(factory.improvements);
                // Selling from the leaf up works: 50 + 15 + 15 for the two machines + 0 for the
                // crate = 80.
                Assert.Equal(" cores=80", StoredImprovements());
            });
        }

        /// <summary>
        /// Rounded up so that the seeded exp reaches the level's total instead of falling just
        /// short of it.
        /// </summary>
        static float ExpForLevel(int level) => (float)Math.Ceiling(GameGlobals.save.calcTotalExpNeeded(level));

        [Fact]
        public void TalentTreeSpendsRefundsAndRespecsPointsAndLeavingSavesTheTalents()
        {
            OnSave(SaveRoot(0, ExpForLevel(3)), () =>
            {
                Talents talents = GameGlobals.save.heroTalents;
                // Hero level 3 brings 3 talent points.
                Assert.Equal(3, talents.TalentPoints);
                CityScreen city = EnterCity();
                Get<Button2d>(city, "talentTreeBtn").CallDelegate();
                G.Frame();
                Assert.Equal((int)CityStates.TalentTree, city.cityState);
                TalentTreeScreen tree = Get<TalentTreeScreen>(city, "talentScreen");
                string StoredTalents() => string.Join(",", Stored().Element("heroTalents").Elements("Talent").Select(t => t.Value));

                // Left-clicks: acid rain twice, grease once; a right-click takes grease's point back.
                Get<Button2d>(tree, "acidRain").CallDelegate();
                Get<Button2d>(tree, "acidRain").CallDelegate();
                Get<Button2d>(tree, "grease").CallDelegate();
                Assert.Equal((2, 1, 0), (talents.talents[0], talents.talents[1], talents.TalentPoints));
                // DecreaseTalent takes a one-based number: 2 is talents[1], grease, and its point
                // comes back.
                talents.DecreaseTalent(2);
                Assert.Equal((2, 0, 1), (talents.talents[0], talents.talents[1], talents.TalentPoints));
                Get<Button2d>(tree, "backBtn").CallDelegate();
                Assert.Equal((int)CityStates.CityMenu, city.cityState);
                // Leaving by Back writes all nine talents, with acid rain's 2 kept.
                Assert.Equal("2,0,0,0,0,0,0,0,0", StoredTalents());

                Get<Button2d>(city, "talentTreeBtn").CallDelegate();
                G.Frame();
                // Respec returns every spent point, so there are 3 points again.
                Get<Button2d>(tree, "respec").CallDelegate();
                Assert.Equal((0, 3), (talents.talents.Sum(), talents.TalentPoints));
                // Escape leaves the tree just as Back does, and the reset talents are saved.
                Press(Keys.Escape);
                Assert.Equal((int)CityStates.CityMenu, city.cityState);
                Assert.Equal("0,0,0,0,0,0,0,0,0", StoredTalents());
            });
        }

        [Fact]
        public void TalentsOpenInRowOrderStopAtFiveAndKeepThePointThatTheNextTalentRestsOn()
        {
            OnSave(SaveRoot(0, ExpForLevel(7)), () =>
            {
                Talents t = GameGlobals.save.heroTalents;
                (int, int, int, int, int) State() => (t.talents[0], t.talents[1], t.talents[2], t.talents[3], t.TalentPoints);
                // Talent 2 stays locked while talent 1 has no points, so this increase is refused
                // and all 7 points remain.
                t.IncreaseTalent(2);
                Assert.True(t.CheckLocked(2));
                Assert.Equal((0, 0, 0, 0, 7), State());
                // Six increases, but talent 1 stops at 5, which leaves 2 points.
                for (int i = 0; i < 6; i++)
                    t.IncreaseTalent(1);
                t.IncreaseTalent(2);
                t.IncreaseTalent(3);
                // Talents 2 and 3 take the last 2 points, so talent 4 has none left to take.
                t.IncreaseTalent(4);
                Assert.Equal((5, 1, 1, 0, 0), State());

                // Refused: talent 3 rests on talent 2's point.
                t.DecreaseTalent(2);
                Assert.Equal((5, 1, 1, 0, 0), State());
                t.DecreaseTalent(3);
                t.DecreaseTalent(2);
                t.DecreaseTalent(1);
                // Removing from the top down works: talent 3, then talent 2, then one of talent
                // 1's five, which gives back 3 points.
                Assert.Equal((4, 0, 0, 0, 3), State());
            });
        }
    }
}
