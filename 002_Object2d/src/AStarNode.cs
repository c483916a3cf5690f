/*
 * Holds the state an A* search reads and rewrites for one grid position: a fixed position, a step
 * cost and passability flags, plus the search fields parent, best-known distance and f-score.
 * ResetNode puts the search fields back to their start values, and SetNode records a new route to
 * the node. The parent is kept as the predecessor's position, not as a reference to another node.
 */
using Microsoft.Xna.Framework;

namespace Object2d
{
    public class AStarNode
    {
        public bool impassable;
        public bool attackable;

        protected float fScore;

        protected float cost;
        protected float currentDist;
        protected float distLeft;
        protected float danger;

        protected Vector2 parent;

        protected Vector2 pos;

        public AStarNode() { }

        public AStarNode(Vector2 POS, float CURRENTDIST, float COST, bool IMPASS)
        {
            pos = POS;
            currentDist = CURRENTDIST;
            cost = COST;
            impassable = IMPASS;
        }
        
        public AStarNode(Vector2 POS, float CURRENTDIST, float COST, bool IMPASS, bool ATTACK)
        {
            pos = POS;
            currentDist = CURRENTDIST;
            cost = COST;
            impassable = IMPASS;
            attackable = ATTACK;
        }

        /// <summary>
        /// Unlike the other constructors, this one also sets parent and fScore. The others leave
        /// them at Vector2.Zero and 0.
        /// </summary>
        public AStarNode(Vector2 PARENT, float FSCORE, Vector2 POS, float CURRENTDIST, float COST, bool IMPASS)
        {
            parent = PARENT;
            fScore = FSCORE;
            pos = POS;
            currentDist = CURRENTDIST;
            cost = COST;
            impassable = IMPASS;
        }

        public bool Attackable
        {
            get { return attackable; }
        }

        public bool Impassable
        {
            get { return impassable; }
            set { impassable = value; }
        }

        public float Cost
        {
            get { return cost; }
        }

        public float CurrentDist
        {
            get { return currentDist; }
        }

        public float FScore
        {
            get { return fScore; }
            set { fScore = value; }
        }

        public Vector2 Pos
        {
            get { return pos; }
        }

        public Vector2 Parent
        {
            get { return parent; }
        }

        public void SetNode(Vector2 PARENT, float FSCORE, float CURRENTDIST)
        {
            parent = PARENT;
            fScore = FSCORE;
            currentDist = CURRENTDIST;
        }

        public void ResetNode()
        {
            parent = Vector2.Zero;
            // 999999 works as an effectively infinite distance. Any real route later passed to
            // SetNode compares smaller and replaces it.
            fScore = 999999;
            currentDist = 999999;
        }
    }
}
