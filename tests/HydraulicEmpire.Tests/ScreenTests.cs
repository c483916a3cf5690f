using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;
using Path = System.IO.Path;

namespace HydraulicEmpire.Tests
{
    /// <summary>
    /// The screens as Main joins them: a test puts its own save in slot 1 and rebuilds the play
    /// shell on it as GraphicsShift does, starts on the main menu and steps frames; at the end the
    /// game's own save, its play shell and the main menu are back.
    /// </summary>
    [Collection("Game")]
    public abstract class ScreenTests
    {
        protected readonly GameFixture G;
        protected ScreenTests(GameFixture g) { G = g; }

        private protected MainMenu Menu => Get<MainMenu>(G.Game, "mainMenu");
        private protected GamePlay Play => Get<GamePlay>(G.Game, "gamePlay");
        private protected WorldMap World => Get<WorldMap>(Play, "world");
        protected int PlayState => Get<int>(Play, "playState");
        protected XElement Stored() => G.Stored(1).Root;
        protected string AppData(string file) => Path.Combine(G.ConfigHome, "Hydraulic Empire", "XML", file);

        /// <summary>A save as the game stores it; Tutorials 30 and 31 (the world map's) are done.</summary>
        protected static XElement SaveRoot(float cores = 100, float exp = 0, int intro = 0, params object[] more) =>
            new XElement("Root", new XElement("Completed", Lvl(1, 900)), new XElement("intro", intro),
                new XElement("researchPoints", cores), new XElement("heroExp", exp), new XElement("Towers", new XElement("tower", 1)),
                new XElement("Tutorials", new XElement("tutorial", 30), new XElement("tutorial", 31)), more);

        protected static XElement Lvl(int id, int score) =>
            new XElement("Lvl", new XAttribute("id", id), new XAttribute("diff", 1), new XElement("score", score), new XElement("stars", 3));

        protected static XElement Improvement(int id, int x, int y, string type, string cls, int parent) =>
            new XElement("Improvement", new XAttribute("id", id), new XElement("GridPos", new XElement("x", x), new XElement("y", y)),
                new XElement("class", cls), new XElement("level", 1), new XElement("type", type), new XElement("parent", parent));

        protected void OnSave(XElement root, Action body)
        {
            G.Run(() =>
            {
                string file = AppData("SavedGames/1");
                byte[] before = File.ReadAllBytes(file);
                Save saved = GameGlobals.save;
                try
                {
                    File.WriteAllText(file, Save.StringToBinary(root.ToString()));
                    GameGlobals.save = Offline(() => new Save(1));
                    Play.Resize();
                    Globals.GameState = (int)GameStates.MainMenuState;
                    G.Frame();
                    body();
                }
                finally
                {
                    // A level still being built on its thread finishes first.
                    for (var clock = System.Diagnostics.Stopwatch.StartNew(); Globals.loadScreen.Loading && clock.Elapsed.TotalSeconds < 120;)
                        G.Pump();
                    File.WriteAllBytes(file, before);
                    GameGlobals.save = saved;
                    Globals.msgList.Clear();
                    Globals.activeToolTip = null;
                    Globals.GameState = (int)GameStates.MainMenuState;
                    Play.Resize();
                    G.Frame();
                }
            });
        }

        private protected WorldMap EnterWorld()
        {
            Menu.PlayClick();
            G.Frame();
            Assert.Equal((1, 1), (Globals.GameState, PlayState));
            return World;
        }

        private protected CityScreen EnterCity()
        {
            EnterWorld().CityClick(null);
            G.Frame();
            return Get<CityScreen>(World, "city");
        }

        /// <summary>A click on a purchase button: it is updated with the cores, then pays and calls.</summary>
        protected static void Click(PurchaseButton button)
        {
            button.Update(Vector2.Zero, GameGlobals.save.researchPoints);
            button.CallDelegate();
        }

        protected static PurchaseButton Option(object menu, int i) => Get<List<PurchaseButton>>(menu, "optionList")[i];

        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly FieldInfo keys = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>A key held for one frame and let go for the next, through MonoGame's keyboard state.</summary>
        protected void Press(Keys key)
        {
            object platform = keys.GetValue(null);
            setKeys.Invoke(null, new object[] { new List<Keys> { key } });
            try { G.Frame(); }
            finally { setKeys.Invoke(null, new[] { platform }); }
            G.Frame();
        }
    }
}
