/*
 * Holds a hex-tile board as rows of slots addressed by (column, row), builds it from an XML level
 * description, and runs grid pathfinding over it. The level holds a start tile, ordered waypoints
 * and an optional air route. After loading, the constructor calls Repath on each start and
 * waypoint toward the next waypoint, then sums the segment lengths in
 * CalculatePathDistanceFromNodes. GetPath and GetAvailablePaths share TestAStarNode and
 * SetAStarNode, which grow a sorted open list over six hex neighbours whose offsets depend on row
 * parity. AddObjectToGrid uses trial repathing to refuse placements that would cut the route.
 * Update, Draw and DrawPath animate hover shading, waypoint effects and bobbing path markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

using Object2d;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using Object3d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Grid coordinates throughout are Vector2 with X as the slot index within a row and Y as the
    /// row index, so a slot is read as rows[Y].slots[X]. Bounds checks use each row's own slot
    /// count rather than a shared width.
    /// </summary>
    public class HexGrid
    {

        public List<HexRow> rows = new List<HexRow>();
        public float hexWidth;

        /// <summary>
        /// Waypoints in ascending order of their XML i attribute. The last one is the goal, and
        /// every other one paths to its successor.
        /// </summary>
        public List<GridPathNode> nodes = new List<GridPathNode>();
        /// <summary>
        /// Spawn tiles, each of which paths to nodes[0]. The XML constructor adds exactly one.
        /// </summary>
        public List<GridPathNode> starts = new List<GridPathNode>();
        /// <summary>
        /// One entry per waypoint: entry k is the length of nodes[k]'s current path to nodes[k+1],
        /// with a trailing 0 for the goal.
        /// </summary>
        public List<float> distanceBetweenNodes = new List<float>(); 

        protected List<AStarNode> highlightNodes = new List<AStarNode>();

        /// <summary>
        /// Set to the bottom-right slot, that is (last column of the last row, last row).
        /// </summary>
        public  Vector2 endLocation;
        /// <summary>
        /// pathModelPos is the offset added to every ground path marker and is recomputed on each
        /// Update; pos and spawnPos are stored as given or read.
        /// </summary>
        public Vector3 pos, spawnPos, pathModelPos;

        /// <summary>
        /// airPath is the AirSpawn point followed by the AirNode points in id order. displayAirPath
        /// is the same route filled in with intermediate points, one arrow being drawn at each.
        /// </summary>
        public List<Vector3> airPath = new List<Vector3>();
        public List<Vector3> displayAirPath = new List<Vector3>();

        public Doodad pathModel, airPathModel;

        /// <summary>
        /// Phase of the sine that drives marker bobbing and air arrow alpha; it grows by 0.05 per
        /// Update.
        /// </summary>
        public float sinFloat;

        /// <summary>
        /// One number doodad and one electricity effect are made per waypoint except the goal,
        /// created together so both lists keep the same length.
        /// </summary>
        private List<Doodad> nodeNumbers = new List<Doodad>();
        private List<Skinned3dMap> nodeElectric = new List<Skinned3dMap>();

        /// <summary>
        /// Slot currently darkened as hovered; its baseFilterColor is restored when the hover moves
        /// to another slot.
        /// </summary>
        public HexGridLocation lastMouseOver;

        /// <summary>
        /// Requires Spawn, Grid and Start elements and at least one PathNode, since
        /// nodes[nodes.Count - 1] is read below. Slots must exist before terrain and markers are
        /// applied, and waypoints must be loaded before RepathAllNodes runs.
        /// </summary>
        public HexGrid(XElement INFO, Vector3 POS, float HEXWIDTH)
        {
            pos = POS;
            // Values are parsed as decimal with Globals.culture and then cast to float, so the XML
            // number format has to match that culture.
            spawnPos = new Vector3((float)Convert.ToDecimal(INFO.Element("Spawn").Element("x").Value, Globals.culture), (float)Convert.ToDecimal(INFO.Element("Spawn").Element("y").Value, Globals.culture), (float)Convert.ToDecimal(INFO.Element("Spawn").Element("z").Value, Globals.culture));
            hexWidth = HEXWIDTH;

            // Grid/y is the row count and Grid/x the slot count of every row.
            int grid_y = Convert.ToInt32(INFO.Element("Grid").Element("y").Value, Globals.culture);
            int grid_x = Convert.ToInt32(INFO.Element("Grid").Element("x").Value, Globals.culture);
            for (int i = 0; i < grid_y; i++)
            {
                rows.Add(new HexRow(grid_x, i, HEXWIDTH));
            }

            List<XElement> cTerrain = INFO.Descendants("Terrain").Select(t => t).ToList();
            for (int i = 0; i < cTerrain.Count; i++)
            {
                int y = Convert.ToInt32(cTerrain[i].Element("P").Element("y").Value, Globals.culture);
                int x = Convert.ToInt32(cTerrain[i].Element("P").Element("x").Value, Globals.culture);
                int t = Convert.ToInt32(cTerrain[i].Attribute("t").Value, Globals.culture);

                // Terrain entries beyond the row count or a row's length are skipped rather than
                // raising an error.
                if (y < rows.Count && x < rows[y].slots.Count)
                {
                    rows[y].slots[x].SetType(t);
                }
            }

            // Example: for a grid with 8 rows of 12 slots this is (11, 7).
            endLocation = new Vector2(rows[rows.Count - 1].slots.Count - 1, rows.Count - 1);

            // add starting points
            starts.Add(new GridPathNode(new Vector2(Convert.ToInt32(INFO.Element("Start").Element("x").Value, Globals.culture), Convert.ToInt32(INFO.Element("Start").Element("y").Value, Globals.culture))));

            // Each start tile gets the raised hex model with the start texture.
            for (int i = 0; i < starts.Count; i++)
            {
                HexGridLocation s = GetGridLocation(new Vector2(starts[i].gridPos.X, starts[i].gridPos.Y));
                s.asset.MyModel = Globals.content.Load<Model>("assets\\Misc\\HexHigh");
                s.asset.AddonTextures.Add(new AddonTexture("sourceimages\\Misc\\HexStartPoint", "start"));
                s.asset.SetTex("start");
            }


            // Sorting by the i attribute makes waypoint order independent of element order in the
            // XML, so i values 2, 0, 1 load as waypoints 0, 1, 2.
            List<XElement> pNodes = INFO.Descendants("PathNode").OrderBy(t => Convert.ToInt32(t.Attribute("i").Value, Globals.culture)).ToList();

            for (int i = 0; i < pNodes.Count; i++)
            {
                nodes.Add(new GridPathNode(new Vector2(Convert.ToInt32(pNodes[i].Element("x").Value, Globals.culture), Convert.ToInt32(pNodes[i].Element("y").Value, Globals.culture))));
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                HexGridLocation n = GetGridLocation(new Vector2(nodes[i].gridPos.X, nodes[i].gridPos.Y));

                // Every waypoint but the last gets the waypoint texture, a number and an
                // electricity effect; the last is styled as the end further down.
                if(i+1<nodes.Count)
                {
                    n.asset.FilterColor = new Color(255, 255, 255);
                    // baseFilterColor is what Update restores when the hover shade leaves this
                    // slot.
                    n.baseFilterColor = new Color(255, 255, 255);

                    // enable the actual path nodes on the grid
                    n.asset.MyModel = Globals.content.Load<Model>("assets\\Misc\\HexHigh");
                    n.asset.AddonTextures.Add(new AddonTexture("sourceimages\\Misc\\HexWayPoint", "wayPoint"));
                    n.asset.SetTex("wayPoint");

                    // ADD A NUMBER
                    this.nodeNumbers.Add(new Doodad(Globals.content.Load<Model>("assets\\Misc\\WaypointNumber"), new Vector3(n.asset.Pos.X, n.asset.Pos.Y, 7), new Vector3(4, 4, 4), new Vector3(0, 0, 0), new Vector3(1, 1, 1)));
                    this.nodeNumbers[nodeNumbers.Count - 1].shaderPackage = new PlainColorPackage();
                    // Number textures are 1-based: waypoint index 0 loads WaypointNumber1, index 1
                    // loads WaypointNumber2.
                    this.nodeNumbers[nodeNumbers.Count - 1].AddAddonTex(Globals.content.Load<Texture2D>("sourceimages\\Misc\\WaypointNumber" + (i+1)), "num");
                    this.nodeNumbers[nodeNumbers.Count - 1].SetTex("num");

                    this.nodeElectric.Add(new Skinned3dMap(Globals.content.Load<Model>("assets\\Particles\\WaypointElectricity"), new Vector3(n.asset.Pos.X, n.asset.Pos.Y, 0), new Vector3(4, 4, 4), new Vector3(0, 0, 0), new Vector3(1, 1, 1)));

                    // RunClip is only called when Animate is not already the current clip.
                    if (nodeElectric[nodeElectric.Count - 1].CurrentClipName != "Animate")
                    {
                        nodeElectric[nodeElectric.Count - 1].RunClip("Animate", 9999999);
                        nodeElectric[nodeElectric.Count - 1].animate = true;
                    }
                }
                else
                {
                    // The goal gets the same white current and base colour, so the hover restore
                    // also returns it to white.
                    n.asset.FilterColor = new Color(255, 255, 255);
                    n.baseFilterColor = new Color(255, 255, 255);
                }

                
            }

            // add starting points
            for (int i = 0; i < starts.Count; i++)
            {
                HexGridLocation s = GetGridLocation(new Vector2(starts[i].gridPos.X, starts[i].gridPos.Y));

                s.asset.FilterColor = new Color(255, 255, 255);
                s.baseFilterColor = new Color(255, 255, 255);
            }

            // Styling the last waypoint after the loops means its end texture is set last, even if
            // it shares a tile with a start.
            HexGridLocation e = GetGridLocation(new Vector2(nodes[nodes.Count - 1].gridPos.X, nodes[nodes.Count - 1].gridPos.Y));

            e.asset.MyModel = Globals.content.Load<Model>("assets\\Misc\\HexHigh");
            e.asset.AddonTextures.Add(new AddonTexture("sourceimages\\Misc\\HexEndPoint", "end"));
            e.asset.SetTex("end");

            // Computes each segment's path, then distanceBetweenNodes from those paths.
            RepathAllNodes();


            // AIR PATH
            List<XElement> asNodes = INFO.Descendants("AirSpawn").Select(t => t).ToList();
            // The air route is optional; without an AirSpawn both air lists stay empty and
            // DrawPath draws no arrows.
            if (asNodes.Count > 0)
            {
                // Only the first AirSpawn element is used as the route's origin.
                airPath.Add(new Vector3((float)Convert.ToDecimal(asNodes[0].Element("x").Value, Globals.culture), (float)Convert.ToDecimal(asNodes[0].Element("y").Value, Globals.culture), (float)Convert.ToDecimal(asNodes[0].Element("z").Value, Globals.culture)));

                List<XElement> aNodes = INFO.Descendants("AirNode").OrderBy(t => Convert.ToInt32(t.Attribute("id").Value, Globals.culture)).ToList();
                for (int i = 0; i < aNodes.Count; i++)
                {
                    airPath.Add(new Vector3((float)Convert.ToDecimal(aNodes[i].Element("x").Value, Globals.culture), (float)Convert.ToDecimal(aNodes[i].Element("y").Value, Globals.culture), (float)Convert.ToDecimal(aNodes[i].Element("z").Value, Globals.culture)));
                }

                // Each segment adds its start point and the intermediate points reached by
                // 3.5-unit RadialMovement3D steps. A segment's end is not added here; it appears
                // only as the next segment's start, so the final air point never enters
                // displayAirPath.
                for (int i = 0; i < airPath.Count - 1; i++)
                {
                    displayAirPath.Add(airPath[i]);

                    Vector3 go_to = new Vector3(airPath[i].X, airPath[i].Y, airPath[i].Z);
                    while (true)
                    {
                        go_to = go_to + Globals3d.RadialMovement3D(airPath[i + 1], go_to, 3.5f);

                        // The loop ends only when a step lands exactly on the target's X and Y; Z
                        // is not compared.
                        if (go_to.X == airPath[i + 1].X && go_to.Y == airPath[i + 1].Y)
                        {
                            break;
                        }
                        else
                        {
                            displayAirPath.Add(new Vector3(go_to.X, go_to.Y, go_to.Z));
                        }


                    }
                }
            }


            // One marker model each for the ground and air paths; DrawPath moves and redraws the
            // same instance for every point instead of creating one per point.
            pathModel = new Effect3d(Globals.content.Load<Model>("assets\\Particles\\PathPointer"), new Vector3(0, 0, 0), new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1, 1, 1), new Vector3(1, 1, 1));
            pathModel.shaderPackage = new PlainColorPackage();
            pathModel.AlwaysDraw = true;

            airPathModel = new Effect3d(Globals.content.Load<Model>("assets\\Particles\\AirPathArrow"), new Vector3(0, 0, 0), new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1, 1, 1), new Vector3(1, 1, 1));
            airPathModel.shaderPackage = new PlainColorPackage();
            airPathModel.AlwaysDraw = true;

            // Initial offset, replaced by the sine-driven value on the first Update.
            pathModelPos = new Vector3(0, 0, 2.75f);
            sinFloat = 0;
        }



        /// <summary>
        /// Builds a bare grid of DIMS.X by DIMS.Y slots. No starts, waypoints, air route or marker
        /// models are created, so pathModel and airPathModel stay null and the path lists stay
        /// empty.
        /// </summary>
        public HexGrid(Vector2 DIMS, Vector3 POS, float HEXWIDTH)
        {
            pos = POS;
            hexWidth = HEXWIDTH;
            for (int i = 0; i < DIMS.Y; i++)
            {
                rows.Add(new HexRow((int)DIMS.X, i, HEXWIDTH));
            }
        }

        /// <summary>
        /// Per-frame step: refreshes rows with the highlight set, moves the hover shade, then
        /// advances the bobbing animation and the waypoint effects.
        /// </summary>
        public void Update(List<AStarNode> HIGHLIGHTS)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Update(HIGHLIGHTS);
            }

            // The hover only moves when the mouse ray hits a slot; if it hits nothing, the last
            // hovered slot stays shaded.
            Vector2? m = GetMousePos();
            if (m != null)
            {
                if (lastMouseOver != null)
                {
                    // Restoring the previous slot's base colour first keeps at most one slot
                    // darkened by hover, including when the mouse stays on the same slot.
                    lastMouseOver.asset.FilterColor = lastMouseOver.baseFilterColor;
                }

                // GetMousePos returns (column, row), hence slots is indexed by X inside rows
                // indexed by Y.
                lastMouseOver = rows[(int)m.Value.Y].slots[(int)m.Value.X];
                lastMouseOver.asset.FilterColor = new Color(80, 80, 80);
            }

            // Example: after 31 updates sinFloat is about 1.55 and its sine is near 1, so markers
            // sit at Z 2.25 and arrows at alpha 1.0. Over a full cycle Z ranges from 1.25 to 2.25
            // and alpha from 0.6 to 1.0.
            sinFloat += 0.05f * 1;

            float displayUp = (float)Math.Sin(sinFloat);
            pathModelPos = new Vector3(0, 0, 1.75f + (displayUp * 0.5f));

            // airPathModel is null for grids made with the dimensions constructor.
            if (this.airPathModel != null)
            {
                this.airPathModel.Alpha = displayUp * 0.2f + 0.8f;
            }

            for (int i = 0; i < this.nodeNumbers.Count; i++)
            {
                nodeNumbers[i].Update();
            }

            for (int i = 0; i < this.nodeElectric.Count; i++)
            {
                this.nodeElectric[i].Update();
            }
        }

        /// <summary>
        /// Reads each waypoint's currentPath, so it must run after those paths are recomputed.
        /// Lengths use only the X and Y of consecutive path points. Example: points (0,0), (3,4),
        /// (3,10) give 5 + 6 = 11.
        /// </summary>
        public void CalculatePathDistanceFromNodes()
        {
            distanceBetweenNodes.Clear();

            float lastDist = 0;
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                lastDist = 0;
                for (int j = 0; j < nodes[i].currentPath.Count - 1; j++)
                {
                    lastDist = lastDist + Globals.GetDistance(new Vector2(nodes[i].currentPath[j].X, nodes[i].currentPath[j].Y), new Vector2(nodes[i].currentPath[j + 1].X, nodes[i].currentPath[j + 1].Y));
                }

                distanceBetweenNodes.Add(lastDist);
            }

            // The trailing 0 keeps one entry per waypoint, since the goal has no onward segment.
            distanceBetweenNodes.Add(0);
        }

        /// <summary>
        /// Casts a ray from the mouse position and returns the (column, row) of the slot whose
        /// bounding box it hits nearest, or null when it hits none.
        /// </summary>
        public Vector2? GetMousePos()
        {
            Vector2? y = null;

            float? bestIntersectionDist = null, currentIntersectionDist = null;

            Ray r = Globals3d.MousePicking(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y));
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < rows[i].slots.Count; j++)
                {
                    HexGridLocation ii = rows[i].slots[j];

                    currentIntersectionDist = r.Intersects(ii.asset.BB);

                    if (currentIntersectionDist != null)
                    {
                        // Only strictly nearer hits replace the best, so on equal distance the
                        // earlier slot in row-major order is kept.
                        if (bestIntersectionDist == null || currentIntersectionDist < bestIntersectionDist)
                        {
                            bestIntersectionDist = currentIntersectionDist;
                            y = new Vector2(j, i);
                        }
                    }
                }
            }

            return y;
        }

        #region A* ALGORITHM STUFF
        /// <summary>
        /// Flood fill from START that returns every slot reachable within MAXDIST. A (-1, -1)
        /// target makes SetAStarNode score by distance travelled alone, so each FScore ends up as a
        /// path length. The start is left out because its FScore stays 0, and unreached slots keep
        /// their large initial FScore, so they fail the MAXDIST test.
        /// </summary>
        public List<AStarNode> GetAvailablePaths(Vector2 START, int MAXDIST, bool ISMOB)
        {
            List<AStarNode> resultNodes = new List<AStarNode>(); // final list of nodes available

            List<AStarNode> viewableNodes = new List<AStarNode>(); // used for A* algorithm, nodes ready to be Targeted
            List<AStarNode> usedNodes = new List<AStarNode>(); // used for A* algorithm, nodes already being Targeted

            List<List<AStarNode>> masterGrid = new List<List<AStarNode>>(); // remixed hexGrid list of Nodes for working out distance

            Vector2 tempStart = START;
            // (-1, -1) is the no-target signal that SetAStarNode checks to skip the straight-line
            // estimate.
            Vector2 tempEnd = new Vector2(-1, -1);

            int currentMaxDist = MAXDIST;

            masterGrid.Clear();
            viewableNodes.Clear();
            usedNodes.Clear();

            bool tempImpassible = false;
            bool tempAttackable = false;

            for (int i = 0; i < rows.Count; i++)
            {
                //create the master Grid of Pathing Nodes
                masterGrid.Add(new List<AStarNode>());

                for (int j = 0; j < rows[i].slots.Count; j++)
                {
                    tempImpassible = false;
                    tempAttackable = false;

                    // Here only occupancy blocks a slot; the slot's Impassable flag and the
                    // occupant's impassible flag are not consulted.
                    if (rows[i].slots[j].OccupiedBy != null)
                    {
                        tempImpassible = true;
                    }
                    masterGrid[i].Add(new AStarNode(new Vector2(j, i), 0, 1, tempImpassible, tempAttackable));
                    // A large initial FScore marks the slot as not yet reached.
                    masterGrid[i][masterGrid[i].Count - 1].FScore = 9999999;
                }
            }

            // Add a reference to the FIRST node we will check as a possible route
            viewableNodes.Add(masterGrid[(int)tempStart.Y][(int)tempStart.X]);
            // A start score of 0 makes the start the first node expanded.
            viewableNodes[0].FScore = 0;

            while (viewableNodes.Count > 0)
            {
                // Attackable is always false for nodes built here, so every node is expanded
                // through TestAStarNode, which also removes it from the open list and ends the
                // loop once no node is left open.
                if (viewableNodes[0].Attackable == false)
                {
                    TestAStarNode(masterGrid, viewableNodes, usedNodes, currentMaxDist, tempEnd);
                }
                else
                {
                    usedNodes.Add(viewableNodes[0]);
                    viewableNodes.RemoveAt(0);
                }
            }

            for (int i = 0; i < masterGrid.Count; i++)
            {
                for (int j = 0; j < masterGrid[i].Count; j++)
                {
                    // A slot qualifies when its score is above 0 and at most MAXDIST; SetAStarNode
                    // already refuses to open nodes whose travelled distance exceeds MAXDIST.
                    if (masterGrid[i][j].FScore <= currentMaxDist && masterGrid[i][j].FScore > 0)
                    {
                        resultNodes.Add(masterGrid[i][j]);
                    }
                }
            }

            return resultNodes;
        }

        /// <summary>
        /// Returns the world positions of the slots on a route from START to END, both included, or
        /// an empty list when END cannot be reached within MAXDIST. EXCLUDES marks extra slots
        /// impassable for this search only, so a blocker can be tested without changing the grid.
        /// </summary>
        public List<Vector3> GetPath(Vector2 START, Vector2 END, int MAXDIST, List<Vector2> EXCLUDES = null)
        {
            List<AStarNode> viewableNodes = new List<AStarNode>(); // used for A* algorithm, nodes ready to be Targeted
            List<AStarNode> usedNodes = new List<AStarNode>(); // used for A* algorithm, nodes already being Targeted
            List<AStarNode> resultNodes = new List<AStarNode>(); // final list of nodes available


            List<List<AStarNode>> masterGrid = new List<List<AStarNode>>(); // remixed hexGrid list of Nodes for working out distance
            Vector2 tempStart = START;
            Vector2 tempEnd = END;
            int currentMaxDist = MAXDIST;

            masterGrid.Clear();
            viewableNodes.Clear();
            usedNodes.Clear();

            bool tempImpassible = false;
            bool tempAttackable = false;

            for (int i = 0; i < rows.Count; i++)
            {
                //create the master Grid of Pathing Nodes
                masterGrid.Add(new List<AStarNode>());

                for (int j = 0; j < rows[i].slots.Count; j++)
                {
                    // A slot's own Impassable flag applies unless it is occupied; then the
                    // occupant's impassible flag decides instead, so a passable occupant makes the
                    // slot walkable here.
                    tempImpassible = rows[i].slots[j].Impassable;
                    tempAttackable = false;

                    if (rows[i].slots[j].OccupiedBy != null)
                    {
                        tempImpassible = rows[i].slots[j].OccupiedBy.impassible;
                    }
                    masterGrid[i].Add(new AStarNode(new Vector2(j, i), 0, 1, tempImpassible, tempAttackable));
                    masterGrid[i][masterGrid[i].Count - 1].FScore = 9999999;
                }
            }

            if (EXCLUDES != null)
            {
                for (int i = 0; i < EXCLUDES.Count; i++)
                {
                    // Excluded positions are indexed directly and must lie inside the grid.
                    masterGrid[(int)EXCLUDES[i].Y][(int)EXCLUDES[i].X].Impassable = true;
                }
            }

            // Add a reference to the FIRST node we will check as a possible route
            viewableNodes.Add(masterGrid[(int)tempStart.Y][(int)tempStart.X]);
            viewableNodes[0].FScore = 0;

            // The open list is kept sorted by FScore, so the search stops as soon as END is the
            // best candidate, before END is expanded.
            while (viewableNodes.Count > 0 && !(viewableNodes[0].Pos.X == tempEnd.X && viewableNodes[0].Pos.Y == tempEnd.Y))
            {
                if (viewableNodes[0].Attackable == false)
                {
                    TestAStarNode(masterGrid, viewableNodes, usedNodes, currentMaxDist, tempEnd);
                }
                else
                {
                    usedNodes.Add(viewableNodes[0]);
                    viewableNodes.RemoveAt(0);
                }
            }

            List<Vector3> ret_path = new List<Vector3>();
            // A non-empty open list at this point means its head is END.
            if (viewableNodes.Count > 0)
            {
                AStarNode tempNode = viewableNodes[0];
                ret_path.Clear();

                // Follows Parent links from END back to START, then reverses the list to give
                // start-to-end order. When START equals END the result is that single position.
                while (true)
                {
                    Vector3 ii = this.GetGridLocation(tempNode.Pos).asset.Pos;
                    ret_path.Add(new Vector3(ii.X, ii.Y, ii.Z));

                    if (tempNode.Pos == tempStart)
                    {
                        break;
                    }
                    else
                    {
                        tempNode = masterGrid[(int)tempNode.Parent.Y][(int)tempNode.Parent.X];
                    }
                }

                ret_path.Reverse();
            }

            return ret_path;
        }

        //test another hexGrid Location with A* path algorithm
        public void TestAStarNode(List<List<AStarNode>> masterGrid, List<AStarNode> viewable, List<AStarNode> used, int mastDist, Vector2 end)
        {
            // Expands the head of the open list over six hex neighbours: up, left, down and right
            // in every row, plus two diagonals, which sit at X+1 in the adjacent rows for even
            // rows and at X-1 for odd rows. Each passable neighbour is offered to SetAStarNode one
            // step further than the head. Example: from (2,3), an odd row, the diagonals are (1,2)
            // and (1,4).
            if (viewable[0].Pos.Y != 0)if (masterGrid[(int)viewable[0].Pos.Y - 1].Count > viewable[0].Pos.X)if (!masterGrid[(int)viewable[0].Pos.Y - 1][(int)viewable[0].Pos.X].Impassable)
                {
                    SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y - 1][(int)viewable[0].Pos.X], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                }
            if (viewable[0].Pos.X != 0) if (!masterGrid[(int)viewable[0].Pos.Y][(int)viewable[0].Pos.X - 1].Impassable)
                {
                    SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y][(int)viewable[0].Pos.X - 1], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                }

            // Up and down also check that the adjacent row is long enough to hold column X.
            if (viewable[0].Pos.Y != masterGrid.Count - 1) if (masterGrid[(int)viewable[0].Pos.Y + 1].Count > viewable[0].Pos.X) if (!masterGrid[(int)viewable[0].Pos.Y + 1][(int)viewable[0].Pos.X].Impassable)
                {
                    SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y + 1][(int)viewable[0].Pos.X], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                }
            // Right requires X below the current row's last index, and left requires X above 0, so
            // no step leaves the row.
            if (viewable[0].Pos.X != masterGrid[(int)viewable[0].Pos.Y].Count - 1) if (!masterGrid[(int)viewable[0].Pos.Y][(int)viewable[0].Pos.X + 1].Impassable)
                {
                    SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y][(int)viewable[0].Pos.X + 1], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                }

            if (viewable[0].Pos.Y % 2 == 0)
            {

                // Diagonal steps test X against the adjacent row's last index, or against 0 on odd
                // rows, before indexing.
                if (viewable[0].Pos.Y != masterGrid.Count - 1) if (viewable[0].Pos.X != masterGrid[(int)viewable[0].Pos.Y + 1].Count - 1) if (!masterGrid[(int)viewable[0].Pos.Y + 1][(int)viewable[0].Pos.X + 1].Impassable)
                    {
                        SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y + 1][(int)viewable[0].Pos.X + 1], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                    }
                if (viewable[0].Pos.Y != 0) if (viewable[0].Pos.X != masterGrid[(int)viewable[0].Pos.Y - 1].Count - 1) if (!masterGrid[(int)viewable[0].Pos.Y - 1][(int)viewable[0].Pos.X + 1].Impassable)
                    {
                        SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y - 1][(int)viewable[0].Pos.X + 1], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                    }
            }
            else
            {
                if (viewable[0].Pos.Y != masterGrid.Count - 1) if (viewable[0].Pos.X != 0) if (!masterGrid[(int)viewable[0].Pos.Y + 1][(int)viewable[0].Pos.X - 1].Impassable)
                    {
                        SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y + 1][(int)viewable[0].Pos.X - 1], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                    }
                if (viewable[0].Pos.Y != 0) if (viewable[0].Pos.X != 0) if (!masterGrid[(int)viewable[0].Pos.Y - 1][(int)viewable[0].Pos.X - 1].Impassable)
                    {
                        SetAStarNode(viewable, used, masterGrid[(int)viewable[0].Pos.Y - 1][(int)viewable[0].Pos.X - 1], new Vector2(viewable[0].Pos.X, viewable[0].Pos.Y), viewable[0].CurrentDist + 1, mastDist, end);
                    }
            }

            // The head moves to the closed list so it cannot be reopened, and the sort puts the
            // lowest FScore at index 0 for the next call.
            used.Add(viewable[0]);
            viewable.RemoveAt(0);

            viewable.Sort(delegate(AStarNode n1, AStarNode n2)
                        { return n1.FScore.CompareTo(n2.FScore); });
        }

        /// <summary>
        /// Scores nextNode as travelled distance d plus (Cost - 1), plus the straight-line distance
        /// to target when a target is given. Example: nextNode at (3,2), target (6,6), d 2 and Cost
        /// 1 give 5 + 2 + 0 = 7.
        /// </summary>
        public void SetAStarNode(List<AStarNode> viewable, List<AStarNode> used, AStarNode nextNode, Vector2 nextParent, float d, int mastDist, Vector2 target)
        {
            float dist = 9999;

            // estimated distance from end
            if (target.X == -1 && target.Y == -1)
            {
                dist = d + (nextNode.Cost - 1);
            }
            else
            {
                dist = (float)Math.Sqrt((Math.Pow(Math.Abs(nextNode.Pos.X - target.X), 2) + (float)Math.Pow(Math.Abs(nextNode.Pos.Y - target.Y), 2))) + d + (nextNode.Cost - 1);
            }


            List<AStarNode> check = new List<AStarNode>();
            // Membership is tested by position in both the open and the closed list.
            check = viewable.Where(t => t.Pos.X == nextNode.Pos.X && t.Pos.Y == nextNode.Pos.Y).ToList();
            List<AStarNode> check_t = new List<AStarNode>();
            if (used.Count > 0)
            {
                check_t = used.Where(t => t.Pos.X == nextNode.Pos.X && t.Pos.Y == nextNode.Pos.Y).ToList();
            }

            // A node new to both lists is opened only if d is within mastDist. A node already open
            // is re-parented only when the new score is lower. A closed node is never changed.
            if (check.Count == 0 && check_t.Count == 0 && d <= mastDist)
            {
                viewable.Add(nextNode);
                nextNode.SetNode(nextParent, dist, d + (nextNode.Cost - 1));
            }

            else if (check.Count > 0)
            {
                if (dist < nextNode.FScore)
                {
                    nextNode.SetNode(nextParent, dist, d + (nextNode.Cost - 1));
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads where the mouse button is over the model and selects the proper HexGridLocation.
        /// </summary>
        /// <returns></returns>
        public HexGridLocation GetClickGridLocation()
        {
            float? bestIntersectionDist = null, currentIntersectionDist = null;

            // Acts only on the frame the left button is released after being pressed, so a held
            // button returns null until it is let go.
            if (Globals.mouse.New.LeftButton == ButtonState.Released && Globals.mouse.Old.LeftButton == ButtonState.Pressed)
            {
                Ray r = Globals3d.MousePicking(new Vector2(Globals.mouse.newMousePos.X, Globals.mouse.newMousePos.Y));

                bestIntersectionDist = null;

                int two = 0, three = 0;

                currentIntersectionDist = null;
                bestIntersectionDist = null;

                for (int i = 0; i < rows.Count; i++)
                {
                    for (int j = 0; j < rows[i].slots.Count; j++)
                    {
                        currentIntersectionDist = r.Intersects(rows[i].slots[j].asset.BB);

                        if (currentIntersectionDist != null)
                        {
                            if (bestIntersectionDist == null || currentIntersectionDist < bestIntersectionDist)
                            {
                                bestIntersectionDist = currentIntersectionDist;
                                two = i;
                                three = j;
                            }

                        }
                    }
                }

                // A click that hits no slot returns null.
                if (bestIntersectionDist == null)
                {
                    return null;
                }

                return rows[two].slots[three];
            }

            return null;
        }

        /// <summary>
        /// Sums segment lengths from waypoint index node onward, stopping before the trailing 0.
        /// Example: with entries 5, 3, 0, node 0 gives 8, node 1 gives 3 and node 2 gives 0.
        /// </summary>
        public float GetPathDistanceFromNode(int node)
        {
            float calc_dist = 0;

            for (int i = node; i < distanceBetweenNodes.Count - 1; i++)
            {
                calc_dist = calc_dist + distanceBetweenNodes[i];
            }

            return calc_dist;
        }

        /// <summary>
        /// Returns null for any position outside the grid. A negative index makes the list indexer
        /// throw, and the catch turns that into null. Fractional coordinates are truncated by the
        /// casts.
        /// </summary>
        public HexGridLocation GetGridLocation(Vector2 pos)
        {
            try
            {
                if (rows.Count > pos.Y && rows[(int)pos.Y].slots.Count > pos.X)
                {
                    return rows[(int)pos.Y].slots[(int)pos.X];
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Linear scan for the first slot whose occupant is unit, returning (-1, -1) when it
        /// occupies none.
        /// </summary>
        public Vector2 GetGridLocationOfUnit(GridObject unit)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < rows[i].slots.Count; j++)
                {
                    if (unit == rows[i].slots[j].OccupiedBy)
                    {
                        return new Vector2(j, i);
                    }
                }
            }

            return new Vector2(-1, -1);
        }

        /// <summary>
        /// Lists the in-grid neighbours of START with the same parity rule as TestAStarNode;
        /// candidates outside the grid are dropped because GetGridLocation returns null for them.
        /// Example: (0,0), an even row, yields (1,0), (0,1) and (1,1).
        /// </summary>
        public List<Vector2> GetNeighbors(Vector2 START)
        {
            List<Vector2> testThese = new List<Vector2>();

            testThese.Add(new Vector2(START.X - 1, START.Y));
            testThese.Add(new Vector2(START.X + 1, START.Y));

            testThese.Add(new Vector2(START.X, START.Y - 1));
            testThese.Add(new Vector2(START.X, START.Y + 1));


            if (START.Y % 2 == 0)
            {
                testThese.Add(new Vector2(START.X + 1, START.Y - 1));
                testThese.Add(new Vector2(START.X + 1, START.Y + 1));
            }
            else
            {
                testThese.Add(new Vector2(START.X - 1, START.Y - 1));
                testThese.Add(new Vector2(START.X - 1, START.Y + 1));
            }

            List<Vector2> ret = new List<Vector2>();
            for (int i = 0; i < testThese.Count; i++)
            {
                HexGridLocation iii = this.GetGridLocation(testThese[i]);
                if (iii != null)
                {
                    ret.Add(testThese[i]);
                }
            }

            return ret;
        }

        /// <summary>
        /// Narrows GetNeighbors to slots that are neither impassable nor occupied.
        /// </summary>
        public List<Vector2> GetEmptyNeighbors(Vector2 START)
        {
            List<Vector2> testThese = this.GetNeighbors(START);

            for(int i=0; i<testThese.Count; i++)
            {
                HexGridLocation iii = this.GetGridLocation(testThese[i]);
                if (iii.Impassable || iii.occupiedBy != null)
                {
                    // Stepping i back after RemoveAt stops the element that shifts into position i
                    // from being skipped.
                    testThese.RemoveAt(i);
                    i--;
                }
            }

            return testThese;
        }

        /// <summary>
        /// Picks the entries of nodeList that are adjacent to start by position alone, without
        /// reading the grid. An entry qualifies if it is in the same row one column away, in the
        /// same column one row away, or on the parity diagonal (X+1 for even rows, X-1 for odd).
        /// start itself never qualifies.
        /// </summary>
        public List<AStarNode> GetNeighborsFromList(AStarNode start, List<AStarNode> nodeList)
        {
            List<AStarNode> testThese = new List<AStarNode>();

            for (int k = 0; k < nodeList.Count; k++)
            {
                if (start != nodeList[k] && ((Math.Abs(start.Pos.X - nodeList[k].Pos.X) <= 1 && start.Pos.Y - nodeList[k].Pos.Y == 0) || (Math.Abs(start.Pos.Y - nodeList[k].Pos.Y) <= 1 && start.Pos.X - nodeList[k].Pos.X == 0)))
                {
                    testThese.Add(nodeList[k]);
                }
                else if (start.Pos.Y % 2 == 0)
                {
                    if (Math.Abs(start.Pos.Y - nodeList[k].Pos.Y) == 1 && nodeList[k].Pos.X - start.Pos.X == 1)
                    {
                        testThese.Add(nodeList[k]);
                    }
                }
                else
                {
                    if (Math.Abs(start.Pos.Y - nodeList[k].Pos.Y) == 1 && nodeList[k].Pos.X - start.Pos.X == -1)
                    {
                        testThese.Add(nodeList[k]);
                    }
                }
            }

            return testThese;
        }

        /// <summary>
        /// Converts a world position to (column, row), or null if it falls outside the grid. The
        /// row comes from Y, with rows advancing toward negative Y, and even rows subtract half a
        /// hex width from X before dividing. Example: hexWidth 10 and POS (27, -20) give row
        /// (int)((-20 - 4.33) / -8.66) = 2 and, since that row is even, column (int)((27 - 5) / 10)
        /// = 2.
        /// </summary>
        public Vector2? GetGridPos(Vector3 POS)
        {
            int gridy = (int)((POS.Y - 0.866 * hexWidth / 2) / (-0.866 * hexWidth));
            Vector2? output = new Vector2((int)((POS.X - (hexWidth / 2) * ((gridy + 1) % 2)) / hexWidth), gridy);

            if (output.Value.X < 0 || output.Value.Y < 0 || output.Value.Y > rows.Count - 1 || output.Value.X > rows[(int)output.Value.Y].slots.Count - 1)
            {
                output = null;
            }
            else
            {
                //fudge
                List<HexGridLocation> bestThree = new List<HexGridLocation>();
                // The first estimate can miss near hex edges, so it and the surrounding slots are
                // gathered as candidates, and the one whose centre is nearest POS in X and Y wins.
                bestThree.Add(rows[(int)output.Value.Y].slots[(int)output.Value.X]);

                // Vertical is fine, need to test horizontals
                if (((int)output.Value.Y) % 2 == 0)
                {
                    // Even rows take the upper and lower slots at X and X+1; odd rows take X and
                    // X-1, the same pattern as the neighbour rule.
                    if ((int)(output.Value.Y) > 0)
                    {
                        if (rows[(int)output.Value.Y - 1].slots.Count > (int)output.Value.X)
                        {
                            bestThree.Add(rows[(int)output.Value.Y - 1].slots[(int)output.Value.X]);
                        }

                        if (rows[(int)output.Value.Y - 1].slots.Count > (int)(output.Value.X) + 1)
                        {
                            bestThree.Add(rows[(int)output.Value.Y - 1].slots[(int)output.Value.X + 1]);
                        }
                    }
                    if ((int)(output.Value.Y) < rows.Count - 1)
                    {
                        if (rows[(int)output.Value.Y + 1].slots.Count > (int)output.Value.X)
                        {
                            bestThree.Add(rows[(int)output.Value.Y + 1].slots[(int)output.Value.X]);
                        }

                        if (rows[(int)output.Value.Y + 1].slots.Count > (int)(output.Value.X) + 1)
                        {
                            bestThree.Add(rows[(int)output.Value.Y + 1].slots[(int)output.Value.X + 1]);
                        }
                    }
                }
                else //Odd numbers
                {
                    if ((int)(output.Value.Y) > 0)
                    {
                        if (rows[(int)output.Value.Y - 1].slots.Count > (int)output.Value.X)
                        {
                            bestThree.Add(rows[(int)output.Value.Y - 1].slots[(int)output.Value.X]);
                        }

                        if (!((int)output.Value.X - 1 < 0))
                        {
                            bestThree.Add(rows[(int)output.Value.Y - 1].slots[(int)output.Value.X - 1]);
                        }
                    }
                    if ((int)(output.Value.Y) < rows.Count - 1)
                    {
                        if (rows[(int)output.Value.Y + 1].slots.Count > (int)output.Value.X)
                        {
                            bestThree.Add(rows[(int)output.Value.Y + 1].slots[(int)output.Value.X]);
                        }

                        if (!((int)output.Value.X - 1 < 0))
                        {
                            bestThree.Add(rows[(int)output.Value.Y + 1].slots[(int)output.Value.X - 1]);
                        }
                    }
                }


                //Horizontal Stuff (always reevalutuate to ensure best three)
                if (output.Value.X > 0)
                {
                    // Adds the left and right slots of the same row.
                    bestThree.Add(rows[(int)output.Value.Y].slots[(int)Math.Ceiling(output.Value.X) - 1]);
                }
                if (output.Value.X < rows[(int)output.Value.Y].slots.Count - 1)
                {
                    bestThree.Add(rows[(int)output.Value.Y].slots[(int)output.Value.X + 1]);
                }


                int bestOption = 999999;
                float bestDistance = 000;
                float bestDistanceSave = 999999;
                // Stops early once a candidate centre lies within half a hex width; otherwise the
                // strictly nearest candidate is kept, ties going to the earlier one.
                for (int i = 0; i < bestThree.Count; i++)
                {
                    bestDistance = Globals.GetDistance(new Vector2(POS.X, POS.Y), new Vector2(bestThree[i].asset.Pos.X, bestThree[i].asset.Pos.Y));
                    if (bestDistance < bestDistanceSave)
                    {
                        bestDistanceSave = bestDistance;
                        bestOption = i;

                        if (bestDistanceSave < hexWidth / 2)
                        {
                            break;
                        }
                    }
                }

                if (bestOption < 999999)
                {
                    // The chosen slot is mapped back to coordinates by searching the whole grid
                    // for it.
                    output = ReturnGridLocationOfGridObject(bestThree[bestOption]);
                }

                // Rechecked because that search returns (-1, -1) when the slot is not found.
                if (output.Value.X < 0 || output.Value.Y < 0 || output.Value.Y > rows.Count - 1 || output.Value.X > rows[(int)output.Value.Y].slots.Count - 1)
                {
                    output = null;
                }

            }

            return output;
        }

        /// <summary>
        /// Returns a copy of the slot centre; POS must lie inside the grid.
        /// </summary>
        public Vector3 GetWorldPos(Vector2 POS)
        {
            return new Vector3(rows[(int)POS.Y].slots[(int)POS.X].asset.Pos.X, rows[(int)POS.Y].slots[(int)POS.X].asset.Pos.Y, rows[(int)POS.Y].slots[(int)POS.X].asset.Pos.Z);
        }

        public bool IsLocationEmpty(Vector2 POS)
        {
            if (rows[(int)POS.Y].slots[(int)POS.X].OccupiedBy == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places OBJ only if POS is not a start or waypoint tile and holds no impassable occupant.
        /// An impassable OBJ must also leave every route segment findable with POS blocked. Returns
        /// whether OBJ was placed.
        /// </summary>
        public bool AddObjectToGrid(GridObject OBJ, Vector2 POS)
        {
            bool badSpot = false;

            // THIS CODE FORBIDS placement at known important locations
            for(int i=0; i<starts.Count; i++)
            {
                // Start and waypoint tiles are reserved, so placement there always fails.
                if (starts[i].gridPos == POS)
                {
                    badSpot = true;
                }
            }
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].gridPos == POS)
                {
                    badSpot = true;
                }
            }


            // A tile holding an impassable occupant is refused; a passable occupant is
            // overwritten.
            if ((rows[(int)POS.Y].slots[(int)POS.X].OccupiedBy == null || !(rows[(int)POS.Y].slots[(int)POS.X].OccupiedBy.impassible)) && badSpot == false) // Only add the OBJ IF it is not impassible
            {
                bool badCombination = false;

                // The trials repath a scratch node rather than the waypoints, so nothing in starts
                // or nodes is repathed here.
                GridPathNode testNode = new GridPathNode(new Vector2(0,0));
                List<Vector2> testImpass = new List<Vector2>();

                // POS is passed as an exclusion, so each trial route is computed as if the tile
                // were already blocked.
                testImpass.Add(new Vector2(POS.X, POS.Y));
                for (int i = 0; i < starts.Count; i++)
                {
                    testNode.gridPos = new Vector2(starts[i].gridPos.X, starts[i].gridPos.Y);
                    // Each start must still reach the first waypoint; an empty currentPath after
                    // Repath counts as a cut route.
                    testNode.Repath(this, nodes[0].gridPos, testImpass);
                    if (testNode.currentPath.Count == 0)
                    {
                        badCombination = true;
                        break;
                    }
                }

                if(badCombination==false)
                for (int i = 0; i < nodes.Count - 1; i++)
                {
                    testNode.gridPos = new Vector2(nodes[i].gridPos.X, nodes[i].gridPos.Y);
                    // Then each waypoint must still reach its successor; the first failure stops
                    // the checks.
                    testNode.Repath(this, nodes[i + 1].gridPos, testImpass);
                    if (testNode.currentPath.Count == 0)
                    {
                        badCombination = true;
                        break;
                    }
                }

                // The trial result only gates impassable objects; a passable OBJ is placed even if
                // a trial failed.
                if (badCombination == false || !OBJ.impassible)
                {
                    rows[(int)POS.Y].slots[(int)POS.X].OccupiedBy = OBJ;
                    // OBJ is moved to the slot centre. Paths are not recomputed here;
                    // RepathAllNodes does that.
                    OBJ.Pos = new Vector3(rows[(int)POS.Y].slots[(int)POS.X].asset.Pos.X, rows[(int)POS.Y].slots[(int)POS.X].asset.Pos.Y, rows[(int)POS.Y].slots[(int)POS.X].asset.Pos.Z);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears whatever occupies POS without comparing it to OBJ. Returns false when the tile
        /// was already empty.
        /// </summary>
        public bool RemoveObjectFromGrid(GridObject OBJ, Vector2 POS)
        {
            if (rows[(int)POS.Y].slots[(int)POS.X].OccupiedBy != null)
            {
                rows[(int)POS.Y].slots[(int)POS.X].OccupiedBy = null;
                return true;
            }
            return false;
        }


        /// <summary>
        /// Linear search using Equals, returning (-1, -1) when OBJ is null or not in the grid.
        /// </summary>
        public Vector2 ReturnGridLocationOfGridObject(HexGridLocation OBJ)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < rows[i].slots.Count; j++)
                {
                    if (OBJ != null && OBJ.Equals(rows[i].slots[j]))
                    {
                        return new Vector2(j, i);
                    }
                }
            }

            return new Vector2(-1, -1);
        }

        /// <summary>
        /// All segment paths are recomputed first because CalculatePathDistanceFromNodes reads
        /// them. nodes must hold at least one waypoint whenever starts is non-empty.
        /// </summary>
        public void RepathAllNodes()
        {
            // Repath all known nodes
            for (int i = 0; i < starts.Count; i++)
            {
                starts[i].Repath(this, nodes[0].gridPos, null);
            }

            for (int i = 0; i < nodes.Count - 1; i++)
            {
                nodes[i].Repath(this, nodes[i + 1].gridPos, null);
            }

            this.CalculatePathDistanceFromNodes();
        }

        /// <summary>
        /// Total slot count across all rows, for example 96 for 8 rows of 12.
        /// </summary>
        public int TotalSlots()
        {
            int temp = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                temp = temp + rows[i].slots.Count;
            }

            return temp;
        }

        /// <summary>
        /// Draws the shared marker once at each start and waypoint tile and once at each point of
        /// every currentPath, updating it before each draw. Every position is raised by the bobbing
        /// pathModelPos.
        /// </summary>
        public void DrawPath(Texture2D SHADOWMAP)
        {
            for (int i = 0; i < starts.Count; i++)
            {
                this.pathModel.Pos = this.GetWorldPos(new Vector2(starts[i].gridPos.X, starts[i].gridPos.Y)) + this.pathModelPos;
                this.pathModel.Update();
                this.pathModel.Draw(SHADOWMAP);

                for (int j = 0; j < starts[i].currentPath.Count; j++)
                {
                    this.pathModel.Pos = starts[i].currentPath[j] + pathModelPos;
                    this.pathModel.Update();
                    this.pathModel.Draw(SHADOWMAP);
                }
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                this.pathModel.Pos = this.GetWorldPos(new Vector2(nodes[i].gridPos.X, nodes[i].gridPos.Y)) + this.pathModelPos;
                this.pathModel.Update();
                this.pathModel.Draw(SHADOWMAP);

                for (int j = 0; j < nodes[i].currentPath.Count; j ++)
                {
                    this.pathModel.Pos = nodes[i].currentPath[j] + pathModelPos;
                    this.pathModel.Update();
                    this.pathModel.Draw(SHADOWMAP);
                }
            }

            for (int i = 0; i < displayAirPath.Count; i++)
            {
                this.airPathModel.Pos = new Vector3(displayAirPath[i].X, displayAirPath[i].Y, displayAirPath[i].Z);

                // Each arrow is turned toward the next air point; the last arrow keeps the
                // rotation set for the one before it.
                if (i + 1 < displayAirPath.Count)
                {
                    this.airPathModel.Rot = Globals3d.GraduallyTurnTowards(this.airPathModel.Pos, Vector3.Zero, displayAirPath[i + 1], (float)Math.PI * 2);
                }

                this.airPathModel.Draw(SHADOWMAP);
            }
        }

        /// <summary>
        /// Draws the tiles first, then the waypoint electricity, then the waypoint numbers.
        /// </summary>
        public void Draw(Texture2D SHADOWMAP)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Draw(SHADOWMAP);
            }

            for (int i = 0; i < nodeElectric.Count; i++)
            {
                nodeElectric[i].Draw(SHADOWMAP);
            }

            for (int i = 0; i < nodeNumbers.Count; i++)
            {
                nodeNumbers[i].Draw(SHADOWMAP);
            }

        }
    }
}
