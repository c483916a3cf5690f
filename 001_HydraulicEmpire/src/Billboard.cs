/*
 * Keeps a model turned toward the camera. The constructor reads the vertices, derives a face
 * normal and stores which axes may turn. Every Update re-aims those axes at
 * Globals3d.cameraPosition before the Doodad update runs, and GetRotation turns the angles held in
 * rot into a matrix.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class Billboard : Doodad
    {
        /// <summary>
        /// Unit normal of the first triangle of vertices; it keeps its default when CalculateNormal
        /// finds too few vertices.
        /// </summary>
        private Vector3 normal;
        public float distFromCamera;
        /// <summary>
        /// Per-axis switches: an axis turns toward the camera only when its component equals
        /// exactly 1.0f, and any other value keeps that axis's current angle.
        /// </summary>
        private Vector3 rotDirections;

        #region constructor
        public Billboard(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s, Vector3 ROTDIRECTIONS) : base(model, p, d, r, s)
        {
            GetVerticies();
            CalculateNormal();
            rotDirections = ROTDIRECTIONS;
        }
        #endregion
        #region overrides

        public override void Update()
        {
            // Aims first so that base.Update works with this frame's angles.
            RotateNormalToCamera();
            base.Update();
        }
        #endregion

        #region simple
        /// <summary>
        /// also known as the direction the billboard is facing
        /// </summary>
        public void CalculateNormal()
        {
            // Needs at least four vertices; with null or fewer vertices, the previous normal is
            // kept.
            if ((vertices != null) && (vertices.Length) > 3)
            {
                Vector3 a = vertices[1] - vertices[0];
                Vector3 b = vertices[2] - vertices[0];
                normal = Vector3.Cross(a, b);
                normal.Normalize();
            }
        }

        /// <summary>
        /// Rotates the billboard to face the camera
        /// </summary>
        public void RotateNormalToCamera()
        {

            float turnAngleX = rot.X;
            float turnAngleY = rot.Y;
            float turnAngleZ = rot.Z;

            if (rotDirections.X == 1.0f)
            {
                turnAngleX = -Globals.RotateTowards(new Vector2(pos.Y, pos.Z), new Vector2(Globals3d.cameraPosition.Y, Globals3d.cameraPosition.Z));
            }
            if (rotDirections.Y == 1.0f)
            {

                turnAngleY = -Globals.RotateTowards(new Vector2(pos.X, pos.Z), new Vector2(Globals3d.cameraPosition.X, Globals3d.cameraPosition.Z));
            }
            if (rotDirections.Z == 1.0f)
            {

                turnAngleZ = Globals.RotateTowards(new Vector2(pos.X, pos.Y), new Vector2(Globals3d.cameraPosition.X, Globals3d.cameraPosition.Y));
            }

            rot = new Vector3(turnAngleX, turnAngleY, turnAngleZ);
        }

        public override Matrix GetRotation()
        {
            // X is applied first, then Y, then Z, because XNA multiplies row vectors from the
            // left.
            return Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);
        }
        #endregion
    }
}
