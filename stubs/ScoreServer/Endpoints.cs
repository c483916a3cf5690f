/*
 * STAND-IN for the game's score/patch web server (scores.example, games.example), which cannot be
 * had. The four endpoints the game reaches, chosen by the path's file name. Each request body is
 * the raw XML the game builds, <Root><Entry>...</Entry></Root>; each answer is a <Root> document
 * with the elements the game reads (Save.cs, HighScores.cs):
 *
 *   get-user.php       Request=userId, RequestUser, Type  ->  <id>N</id>, a new id (0 if Request
 *                      is not userId)
 *   validate-user.php  userId, userName  ->  <result>1</result><id>N</id> if N was handed out (the
 *                      name is updated); <result>3</result><id>M</id> if N > 0 never was: the game
 *                      takes the new id M; <result>2</result><id>0</id> if N <= 0
 *   post-scores.php    userid, score, level, stars, difficulty, info  ->  <Result>1</Result> stored,
 *                      <Result>0</Result><message>...</message> not stored
 *   get-scores.php     id, level, difficulty, minrange (page)  ->  <Entry><id/><name/><score/></Entry>
 *                      for ranks 50*page+1 .. 50*page+50, best first
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ScoreServer
{
    public sealed class Endpoints
    {
        readonly ScoreStore store;

        public Endpoints(ScoreStore store)
        {
            this.store = store;
        }

        /// <summary>Returns the status, the answer body and a note for the log line.</summary>
        public (int, string, string) Handle(string method, string file, byte[] body)
        {
            Func<XElement, object[]> endpoint = file switch
            {
                "get-user.php" => GetUser,
                "validate-user.php" => ValidateUser,
                "post-scores.php" => PostScores,
                "get-scores.php" => GetScores,
                _ => null,
            };
            if (endpoint == null)
                return (404, "no such endpoint: " + file + "\n", "");
            if (method != "POST")
                return (405, method + " not allowed, the game POSTs\n", "");
            XDocument doc;
            try
            {
                doc = XDocument.Parse(Encoding.UTF8.GetString(body));
            }
            catch (XmlException e)
            {
                return (400, "body is not XML: " + e.Message + "\n", e.Message);
            }
            XElement entry = doc.Descendants("Entry").FirstOrDefault() ?? doc.Root;
            XElement root;
            lock (store)
                root = new XElement("Root", endpoint(entry));
            // Log: the request's fields but the long info, then the answer (or its entry count).
            string note = string.Join(" ", entry.Elements().Where(e => e.Name != "info").Select(e => e.Name + "=" + e.Value.Trim()))
                + " -> " + (file == "get-scores.php" ? root.Elements("Entry").Count() + " entries" : string.Concat(root.Nodes()));
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + root.ToString(SaveOptions.DisableFormatting) + "\n";
            return (200, xml, note);
        }

        object[] GetUser(XElement entry)
        {
            if (Field(entry, "Request") != "userId")
                return new object[] { new XElement("id", 0), new XElement("message", "Request must be userId") };
            int id = store.CreateUser(Field(entry, "RequestUser") ?? "", Field(entry, "Type") ?? "");
            return new object[] { new XElement("id", id) };
        }

        object[] ValidateUser(XElement entry)
        {
            string name = Field(entry, "userName") ?? "";
            if (!TryInt(Field(entry, "userId"), out int id) || id <= 0)
                return new object[] { new XElement("result", 2), new XElement("id", 0) };
            XElement user = store.FindUser(id);
            if (user == null)
                return new object[] { new XElement("result", 3), new XElement("id", store.CreateUser(name, "reissued")) };
            store.Rename(user, name);
            return new object[] { new XElement("result", 1), new XElement("id", id) };
        }

        object[] PostScores(XElement entry)
        {
            string[] names = { "userid", "score", "level", "stars", "difficulty" };
            var v = new int[names.Length];
            for (int i = 0; i < names.Length; i++)
                if (!TryInt(Field(entry, names[i]), out v[i]))
                    return new object[] { new XElement("Result", 0),
                        new XElement("message", names[i] + " missing or not an integer") };
            if (store.FindUser(v[0]) == null)
                return new object[] { new XElement("Result", 0), new XElement("message", "unknown userid") };
            store.AddScore(v[0], v[2], v[4], v[1], v[3], Field(entry, "info") ?? "");
            return new object[] { new XElement("Result", 1) };
        }

        object[] GetScores(XElement entry)
        {
            string pageText = Field(entry, "minrange");
            if (!TryInt(Field(entry, "level"), out int level) || !TryInt(Field(entry, "difficulty"), out int difficulty))
                return new object[] { new XElement("message", "level and difficulty must be integers") };
            int page = pageText == null ? 0 : TryInt(pageText, out int p) ? p : -1;
            return store.Page(level, difficulty, page).Select(r => new XElement("Entry",
                new XElement("id", r.User),
                new XElement("name", r.Name.Length > 0 ? r.Name : "Player " + r.User),
                new XElement("score", r.Score))).ToArray();
        }

        static string Field(XElement entry, string name)
        {
            return entry.Element(name)?.Value.Trim();
        }

        static bool TryInt(string text, out int value)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}
