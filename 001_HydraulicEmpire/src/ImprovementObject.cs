/*
 * A node of the improvement grid: a model carrying its own id, its parent's id, a level and a grid
 * cell. Its optional attachments are a connector, a type plane and a portrait; they move with the
 * node, update with it and draw after it. Each update, the connector is turned to point from the
 * node toward parentPos.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using System;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    public class ImprovementObject : GridObject
    {
        public int level;
        public string id;
        public string parent;
        public string towerId;
        public Vector2 gridLoc;
        public Vector3 parentPos;
        public Improvement improvement;
        public Doodad towerPortrait;
        public GridObject converbelt;
        public GridObject typePlane;

        public ImprovementObject(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s,
            PassObject PASSPROJECTILE, PassObject PASSEFFECT, string ID, string PARENT, int LEVEL, Vector2 GRIDLOC)
            : base(model, p, d, r, s)
        {
            id = ID;
            parent = PARENT;
            level = LEVEL;
            gridLoc = GRIDLOC;
            // parentPos starts at the node's own position; until it holds the parent's position,
            // the connector angle is taken between two equal points.
            parentPos = new Vector3(pos.X, pos.Y, pos.Z);
            hasUpdated = true;
        }

        public override Vector3 Pos
        {
            get { return base.Pos; }
            set 
            { 
                // Attachments move before the base position is set, so all share the new point.
                if (converbelt != null)
                {
                    converbelt.Pos = new Vector3(value.X, value.Y, value.Z);
                }
                if (typePlane != null)
                {
                    typePlane.Pos = new Vector3(value.X, value.Y, value.Z);
                }
                base.Pos = value; 
            }
        }

        public override void Update(List<Mob> mobs, int paused)
        {
            base.Update(mobs, paused);

            if (converbelt != null)
            {
                converbelt.Update();
                // typePlane is updated without a check of its own, so it must be set whenever
                // converbelt is.
                typePlane.Update();
                // The connector is turned a quarter turn (π/2) from the bearing toward the parent.
                converbelt.Rot = new Vector3(0f, 0f, Globals.RotateTowards(new Vector2(pos.X, pos.Y), new Vector2(parentPos.X, parentPos.Y)) + (float)(Math.PI / 2));
            }
            if (towerPortrait != null)
            {
                // The portrait hovers 4.5 units above the node.
                towerPortrait.Pos = new Vector3(pos.X, pos.Y, pos.Z + 4.5f);
                towerPortrait.Update();
            }
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            base.Draw(SHADOWMAP);
            if (converbelt != null)
            {
                converbelt.Draw(SHADOWMAP);
            }
            if (typePlane != null)
            {
                typePlane.Draw(SHADOWMAP);
            }
            if (towerPortrait != null)
            {
                towerPortrait.Draw(SHADOWMAP);
            }
        }
    }
}
