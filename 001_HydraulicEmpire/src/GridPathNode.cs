/*
 * Stores one grid cell and the list of world points leading from it to a next node; Repath
 * recomputes that list through the hex grid.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    public class GridPathNode
    {
        public Vector2 gridPos;
        public List<Vector3> currentPath = new List<Vector3>();
        public List<Vector3> tempPath = new List<Vector3>();
        public GridPathNode(Vector2 POS)
        {
            gridPos = POS;
        }
        public void Repath(HexGrid grid, Vector2 NEXTNODE, List<Vector2> EXCLUDES)
        {
            // The old list is cleared before it is replaced. Any holder of the previous
            // currentPath reference sees it emptied.
            tempPath.Clear();
            tempPath = grid.GetPath(new Vector2(gridPos.X, gridPos.Y), new Vector2(NEXTNODE.X, NEXTNODE.Y), 999999, EXCLUDES);
            currentPath.Clear();
            currentPath = tempPath;
        }
    }
}
