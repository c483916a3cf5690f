/*
 * STAND-IN for the game's score/patch web server (scores.example, games.example), which cannot be
 * had. Entry point:  ScoreServer [--port N] [--data FILE]
 * Port 8477 and scores.xml next to the program unless given. The game keeps its URLs and reaches
 * this server through http_proxy=http://127.0.0.1:N.
 */
using System;
using System.IO;
using System.Linq;

namespace ScoreServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8477;
            string data = Path.Combine(AppContext.BaseDirectory, "scores.xml");
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--data" && value != null)
                    data = value;
                else if (args[i] != "--port" || !int.TryParse(value, out port))
                {
                    Console.Error.WriteLine("usage: ScoreServer [--port N] [--data FILE]");
                    return 1;
                }
            }
            ScoreStore store;
            try
            {
                store = new ScoreStore(data);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ScoreServer: cannot read " + data + " (left as it is): " + e.Message);
                return 2;
            }
            Console.WriteLine("data file: " + store.FilePath + " (" + store.Users.Count() + " users, "
                + store.Scores.Count() + " scores)");
            HttpServer.Run(port, new Endpoints(store));
            return 0;
        }
    }
}
