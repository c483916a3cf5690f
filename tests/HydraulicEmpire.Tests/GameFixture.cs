using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using Hydraulic_Empire;
using Microsoft.Xna.Framework;
using Object2d;
using Path = System.IO.Path;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HydraulicEmpire.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// One game for the whole run, started as Program starts it: its own output folder as working
    /// directory, a fresh application-data folder, the score server stand-in behind http_proxy, and
    /// frames stepped on one thread (the GL context and MonoGame's UI-thread queue live there).
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public string GameDir, ConfigHome, ScoreData;
        public Main Game;
        public readonly List<string> ServerLog = new List<string>();

        readonly List<Process> started = new List<Process>();
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        Thread thread;
        string temp, achievements;
        byte[] achievementsBefore;
        static readonly MethodInfo runQueuedActions = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);

        [DllImport("libc", SetLastError = true)]
        static extern int setenv(string name, string value, int overwrite);

        /// <summary>Native code (SDL, OpenAL) reads the C environment, .NET its own copy: set both.</summary>
        static void SetEnv(string name, string value)
        {
            Environment.SetEnvironmentVariable(name, value);
            setenv(name, value, 1);
        }

        public GameFixture()
        {
            try
            {
                Start();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        void Start()
        {
            // tests/HydraulicEmpire.Tests/bin/<Config>/net10.0/ → the game's bin/<Config>/net10.0/
            DirectoryInfo testOut = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/'));
            string config = testOut.Parent.Name;
            DirectoryInfo root = testOut;
            while (!File.Exists(Path.Combine(root.FullName, "HydraulicEmpire.sln")))
                root = root.Parent;
            GameDir = Path.Combine(root.FullName, "001_HydraulicEmpire", "bin", config, "net10.0");
            string server = Path.Combine(root.FullName, "stubs", "ScoreServer", "bin", config, "net10.0", "ScoreServer.dll");

            temp = Directory.CreateTempSubdirectory("he-tests-").FullName;
            // Environment.GetFolderPath answers "" for a folder that does not exist, and the game
            // would then write under "/Hydraulic Empire".
            ConfigHome = Directory.CreateDirectory(Path.Combine(temp, "config")).FullName;
            ScoreData = Path.Combine(temp, "scores.xml");
            SetEnv("XDG_CONFIG_HOME", ConfigHome);
            SetEnv("ALSOFT_DRIVERS", "null");
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                SetEnv("DISPLAY", ":" + StartXvfb());

            // Two players on the board of level 3, difficulty 2, for the high-score list.
            new XDocument(new XElement("ScoreServerData", new XAttribute("version", 1), new XAttribute("nextUserId", 3),
                new XElement("User", new XAttribute("id", 1), new XAttribute("type", "Steam"), new XAttribute("created", "2025-01-01T00:00:00Z"), "alice"),
                new XElement("User", new XAttribute("id", 2), new XAttribute("type", "Steam"), new XAttribute("created", "2025-01-01T00:00:00Z"), "bob"),
                new XElement("Score", new XAttribute("seq", 1), new XAttribute("user", 2), new XAttribute("level", 3), new XAttribute("difficulty", 2),
                    new XAttribute("score", 500), new XAttribute("stars", 2), new XAttribute("posted", "2025-01-01T00:00:00Z"), ""),
                new XElement("Score", new XAttribute("seq", 2), new XAttribute("user", 1), new XAttribute("level", 3), new XAttribute("difficulty", 2),
                    new XAttribute("score", 900), new XAttribute("stars", 3), new XAttribute("posted", "2025-01-01T00:00:00Z"), ""))).Save(ScoreData);
            SetEnv("http_proxy", "http://127.0.0.1:" + StartScoreServer(server));

            // The Steamworks stand-in keeps achievements in the working directory: start from
            // none, and put back what was there at the end.
            achievements = Path.Combine(GameDir, "steam_achievements.txt");
            achievementsBefore = File.Exists(achievements) ? File.ReadAllBytes(achievements) : null;
            File.Delete(achievements);
            Directory.SetCurrentDirectory(GameDir);

            thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true, Name = "game" };
            thread.Start();
            Run(() =>
            {
                // Content comes from the game's folder, but an absolute Content.RootDirectory does
                // not work: MonoGame's ContentManager.OpenStream opens a rooted path with
                // File.OpenRead as it is, so the game's "2d\\Cursors\\hand" names keep their
                // backslashes; only the relative path through TitleContainer turns them into '/'.
                // TitleContainer resolves it against its Location (the base directory): point that
                // at the game's folder and keep the game's own RootDirectory "Content".
                typeof(TitleContainer).GetProperty("Location", BindingFlags.NonPublic | BindingFlags.Static)
                    .SetValue(null, GameDir);
                Game = new Main();
                Game.Exiting += (s, e) => { ExitRequests++; e.Cancel = true; };
                Frames(() => Get<Intro2d>(Game, "intro") is Intro2d intro && intro.Finished, 2000);
                IntroTime = Globals.gameTime.TotalGameTime;
                StateAfterIntro = Globals.GameState;
                // Its loader thread hands content to this thread: serve it between frames.
                Wait(() => Get<bool>(Game, "bulkLoadDone"), 300);
            });
        }

        /// <summary>Game time when the intro had finished, and the game state then.</summary>
        public TimeSpan IntroTime;
        public int StateAfterIntro;
        /// <summary>Times the game asked to exit; the fixture cancels them, the run goes on.</summary>
        public int ExitRequests;

        /// <summary>Runs on the game thread and waits; exceptions come back to the caller.</summary>
        public void Run(Action action)
        {
            var done = new ManualResetEventSlim();
            Exception error = null;
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// One frame as the game loop runs it. Game.RunOneFrame initialises on its first call and
        /// ticks, but unlike SdlGamePlatform.RunLoop it does not run MonoGame's queue of work other
        /// threads hand to the UI thread (Threading.Run): without that, content the game's
        /// loader threads load never finishes.
        /// </summary>
        public void Frame()
        {
            Game.RunOneFrame();
            Pump();
        }

        /// <summary>Runs the work other threads queued for the UI thread.</summary>
        public void Pump()
        {
            runQueuedActions.Invoke(null, null);
        }

        /// <summary>Steps frames until the condition holds; fails after the given number of frames.</summary>
        public void Frames(Func<bool> until, int max)
        {
            for (int i = 0; !until(); i++)
            {
                Assert.True(i < max, "condition not reached in " + max + " frames");
                Frame();
            }
        }

        /// <summary>Waits for another thread (loader or web callback), serving its UI-thread work.</summary>
        public void Wait(Func<bool> until, int seconds = 20)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "condition not reached in " + seconds + " s");
                Pump();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Plays a level as the game starts one: GameState 1 (Play), then GamePlay.LoadLevel (by
        /// default on difficulty 1 with the Gatling tower, as the first run's story hands over)
        /// builds it on its loader thread behind the load screen. A few frames then update and draw it.
        /// </summary>
        internal Level LoadLevel(int id, int difficulty = 1, params string[] towers)
        {
            GamePlay gamePlay = Get<GamePlay>(Game, "gamePlay");
            Globals.GameState = (int)GameStates.GamePlayState;
            gamePlay.LoadLevel(new LevelStartInfo(id, difficulty, towers.Length > 0 ? towers.ToList() : new List<string> { "1" }));
            Wait(() => !Globals.loadScreen.Loading, 120);
            for (int i = 0; i < 3; i++)
                Frame();
            return Get<Level>(gamePlay, "level");
        }

        /// <summary>Whether the Steamworks stand-in has stored the achievement.</summary>
        public bool Granted(string name)
        {
            string file = Path.Combine(GameDir, "steam_achievements.txt");
            return File.Exists(file) && File.ReadAllLines(file).Contains(name);
        }

        /// <summary>Whether the score server has logged a request naming this.</summary>
        public bool Logged(string request)
        {
            lock (ServerLog)
                return ServerLog.Any(l => l.Contains(request));
        }

        /// <summary>
        /// Runs with the score server out of reach (a proxy nobody listens on), as the game runs
        /// offline: its requests then fail and change nothing.
        /// </summary>
        public static T Offline<T>(Func<T> action)
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            try { return action(); }
            finally { WebRequest.DefaultWebProxy = proxy; }
        }

        public static void Offline(Action action) => Offline(() => { action(); return 0; });

        /// <summary>The save of a slot as stored, decoded by Save's own decoder; null while unreadable.</summary>
        public XDocument Stored(int slot)
        {
            try { return XDocument.Parse(Save.BinaryToString(File.ReadAllText(Path.Combine(ConfigHome, "Hydraulic Empire", "XML", "SavedGames", slot.ToString())))); }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException || e is FormatException) { return null; }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target.GetType(), field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target.GetType(), field).SetValue(target, value);
        }

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(name);
        }

        string StartXvfb()
        {
            // Xvfb picks a free display itself and writes its number once it listens.
            var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1920x1080x24 -nolisten tcp")
            { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false });
            started.Add(xvfb);
            xvfb.BeginErrorReadLine();
            return xvfb.StandardOutput.ReadLine().Trim();
        }

        int StartScoreServer(string dll)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var ready = new ManualResetEventSlim();
            var server = new Process
            {
                StartInfo = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false },
            };
            foreach (string a in new[] { dll, "--port", port.ToString(), "--data", ScoreData })
                server.StartInfo.ArgumentList.Add(a);
            server.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                lock (ServerLog) ServerLog.Add(e.Data);
                if (e.Data.Contains("127.0.0.1:" + port)) ready.Set();
            };
            server.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (ServerLog) ServerLog.Add(e.Data); };
            server.Start();
            started.Add(server);
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            Assert.True(ready.Wait(TimeSpan.FromSeconds(30)), "score server did not start: " + string.Join("\n", ServerLog));
            return port;
        }

        public void Dispose()
        {
            if (Game != null)
                try { System.Threading.Tasks.Task.Run(() => Run(Game.Dispose)).Wait(TimeSpan.FromSeconds(10)); }
                catch (AggregateException) { }
            foreach (Process p in started)
            {
                try { p.Kill(); p.WaitForExit(5000); } catch (InvalidOperationException) { }
                p.Dispose();
            }
            work.CompleteAdding();
            if (achievementsBefore != null)
                File.WriteAllBytes(achievements, achievementsBefore);
            else if (achievements != null)
                File.Delete(achievements);
            if (temp != null)
                try { Directory.Delete(temp, true); } catch (IOException) { }
        }
    }
}
