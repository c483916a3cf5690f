/*
 * Holds one entry in a score list, a name, score and user id, and draws it on the row given by its
 * position.
 */
using Microsoft.Xna.Framework;
using Object2d;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class Score
    {
        public int score;
        public int userID;
        protected int position;
        public string name;

        public Score(int _score, int _position, int USER, string NAME)
        {
            score = _score;
            position = _position;
            userID = USER;
            name = NAME;
        }

        public void Update()
        {
        }

        public int Position { get { return position; } set { position = value; } }

        public void Draw(SpriteFont font, Color textColor, Animated2d bkg, Vector2 offset)
        {
            // Rows start at y 390 and are 30 apart before scaling, so position 2 sits at 450 ×
            // scaleY; the name is drawn at x 50 and the score at x 400, both shifted by offset.
            Globals.spriteBatch.DrawString(font, name.ToString(), new Vector2(50 * GameGlobals.scaleX, (390 + position * 30) * GameGlobals.scaleY) + offset, textColor, 0.0f, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, score.ToString(), new Vector2(400 * GameGlobals.scaleX, (390 + position * 30) * GameGlobals.scaleY) + offset, textColor, 0.0f, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
        }
    }
}
