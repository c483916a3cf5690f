/*
 * Tests the game's requests to the score server that the fixture runs, whose data G.ScoreData
 * holds and which Server reads from disk on every call. The user id tests create saves in slots 31
 * to 33 and check the id in the stored save, in the server's User records and in the server log.
 * Two tests make the server unreachable or send a reply with no id, and require that a new Save
 * still finishes within 30 seconds with userId 0. The others check a level's high-score board and
 * the score posted when a level is won.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Hydraulic_Empire;
using Object2d;
using Xunit;
using static HydraulicEmpire.Tests.GameFixture;

namespace HydraulicEmpire.Tests
{
    /// <summary>The game's requests to the score server, answered by the stand-in.</summary>
    [Collection("Game")]
    public class ScoreServerTests
    {
        /// <summary>
        /// The fixture is used directly: these tests need no screens, and no save or settings file
        /// is restored.
        /// </summary>
        readonly GameFixture G;
        public ScoreServerTests(GameFixture g) { G = g; }

        XElement Server() => XDocument.Load(G.ScoreData).Root;

        [Fact]
        public void NewSaveGetsAUserIdFromTheServerKeepsItAndHasItValidated()
        {
            G.Run(() =>
            {
                Save save = new Save(31);
                Assert.True(save.userId > 0);
                XDocument stored = G.Stored(31);
                Assert.True(stored != null, "the stored save cannot be read back");
                Assert.Equal(new[] { save.userId.ToString() }, stored.Root.Elements("userId").Select(u => u.Value));
                XElement user = Server().Elements("User").Single(u => (int)u.Attribute("id") == save.userId);
                Assert.Equal((GameGlobals.username, "Steam"), (user.Value, (string)user.Attribute("type")));
                // The trailing space in the expected log line stops a longer id that starts with
                // the same digits from matching.
                G.Wait(() => G.Logged("validate-user.php -> 200 userId=" + save.userId + " "));

                // A second Save on the same slot must reuse the stored id and must not add another
                // User to the server.
                int users = Server().Elements("User").Count();
                Assert.Equal(save.userId, new Save(31).userId);
                Assert.Equal(users, Server().Elements("User").Count());
            });
        }

        [Fact]
        public void SaveTakesTheIdTheServerReissuesForAUserIdItDoesNotKnow()
        {
            G.Run(() =>
            {
                // Created offline, so slot 32 has no userId. Then a userId of 4242, which the
                // server has no User for, is added and passed to HandleSaveFormates, so that the
                // next load reads it.
                Save save = Offline(() => new Save(32));
                save.saveFile.Root.Add(new XElement("userId", 4242));
                save.HandleSaveFormates(save.saveFile);

                Save stale = new Save(32);
                // The wait ends when the load has replaced 4242 with a new id and that id is
                // stored in slot 32. The server records the new user with the type "reissued".
                G.Wait(() => stale.userId != 4242 && (int?)G.Stored(32)?.Root.Element("userId") == stale.userId);
                Assert.Equal("reissued", (string)Server().Elements("User").Single(u => (int)u.Attribute("id") == stale.userId).Attribute("type"));
            });
        }

        [Fact]
        public async Task ANewSaveStillLoadsWhenTheServerAnswersWithoutAUserId()
        {
            // A server that answers every request with an empty Root.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                    using (TcpClient client = await listener.AcceptTcpClientAsync())
                    {
                        NetworkStream stream = client.GetStream();
                        string request = "";
                        byte[] buffer = new byte[4096];
                        // Reads until the blank line after the headers and then until the body is
                        // as long as Content-Length. Substring(15) skips "Content-Length:", and a
                        // request without that header counts as having no body.
                        while (!request.Contains("\r\n\r\n") || request.Length - request.IndexOf("\r\n\r\n") - 4
                               < int.Parse(request.Split("\r\n").FirstOrDefault(h => h.StartsWith("Content-Length:"))?.Substring(15) ?? "0"))
                            request += Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer));
                        // The body "<Root/>" is exactly 7 bytes, which matches the Content-Length
                        // header.
                        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 7\r\nConnection: close\r\n\r\n<Root/>");
                        await stream.WriteAsync(answer);
                    }
            });
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Changing the default proxy sends the game's requests that use it to the listener.
            // The old proxy is put back in the finally block.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            try
            {
                Task<Save> load = Task.Run(() => new Save(33));
                // WhenAny with a 30-second delay fails the test instead of hanging it if the Save
                // keeps waiting.
                Assert.True(await Task.WhenAny(load, Task.Delay(TimeSpan.FromSeconds(30))) == load, "the save still waits for a user id");
                Assert.Equal(0, (await load).userId);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                listener.Stop();
            }
        }

        [Fact]
        public void HighScoresListsALevelsBoardForTheChosenDifficulty()
        {
            G.Run(() =>
            {
                HighScores scores = new HighScores(3, "Level 3");
                // Difficulty 2 is chosen before Update starts the load. LoadRange reaching 1 means
                // the first range has arrived.
                scores.setDifficulty(2);
                scores.Update();
                G.Wait(() => Get<int>(scores, "LoadRange") == 1);
                ScrollBox box = Get<ScrollBox>(scores, "scrollBox");
                // Each row joins its fields with spaces, giving "rank. name score". With only two
                // scores on the board, the scroll bar must report that there is nothing more to
                // load.
                Assert.Equal(new[] { "1. alice 900", "2. bob 500" }, box.Entries.Select(e => string.Join(" ", e)));
                Assert.True(box.scrollBar.noMoreToLoad);
            });
        }

        [Fact]
        public void WinningALevelPostsItsScore()
        {
            G.Run(() =>
            {
                Save save = GameGlobals.save;
                save.SaveLevelProgress(6, 4321, 0, 0, 2, 100, 150, 0, 7, 3, true);
                // The posted score is matched on level 6 and score 4321, so other scores already
                // on the server do not interfere.
                XElement Posted() => Server().Elements("Score").SingleOrDefault(s => (int)s.Attribute("level") == 6 && (int)s.Attribute("score") == 4321);
                G.Wait(() => Posted() != null);
                XElement posted = Posted();
                // The posted record must carry the save's user id, difficulty 3 and stars 2, and
                // lives 7 must appear in its body.
                Assert.Equal((save.userId, 3, 2), ((int)posted.Attribute("user"), (int)posted.Attribute("difficulty"), (int)posted.Attribute("stars")));
                Assert.Contains("<lives>7</lives>", posted.Value);
            });
        }

        [Fact]
        public void SaveStillLoadsWhenTheScoreServerCannotBeReached()
        {
            Save save = Offline(() =>
            {
                // The Save runs on its own task so that a wait that never ends fails after 30
                // seconds instead of blocking.
                Task<Save> load = Task.Run(() => new Save(33));
                Assert.True(load.Wait(TimeSpan.FromSeconds(30)), "Save waits for a user id for ever");
                return load.Result;
            });
            Assert.Equal(0, save.userId);
            // Without a server, the save keeps userId 0 and stores no userId element.
            Assert.Empty(save.saveFile.Descendants("userId"));
        }
    }
}
