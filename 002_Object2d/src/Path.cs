/*
 * Draws a path through a list of points as filled rectangles, one for each consecutive pair,
 * stretched from one point to the next and widened by pathThickness. RemoveTopNode drops the first
 * point, so repeated calls shorten the path from its start. The grid constructor takes its points
 * and thickness the same way and does not use the grid.
 */
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;


namespace Object2d
{
    public class Path : Basic2d
    {
        protected int pathThickness;
        protected Color color;
        protected List<Vector2> nodeList = new List<Vector2>();

        public Path(Texture2D model, List<Vector2> posList, int thick, Color c)
        {
            myModel = model;
            // The caller's list is stored, not copied, so outside changes and RemoveTopNode affect
            // the same list.
            nodeList = posList;
            pathThickness = thick;
            color = c; 
        }

        public Path(Texture2D model, List<Vector2> posList, int thick, Color c, Grid grid)
        {
            myModel = model;
            nodeList = posList;
            pathThickness = thick;
            color = c; 
        }

        public List<Vector2> NodeList
        {
            get { return nodeList; }
        }

        public void RemoveTopNode()
        {
            if(nodeList.Count > 0)
                nodeList.RemoveAt(0);
        }

        public override void Draw(Vector2 screenShift)
        {
            float xDistance, yDistance;
            for (int i = 0; i < (nodeList.Count - 1); i++)
            {
                Vector2 StartingPoint = nodeList[i]; 
                xDistance = nodeList[i + 1].X - nodeList[i].X;
                yDistance = nodeList[i + 1].Y - nodeList[i].Y;

                // A negative distance is flipped and the start moves to the later node, so the
                // rectangle keeps a positive size. For example, going from (100,50) to (40,50)
                // gives an x distance of 60 starting at x 40.
                if (xDistance < 0)
                {

                    xDistance = nodeList[i].X - nodeList[i + 1].X;
                    StartingPoint.X = nodeList[i + 1].X;
                }
                if (yDistance < 0)
                {

                    yDistance = nodeList[i].Y - nodeList[i + 1].Y;
                    StartingPoint.Y = nodeList[i + 1].Y;

                }


                // Width and height each add pathThickness, so a horizontal segment is exactly
                // pathThickness tall and two identical points draw a square of that size.
                Globals.spriteBatch.Draw(myModel, new Rectangle((int)(StartingPoint.X + screenShift.X), (int)(StartingPoint.Y + screenShift.Y), (int)(xDistance) + pathThickness, (int)(yDistance) + pathThickness), color);

            }
        }
    }
}
