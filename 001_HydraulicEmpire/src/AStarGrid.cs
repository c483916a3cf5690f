/*
 * Holds a rectangular grid of path-finding nodes laid over a world region and runs an A* search
 * across it. The constructor splits the region into cells. PlaceObject, PlaceDoodad and FillGaps
 * mark cells impassable. GetGridPos, GetWorldPos, GetTopLeft and GetCenter convert between world
 * coordinates and cell indexes, with world Y negated relative to grid Y. GeneratePath resets every
 * node, then repeatedly hands the front of a sorted open list to TestAStarNode, which scores each
 * passable orthogonal neighbour through SetAStarNode; the path is read back by following Parent
 * links and returned as world positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GamePadState = Microsoft.Xna.Framework.Input.GamePadState;
using Keyboard = Microsoft.Xna.Framework.Input.Keyboard;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Microsoft.Xna.Framework.Input.Touch;
using Color = Microsoft.Xna.Framework.Color;
using Object2d;
using Object3d;

namespace Hydraulic_Empire {
    public class AStarGrid {

        /// <summary>
        /// start is the world offset of cell (0,0), dims the total covered size, resolution the
        /// cell count per axis, and nodeDims the size of one cell.
        /// </summary>
        private Vector2 start, dims, resolution, nodeDims;
        /// <summary>
        /// Indexed as grid[x][y]; every column gets the same length, which is why bounds checks use
        /// grid[0].Length for Y.
        /// </summary>
        private AStarNode[][] grid;

        public AStarGrid(Vector2 START, Vector2 DIMS, Vector2 RESOLUTION) {
            start = START;
            dims = DIMS;
            resolution = RESOLUTION;
            // Cell counts are rounded up, so a resolution of 10.5 gives 11 columns; the loops
            // below still fill indexes 0 to 10 because i < 10.5 admits i = 10.
            int x = (int)Math.Ceiling(resolution.X), y = (int)Math.Ceiling(resolution.Y); ;
            grid = new AStarNode[x][];

            for (int i = 0; i < RESOLUTION.X; i++) {
                grid[i] = new AStarNode[y];
                for (int j = 0; j < RESOLUTION.Y; j++) {
                    grid[i][j] = new AStarNode(new Vector2(i, j), 0, 1, false);
                }
            }
            // For example, dims (100,50) at resolution (10,10) gives cells 10 wide and 5 tall.
            nodeDims = new Vector2(dims.X / resolution.X, dims.Y / resolution.Y);
        }

        /// <summary>
        /// True only when the world point falls inside the grid and its cell is not impassable;
        /// outside points count as blocked.
        /// </summary>
        public virtual bool CheckIfClear(Vector2 WORLDPOS) {
            Vector2? gridpos = GetGridPos(WORLDPOS);
            if (gridpos != null) {
                if(CheckNode(gridpos.Value))
                    if(!grid[(int)gridpos.Value.X][(int)gridpos.Value.Y].impassable)
                        return true;
            }
            return false;
        }

        public virtual bool CheckNode(Vector2 GRIDPOS) {
            if (GRIDPOS.X >= 0 && GRIDPOS.Y >= 0 && GRIDPOS.X < grid.Length && GRIDPOS.Y < grid[0].Length)
                return true;
            else
                return false;
        }

        /// <summary>
        /// START and END are grid indexes, not world positions, and START must be in bounds because
        /// it is used as an index directly. viewable is the open list kept sorted by FScore, used
        /// is the closed list.
        /// </summary>
        public virtual List<Vector3> GeneratePath(Vector2 START, Vector2 END, bool RETURNCLOSEST) {
            List<AStarNode> viewable = new List<AStarNode>();
            List<AStarNode> used = new List<AStarNode>();
            List<AStarNode> used2 = new List<AStarNode>();
            Vector2 start = START;
            Vector2 end = END;

            viewable.Clear();
            used.Clear();
            ResetNodes();
            viewable.Add(grid[(int)start.X][(int)start.Y]);
            viewable[0].FScore = 0;

            // Stops once the cheapest open node is the goal, or when nothing is left to expand.
            while (viewable.Count > 0 && !(viewable[0].Pos.X == end.X && viewable[0].Pos.Y == end.Y)) {
                // Attackable nodes are closed without expanding, so the search never routes
                // through them, though one can still be the goal.
                if (!viewable[0].Attackable) {
                    TestAStarNode(grid, viewable, used, end);
                } else {
                    used.Add(viewable[0]);
                    viewable.RemoveAt(0);
                }
            }

            bool succeed = true;
            AStarNode bestEnd = null;
            List<Vector3> ret = new List<Vector3>();

            // A non-empty open list means the loop stopped on the goal, which sits at index 0.
            if (viewable.Count > 0) {
                //Ideal Path
                bestEnd = viewable[0];
            } else if (RETURNCLOSEST) {
                //Fallback Path
                

                float d = 1e8f, curDist = 0;
                // Picks the closed node nearest to END by straight-line distance, skipping any
                // whose Parent equals Vector2.Zero.
                for (int i = 0; i < used.Count; i++) {
                    curDist = Globals.GetDistance(used[i].Pos, END);
                    if (curDist < d && used[i].Parent != Vector2.Zero) {
                        bestEnd = used[i];
                        d = curDist;
                    }
                }
                
            }
            
            // With no goal reached and RETURNCLOSEST false, bestEnd stays null and an empty list
            // is returned.
            if(bestEnd != null) { 
                AStarNode curDraw = bestEnd;
                ret.Clear();

                // Walks Parent links back to the start cell, converting each cell to its world
                // position; the walk ends only when a node's Pos equals start.
                while (true) { 
                    Vector3? temp = GetWorldPos(curDraw.Pos);

                    ret.Add(new Vector3(temp.Value.X, temp.Value.Y, temp.Value.Z));
                    if (curDraw.Pos == start)
                        break;
                    curDraw = grid[(int)curDraw.Parent.X][(int)curDraw.Parent.Y];
                }

                // The walk collects cells goal-first, so reversing gives a path from start to
                // goal.
                if (succeed)
                    ret.Reverse();
            }
            return ret;
        }

        /// <summary>
        /// Expands viewable[0]. Subtracting (-1,0) moves +X and (0,-1) moves +Y; each move changes
        /// one axis only, so only that axis needs a bounds check.
        /// </summary>
        public void TestAStarNode(AStarNode[][] masterGrid, List<AStarNode> viewable, List<AStarNode> used, Vector2 end) {
            //Right
            Vector2 gridpos = viewable[0].Pos - new Vector2(-1, 0);
            if (gridpos.X < grid.Length && !masterGrid[(int)gridpos.X][(int)gridpos.Y].impassable)
                SetAStarNode(viewable, used, masterGrid[(int)gridpos.X][(int)gridpos.Y], viewable[0].Pos, viewable[0].CurrentDist + 1, end);

            //Left
            gridpos = viewable[0].Pos - new Vector2(1, 0);
            if (gridpos.X >= 0 && !masterGrid[(int)gridpos.X][(int)gridpos.Y].impassable)
                SetAStarNode(viewable, used, masterGrid[(int)gridpos.X][(int)gridpos.Y], viewable[0].Pos, viewable[0].CurrentDist + 1, end);

            //Down
            gridpos = viewable[0].Pos - new Vector2(0, -1);
            if (gridpos.Y < grid[0].Length && !masterGrid[(int)gridpos.X][(int)gridpos.Y].impassable)
                SetAStarNode(viewable, used, masterGrid[(int)gridpos.X][(int)gridpos.Y], viewable[0].Pos, viewable[0].CurrentDist + 1, end);

            //Up
            gridpos = viewable[0].Pos - new Vector2(0, 1);
            if (gridpos.Y >= 0 && !masterGrid[(int)gridpos.X][(int)gridpos.Y].impassable)
                SetAStarNode(viewable, used, masterGrid[(int)gridpos.X][(int)gridpos.Y], viewable[0].Pos, viewable[0].CurrentDist + 1, end);

            // The expanded node moves to the closed list, and the re-sort puts the lowest FScore
            // at index 0 for the next loop pass.
            used.Add(viewable[0]);
            viewable.RemoveAt(0);

            //Resort viewable list
            viewable.Sort((n1, n2) => n1.FScore.CompareTo(n2.FScore));
        }

        /// <summary>
        /// d is the step count to nextNode. A target of (-1,-1) drops the distance estimate, so
        /// nodes are ranked by accumulated cost alone.
        /// </summary>
        public void SetAStarNode(List<AStarNode> viewable, List<AStarNode> used, AStarNode nextNode, Vector2 nextParent, float d, Vector2 target) {
            float distToEnd = 9999;
            if (target.X == -1 && target.Y == -1) {
                distToEnd = d + (nextNode.Cost - 1);

            } else {
                // Euclidean distance to the target plus d plus the cost above 1. For a node at
                // (3,4), target (0,0), d = 2 and Cost = 1 this is 5 + 2 + 0 = 7; with Cost = 3 it
                // is 9.
                distToEnd = (float)Math.Sqrt(Math.Pow(Math.Abs(nextNode.Pos.X - target.X), 2) + (float)Math.Pow(Math.Abs(nextNode.Pos.Y - target.Y), 2)) + d + (nextNode.Cost - 1);
            }
            // Nodes are matched by position, so a cell already on either list is not added twice.
            List<AStarNode> foundViewable = viewable.Where(t => t.Pos.X == nextNode.Pos.X && t.Pos.Y == nextNode.Pos.Y).ToList<AStarNode>();
            List<AStarNode> foundUsed = new List<AStarNode>();
            if (used.Count > 0)
                foundUsed = used.Where(t => t.Pos.X == nextNode.Pos.X && t.Pos.Y == nextNode.Pos.Y).ToList<AStarNode>();

            //if it is not on the list already
            //hasnt been targeted, hasnt been looks at yet
            if (foundViewable.Count == 0 && foundUsed.Count == 0) {
                viewable.Add(nextNode);
                nextNode.SetNode(nextParent, distToEnd, d + (nextNode.Cost - 1));
            }
            else if (foundViewable.Count > 0) {
                if (distToEnd < nextNode.FScore) {
                    nextNode.SetNode(nextParent, distToEnd, d + (nextNode.Cost - 1));
                }
            }
        }

        /// <summary>
        /// Marks a cell impassable when three or four of its orthogonal neighbours are impassable.
        /// Out-of-grid neighbours do not count, so corner cells are never filled and edge cells
        /// need all three. Marks are made in place, so a cell filled earlier counts as a wall for
        /// neighbours checked later in the same pass.
        /// </summary>
        public virtual void FillGaps() {
            int sides = 0;
            for (int i = 0; i < grid.Length; i++) {
                for (int j = 0; j < grid[i].Length; j++) {
                    sides = 0;
                    Vector2 pos = new Vector2(i - 1, j);
                    if (CheckNode(pos) && grid[(int)pos.X][(int)pos.Y].impassable) { sides++; }
                    pos = new Vector2(i + 1, j);
                    if (CheckNode(pos) && grid[(int)pos.X][(int)pos.Y].impassable) { sides++; }
                    pos = new Vector2(i, j - 1);
                    if (CheckNode(pos) && grid[(int)pos.X][(int)pos.Y].impassable) { sides++; }
                    pos = new Vector2(i, j + 1);
                    if (CheckNode(pos) && grid[(int)pos.X][(int)pos.Y].impassable) { sides++; }
                    if (sides > 2) {
                        grid[i][j].impassable = true;
                    }
                }
            }
        }

        public virtual Vector2? GetCenter(Vector2 GRIDLOCATION) {
            if (GRIDLOCATION.X >= 0 && GRIDLOCATION.Y >= 0 && GRIDLOCATION.X < grid.Length && GRIDLOCATION.Y < grid[0].Length) {
                Vector2? topleft = GetTopLeft(GRIDLOCATION);
                return topleft.Value + new Vector2(nodeDims.X / 2, nodeDims.Y / 2);
            } else
                return null;
        }

        /// <summary>
        /// Grid-space corner before the Y flip; GetWorldPos negates Y when mapping back into the
        /// world.
        /// </summary>
        public virtual Vector2? GetTopLeft(Vector2 GRIDLOCATION) {
            if (GRIDLOCATION.X >= 0 && GRIDLOCATION.Y >= 0 && GRIDLOCATION.X < grid.Length && GRIDLOCATION.Y < grid[0].Length)
                return start + new Vector2(GRIDLOCATION.X * nodeDims.X, GRIDLOCATION.Y * nodeDims.Y);
            else
                return null;
        }

        /// <summary>
        /// Inverse of GetWorldPos. With start (0,0) and cells 2 by 2, world (5,-3) gives (floor
        /// 2.5, floor 1.5) = (2,1). Returns null outside the grid.
        /// </summary>
        public virtual Vector2? GetGridPos(Vector2 WORLDPOS) {
            Vector2 gridpos = new Vector2((float)Math.Floor((WORLDPOS.X - start.X) / nodeDims.X), (float)Math.Floor((-WORLDPOS.Y - start.Y) / nodeDims.Y));
            if(gridpos.X >= 0 && gridpos.Y >= 0 && gridpos.X < grid.Length && gridpos.Y < grid[0].Length)
                return gridpos;
            return null;
        }

        /// <summary>
        /// No bounds check; callers must pass a valid index.
        /// </summary>
        public virtual AStarNode GetGridNode(Vector2 GRIDPOS) {
            return grid[(int)GRIDPOS.X][(int)GRIDPOS.Y];
        }

        /// <summary>
        /// Returns the cell's corner, not its centre, at a fixed small height. Cell (2,1) with 2 by
        /// 2 cells and start (0,0) gives (4,-2,0.01), which GetGridPos maps back to (2,1).
        /// </summary>
        public virtual Vector3? GetWorldPos(Vector2 GRIDPOS) {
            if (CheckNode(GRIDPOS))
                return new Vector3(GRIDPOS.X * nodeDims.X + start.X, -(GRIDPOS.Y * nodeDims.Y + start.Y), .01f);
            else
                return null;
        }

        /// <summary>
        /// If ITEM is not a GridObject the cast throws and imp stays true. The Basic3d casts sit
        /// outside the try, so ITEM must be a Basic3d; Dims.X is used as the radius.
        /// </summary>
        public virtual void PlaceDoodad(Doodad ITEM) {
            bool imp = true;
            try {
                GridObject test = (GridObject)(object)ITEM;
                imp = test.impassible;
            } catch { }
            PlaceObject(new Vector2(((Basic3d)ITEM).Pos.X, ((Basic3d)ITEM).Pos.Y), ((Basic3d)ITEM).Dims.X, imp);
        }

        /// <summary>
        /// Sets the cell under POS, then tests every in-grid cell in an 11 by 11 block centred on
        /// it; cells farther out are never touched, whatever the radius. IMPASSABLE is written as
        /// given, so false clears cells.
        /// </summary>
        public virtual void PlaceObject(Vector2 POS, float RADIUS, bool IMPASSABLE) {
            Vector2? gridpos = GetGridPos(POS);
            if (gridpos != null) {
                grid[(int)gridpos.Value.X][(int)gridpos.Value.Y].Impassable = IMPASSABLE;
                Vector2? center = GetCenter(gridpos.Value);
                Vector2 filltest = new Vector2(11, 11);
                Vector2 referencepoint = gridpos.Value - new Vector2((int)filltest.X / 2, (int)filltest.Y / 2);
                float blurfactor = .95f;
                
                for (int i = (int)referencepoint.X; i < Math.Ceiling(referencepoint.X + filltest.X); i++) {
                    int a = i;
                    for (int j = (int)referencepoint.Y; j < Math.Ceiling(referencepoint.Y + filltest.Y); j++) {
                        int b = j;
                        Vector2? gridonfill = GetCenter(new Vector2(a, b));
                        if (gridonfill != null) {
                            float freegridonfill = Globals.GetDistance(center.Value, gridonfill.Value);
                            // dist is measured from the origin centre to the tested cell's corner;
                            // when that corner lies beyond the cell's centre it is reflected to 2
                            // * free minus dist.
                            float dist = Math.Abs(Globals.GetDistance(center.Value, GetTopLeft(new Vector2(a, b)).Value));
                            if (dist > freegridonfill)
                                dist -= (dist - freegridonfill) * 2;
                            // With 1 by 1 cells, the cell to the right has centre distance 1 and
                            // corner distance about 0.707, so it is set when RADIUS minus 0.707
                            // exceeds 0.293 times 0.95, i.e. RADIUS above about 0.985.
                            if (RADIUS - dist > (freegridonfill - dist) * blurfactor)
                                grid[a][b].Impassable = IMPASSABLE;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// GeneratePath calls this before each search so that ResetNode runs on every node before
        /// the open and closed lists are rebuilt.
        /// </summary>
        public virtual void ResetNodes() {
            for (int i = 0; i < grid.Length; i++) {
                for (int j = 0; j < grid[i].Length; j++) {
                    grid[i][j].ResetNode();
                }
            }
        }
    }

}
