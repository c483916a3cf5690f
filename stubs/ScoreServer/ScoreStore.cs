/*
 * STAND-IN for the game's score/patch web server (scores.example, games.example), which cannot be
 * had. Its storage: one XML file, held in memory as it is and rewritten whole after each change.
 *
 *   <ScoreServerData version="1" nextUserId="3">
 *     <User id="1" type="Steam" created="2025-01-01T12:00:00.0000000Z">alice</User>
 *     <Score seq="1" user="1" level="3" difficulty="1" score="61000" stars="4"
 *            posted="2025-01-01T12:10:00.0000000Z">&lt;data&gt;...&lt;/data&gt;</Score>
 *   </ScoreServerData>
 *
 * A Score's text is the info string the game posted; every post is kept and the boards are
 * computed from the Score rows. Ids are never reused. Callers hold the lock on the store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ScoreServer
{
    public sealed class ScoreStore
    {
        public const int PageSize = 50;

        readonly string path;
        readonly XDocument doc;
        int nextUserId;
        long nextSeq;

        public ScoreStore(string path)
        {
            this.path = Path.GetFullPath(path);
            doc = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement("ScoreServerData", new XAttribute("version", 1), new XAttribute("nextUserId", 1)));
            int maxId = Users.Select(u => (int)u.Attribute("id")).DefaultIfEmpty().Max();
            nextUserId = Math.Max((int?)doc.Root.Attribute("nextUserId") ?? 1, maxId + 1);
            nextSeq = Scores.Select(s => (long)s.Attribute("seq")).DefaultIfEmpty().Max() + 1;
        }

        public string FilePath { get { return path; } }
        public IEnumerable<XElement> Users { get { return doc.Root.Elements("User"); } }
        public IEnumerable<XElement> Scores { get { return doc.Root.Elements("Score"); } }

        public XElement FindUser(int id)
        {
            return Users.FirstOrDefault(u => (int)u.Attribute("id") == id);
        }

        /// <summary>Hands out the next id; users are kept in id order ahead of the scores.</summary>
        public int CreateUser(string name, string type)
        {
            var user = new XElement("User", new XAttribute("id", nextUserId), new XAttribute("type", type),
                new XAttribute("created", DateTime.UtcNow.ToString("o")), name);
            XElement firstScore = doc.Root.Element("Score");
            if (firstScore != null)
                firstScore.AddBeforeSelf(user);
            else
                doc.Root.Add(user);
            doc.Root.SetAttributeValue("nextUserId", ++nextUserId);
            Save();
            return nextUserId - 1;
        }

        public void Rename(XElement user, string name)
        {
            if (name.Length > 0 && user.Value != name)
            {
                user.Value = name;
                Save();
            }
        }

        public void AddScore(int user, int level, int difficulty, int score, int stars, string info)
        {
            doc.Root.Add(new XElement("Score", new XAttribute("seq", nextSeq++), new XAttribute("user", user),
                new XAttribute("level", level), new XAttribute("difficulty", difficulty), new XAttribute("score", score),
                new XAttribute("stars", stars), new XAttribute("posted", DateTime.UtcNow.ToString("o")), info));
            Save();
        }

        /// <summary>
        /// One page of the board for a level and difficulty: each user's best score (its first
        /// post on a tie), highest first, equal scores in the order they were posted.
        /// </summary>
        public IEnumerable<(int User, string Name, int Score)> Page(int level, int difficulty, int page)
        {
            var names = Users.ToDictionary(u => (int)u.Attribute("id"), u => u.Value);
            return Scores
                .Where(s => (int)s.Attribute("level") == level && (int)s.Attribute("difficulty") == difficulty)
                .Where(s => names.ContainsKey((int)s.Attribute("user")))
                .GroupBy(s => (int)s.Attribute("user"))
                .Select(g => g.OrderByDescending(s => (int)s.Attribute("score")).ThenBy(s => (long)s.Attribute("seq")).First())
                .OrderByDescending(s => (int)s.Attribute("score")).ThenBy(s => (long)s.Attribute("seq"))
                .Where((s, i) => i / PageSize == page)
                .Select(s => ((int)s.Attribute("user"), names[(int)s.Attribute("user")], (int)s.Attribute("score")));
        }

        void Save()
        {
            File.WriteAllText(path + ".tmp", doc.Declaration + "\n" + doc); File.Move(path + ".tmp", path, true);   // via FILE.tmp
        }
    }
}
