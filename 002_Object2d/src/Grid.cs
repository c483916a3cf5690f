using System;
using Microsoft.Xna.Framework; // Vector2, Game
using Microsoft.Xna.Framework.Graphics; // SpriteBatch, Texture2D
using Microsoft.Xna.Framework.Content; // ContentManager
using System.Collections.Generic; // For the list of data

namespace Object2d
{
    /// <summary>
    /// Grid class that holds the dimensions of the grid and the cells within it.
    /// Has functions to get gridLocations from positions.
    /// Also has functions that can be swapped out for other grid types (cannonGrid, SideScrollerGrid).
    /// </summary>
    public class Grid : Basic2d
    {
        // List that holds the location of the grid and the information about that location
        public List<List<GridLocation> > gridInfo = new List<List<GridLocation>>();

        // Members ------------------------
        protected bool showGrid; // Determines if the individual cells should be drawn
        protected Vector2 gridDims; // How many cells should be drawn in the grid.
        protected Vector2 cellDims; // Dimensions of the cells one the screen.
        protected Color gridColor; // Not being used

        // Members ------------------------

        // Constrcutors ------------------------
        /// <summary>
        /// Initializes the grid with the cell model.
        /// </summary>
        public Grid()
        {
            myModel = Globals.content.Load<Texture2D>("2d\\Misc\\gridBorder");
            showGrid = true;
        }

        /// <summary>
        /// Used to create a grid
        /// </summary>
        /// <param name="BORDER">The picture to be used for the grid cells</param>
        /// <param name="POS">Where the grid will start on screen (the top left hand corner)</param>
        /// <param name="GRIDDIMS">Amount of cells that will be drawn</param>
        /// <param name="CELLDIMS">Dimensions of each cell</param>
        public Grid(Texture2D BORDER, Vector2 POS, Vector2 GRIDDIMS, Vector2 CELLDIMS)
        {
            this.myModel = BORDER;
            this.showGrid = true;
            this.gridDims = GRIDDIMS;
            this.cellDims = CELLDIMS;
            this.pos = POS;

            // Fills the grid with 1's and the cells are empty
            for (int i = 0; i < gridDims.X; i++)
            {
                gridInfo.Add(new List<GridLocation>());
                for (int j = 0; j < gridDims.Y; j++)
                {
                    gridInfo[i].Add(new GridLocation(1, false));
                }
            }
        }
        // Constructors ------------------------

        // Properties ----------------------------
        public Vector2 CellDims
        {
            get
            {
                return cellDims;
            }
        }

        public Vector2 GridDims
        {
            get
            {
                return gridDims;
            }
        }
        // Properties ----------------------------

        // Functions ------------------------
        /// <summary>
        /// Checks if the position is filled
        /// </summary>
        /// <param name="location">The grid location that needs to be checked</param>
        /// <returns>True if empty, false otherwise</returns>
        public virtual bool IsLocationEmpty(Vector2 location)
        {
            try
            {
                if (gridInfo[(int)location.X][(int)location.Y].Filled == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the grid at the gridlocation.
        /// </summary>
        /// <param name="location">Location on grid</param>
        /// <returns>Returns true if the location was empty</returns>
        public virtual bool FillGrid(Vector2 location)
        {
            if (gridInfo[(int)location.X][(int)location.Y].Filled == false)
            {
                gridInfo[(int)location.X][(int)location.Y].Filled = true;
                return true;
            }
            else
                return false;
            

        }

        /// <summary>
        /// Sets the Gridlocation to no longer be filled
        /// </summary>
        /// <param name="location">Location on grid</param>
        public virtual void EmptyGridLocation(Vector2 location)
        {
            gridInfo[(int)location.X][(int)location.Y].Filled = false;
        }

        /// <summary>
        /// Shifts the object position to be in the middle of a cell 
        /// instead of above/below/to the side.
        /// </summary>
        /// <param name="objectPos">Current object position</param>
        /// <param name="screenShift">The amount that the screen is shifted (used if there are multiple screens)</param>
        /// <returns>Position of what the given position would be in the middle of a cell</returns>
        public virtual Vector2 FitToGrid(Vector2 objectPos, Vector2 screenShift)
        {
            Vector2 fitPos = new Vector2(objectPos.X - ((pos.X + screenShift.X)) - ((objectPos.X - (pos.X + screenShift.X)) % (cellDims.X))
                + cellDims.X / 2 + pos.X, objectPos.Y
                - (pos.Y + screenShift.Y) - ((objectPos.Y - (pos.Y + screenShift.Y)) % (cellDims.Y))
                + cellDims.Y / 2 + pos.Y);

            return fitPos;
        }

        /// <summary>
        /// Gets the gridLocation (x,y) with the top left hand corner of the grid being (0,0) and (1,0) is the cell
        /// to the right of (0,0)
        /// </summary>
        /// <param name="objectPos">World position of a point in a cell</param>
        /// <param name="screenShift">The amount the screen is shifted from the origin of the grid</param>
        /// <returns>Returns the 2D grid location. (x,y)</returns>
        public virtual Vector2 GetGridLocation(Vector2 objectPos, Vector2 screenShift)
        {
            Vector2 gridLocation = new Vector2((float)Math.Floor(Math.Abs(objectPos.X - (pos.X + screenShift.X)) / cellDims.X),
                        (float)Math.Floor(Math.Abs(objectPos.Y - (pos.Y + screenShift.Y)) / cellDims.Y));
            return gridLocation;
        }

        /// <summary>
        /// Checks to see if a point is inside the grid
        /// </summary>
        /// <param name="point">Worldcoordinates of a point to check</param>
        /// <param name="screenShift">The amount the screen is shifted</param>
        /// <returns>True if the point is inside the grid</returns>
        public virtual bool InsideGrid(Vector2 point, Vector2 screenShift)
        {
            if (point.X > screenShift.X + pos.X &&
                point.X < screenShift.X + pos.X + gridDims.X * cellDims.X &&
                point.Y > screenShift.Y + pos.Y &&
                point.Y < screenShift.Y + pos.Y + gridDims.Y * cellDims.Y)
            {
                return true;
            }
            else
                return false;
        }

        // Versions for Side scroller and Cannon games ------------------------
        /// <summary>
        /// Takes in a grid location and returns the world point at the middle of that cell,
        /// with grid rows counted upwards from the grid position.
        /// </summary>
        /// <returns>World position of the middle of the cell</returns>
        public virtual Vector2 GridToWorld(Vector2 location)
        {
            return new Vector2(location.X * CellDims.X + cellDims.X / 2 + pos.X, pos.Y - (location.Y * CellDims.Y + cellDims.Y / 2));
        }
        // Versions for Side scroller and Cannon games ------------------------

        /// <summary>
        /// Basic draw function, draws the interiors of the cells if showGrid is true
        /// </summary>
        /// <param name="screenShift">Screen shift that is the difference between levels</param>
        public override void Draw(Vector2 screenShift)
        {
            if (myModel != null)
            {
                for (int i = 0; i < gridDims.X; i++)
                {
                    for (int j = 0; j < gridDims.Y; j++)
                    {
                        if ((Boolean)gridInfo[i][j].Filled == false && showGrid == true)
                        {
                            Globals.spriteBatch.Draw(myModel, new Rectangle((int)(screenShift.X + pos.X + i * cellDims.X), (int)(screenShift.Y + pos.Y + j * cellDims.Y), (int)cellDims.X, (int)cellDims.Y), Color.White);
                        }
                    }
                }
            }
        }

        // Functions ------------------------
    }


    /// <summary>
    /// Holds information about the square on the grid.
    /// Used by A* algorithm
    /// </summary>
    public class GridLocation
    {
        // Members ------------------------
        protected bool filled; // True if the cell is filled
        protected float cost; // The G(n) + H(s), the smallest cost is best. Used in the A* algorithm
        // Members ------------------------

        // Constructors ------------------------
        public GridLocation()
        {

        }

        public GridLocation(float COST, bool FILLED)
        {
            this.cost = COST;
            this.filled = FILLED;
        }
        // Constructors ------------------------

        // Properties --------------------------
        public bool Filled
        {
            get
            {
                return filled;
            }
            set
            {
                filled = value;
            }
        }

        public float Cost
        {
            get
            {
                return cost;
            }
            set
            {
                cost = value;
            }
        }
        // Properties --------------------------
    }
}
