/*
 * Plain record for one level result. It carries the username, user id, score, level, star count,
 * difficulty and an info string, all set together through the constructor. Every value except the
 * username is exposed through a property with both get and set.
 */
namespace Hydraulic_Empire
{
    public class ScorePacket
    {
        private int user;
        private int score;
        private int level;
        private int stars;
        private int difficulty;
        private string info;

        private string username;



        /// <summary>
        /// The arguments are stored as given, with no checks on range, sign or null.
        /// </summary>
        public ScorePacket(string USERNAME, int userId, int _score, int _level, int numOfStars, int _difficulty, string _info)
        {
            username = USERNAME;
            user = userId;
            score = _score;
            level = _level;
            stars = numOfStars;
            difficulty = _difficulty;
            info = _info;
        }

        public int User
        {
            get { return user; }
            set { user = value; }
        }
        public int Score
        {
            // The cast changes nothing, because score is already an int.
            get { return (int)score; }
            set { score = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public int Stars
        {
            get { return stars; }
            set { stars = value; }
        }
        public int Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }
        public string Info
        {
            get { return info; }
            set { info = value; }
        }

    }
}
