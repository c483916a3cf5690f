/*
 * Static scene state and helper math for the 3D layer. The camera, matrices and graphics device
 * live in static fields that callers set, and the helpers read them to convert between screen and
 * world space. graphicsDevice must be assigned before any projection, picking or depth-state call.
 * MousePicking casts a ray from a screen point, and WorldSpaceFromScreenSpaceAtHeight intersects
 * that ray with a horizontal plane. The turning helpers step a Z rotation toward a target's XY
 * heading by at most a given amount per call, and RadialMovement3D returns a capped step vector
 * toward a point. The other helpers test a point against a triangle, build rotations between
 * directions and switch depth-buffer state for opaque and transparent drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Object2d;

namespace Object3d
{
    public class Globals3d
    {
        public static Ray mouseRay;

        public static Matrix projectionMatrix;

        public static Matrix viewMatrix;

        public static BoundingFrustum ViewFrustum;

        public static GraphicsDevice graphicsDevice;

        public static Texture2D SceneShadowMap;

        /// <summary>
        /// Eye point for the look-at matrix in MousePicking, with viewPoint as the target and
        /// Vector3.Up as up.
        /// </summary>
        public static Vector3 cameraPosition = new Vector3(0, 0, 100);

        public static Vector3 viewPoint = new Vector3(0, 0, 0);

        /// <summary>
        /// Width over height, used by the perspective matrix in MousePicking.
        /// </summary>
        public static float aspectRatio = 1.6666666f;

        /// <summary>
        /// Scaled by 3, so the light sits at (-45, -90, 105).
        /// </summary>
        public static Vector3 lightPos = new Vector3(-15, -30, 35) * 3;

        /// <summary>
        /// Straight-line Euclidean distance, computed in double precision and narrowed to float.
        /// </summary>
        public static float Distance3d(Vector3 start, Vector3 target)
        {
            return (float)(Math.Sqrt(Math.Pow(target.X - start.X, 2) + Math.Pow(target.Y - start.Y, 2) + Math.Pow(target.Z - start.Z, 2)));
        }

        public static List<Vector3> AStar2D(Basic3d start, Vector3 end, List<Basic3d> objs)
        {
            List<Vector3> x = new List<Vector3>();


            return x;
        }
        float AStarScore(Vector3 start, Vector3 end, float traveled)
        {
            return traveled + 1;
        }
        /// <summary>
        /// Projects with the stored projectionMatrix and viewMatrix and an identity world matrix,
        /// so both must be current. The depth component of the projected point is dropped.
        /// </summary>
        public static Vector2 WorldSpaceToScreenSpace(Vector3 POS)
        {
            Vector3 P = graphicsDevice.Viewport.Project(POS, projectionMatrix, viewMatrix, Matrix.Identity);

            return new Vector2(P.X, P.Y);
        }

        /// <summary>
        /// Returns STARTROT with only Z changed, turned toward the XY heading from STARTPOS to
        /// TARGET by at most MAXROT per call.
        /// </summary>
        public static Vector3 GraduallyTurnTowards(Vector3 STARTPOS, Vector3 STARTROT, Vector3 TARGET, float MAXROT)
        {
            float fullRot = Globals.RotateTowards(new Vector2(STARTPOS.X, STARTPOS.Y), new Vector2(TARGET.X, TARGET.Y));
            // A negative current angle is shifted up by 2π before it is compared with the target
            // heading.
            float totalRot = STARTROT.Z;
            if (totalRot < 0)
            {
                totalRot += (float)Math.PI * 2;
            }

            float difference = fullRot - totalRot;
            float sign = 1;
            if (difference != 0)
            {
                sign = difference / Math.Abs(difference);
            }

            // When the raw difference is more than half a turn, the other way round is shorter.
            // For a target of 6.0 and a current angle of 0.5, the difference 5.5 becomes 2π - 5.5,
            // about 0.78, and the sign flips to negative.
            if (difference > Math.PI)
            {
                difference = (float)Math.PI - (difference - (float)Math.PI);
                sign = -1;
            }
            else if (difference < -1 * Math.PI)
            {
                difference = (float)Math.PI + (difference + (float)Math.PI);
                sign = 1;
            }

            Vector3 ReturnRot = STARTROT;
            // A target heading of exactly 0 leaves the rotation unchanged.
            if (fullRot != 0)
            {
                //Rotate to that position

                float turnRot = (float)(Math.Min(MAXROT, Math.Abs(difference))) * sign;

                ReturnRot = new Vector3(STARTROT.X, STARTROT.Y, STARTROT.Z + turnRot);
                // Once Z passes ±6.28 it is pulled back by 6.28 toward zero, which keeps the angle
                // within about one turn.
                if (ReturnRot.Z > 6.28f || ReturnRot.Z < -6.28f)
                {
                    ReturnRot = new Vector3(ReturnRot.X, ReturnRot.Y, ReturnRot.Z - 6.28f * ReturnRot.Z / Math.Abs(ReturnRot.Z));
                }
            }
            return ReturnRot;
        }
        /// <summary>
        /// Does the same turn as the other overload, but reads Pos and Rot from ITEM. It stores the
        /// target heading in ITEM.fullRot and the wrapped difference in ITEM.totalRot. When the
        /// heading is exactly 0 it returns Vector3.Zero instead of the current rotation.
        /// </summary>
        public static Vector3 GraduallyTurnTowards(Animated3d ITEM, Vector3 TARGET, float MAXROT)
        {
            ITEM.fullRot = Globals.RotateTowards(new Vector2(ITEM.Pos.X, ITEM.Pos.Y), new Vector2(TARGET.X, TARGET.Y));
            float totalRot = ITEM.Rot.Z;
            if (totalRot < 0)
            {
                totalRot += (float)Math.PI * 2;
            }

            float difference = ITEM.fullRot - totalRot;
            float sign = 1;
            if (difference != 0)
            {
                sign = difference / Math.Abs(difference);
            }

            if (difference > Math.PI)
            {
                difference = (float)Math.PI - (difference - (float)Math.PI);
                sign = -1;
            }
            else if (difference < -1 * Math.PI)
            {
                difference = (float)Math.PI + (difference + (float)Math.PI);
                sign = 1;
            }

            Vector3 ReturnRot = Vector3.Zero;
            if (ITEM.fullRot != 0)
            {
                //Rotate to that position

                float turnRot = (float)(Math.Min(MAXROT, Math.Abs(difference))) * sign;

                ReturnRot = new Vector3(ITEM.Rot.X, ITEM.Rot.Y, ITEM.Rot.Z + turnRot);
                ITEM.totalRot = difference;
                if (ReturnRot.Z > 6.28f || ReturnRot.Z < -6.28f)
                {
                    ReturnRot = new Vector3(ReturnRot.X, ReturnRot.Y, ReturnRot.Z - 6.28f * ReturnRot.Z / Math.Abs(ReturnRot.Z));
                }
            }
            return ReturnRot;
        }

        /// <summary>
        /// Unprojects the screen point at depth 0 and depth 1, then returns a ray from the near
        /// point along the normalized near-to-far direction. The matrices are rebuilt here from
        /// cameraPosition, viewPoint and aspectRatio, with a 45° field of view and clip planes at 1
        /// and 10000; projectionMatrix and viewMatrix are not used.
        /// </summary>
        public static Ray MousePicking(Vector2 mouse)
        {
            Vector3 nearsource = new Vector3(mouse.X, mouse.Y, 0f);
            Vector3 farsource = new Vector3(mouse.X, mouse.Y, 1);
            Vector3 nearPoint = graphicsDevice.Viewport.Unproject(nearsource, Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), aspectRatio, 1f, 10000f), Matrix.CreateLookAt(cameraPosition, viewPoint, Vector3.Up), Matrix.Identity);
            Vector3 farPoint = graphicsDevice.Viewport.Unproject(farsource, Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), aspectRatio, 1f, 10000f), Matrix.CreateLookAt(cameraPosition, viewPoint, Vector3.Up), Matrix.Identity);
            Vector3 direction = farPoint - nearPoint;
            direction.Normalize();
            return new Ray(nearPoint, direction);
        }

        /// <summary>
        /// Returns a displacement, not a new position. The axis with the largest distance to focus
        /// moves by speed, and the others move in proportion. With pos at the origin, focus at (10,
        /// 5, 0) and speed 2, the step is (2, 1, 0). Each component is then clamped to the
        /// remaining distance, so speed 20 gives (10, 5, 0). Equal positions give Vector3.Zero.
        /// </summary>
        public static Vector3 RadialMovement3D(Vector3 focus, Vector3 pos, float speed)
        {
            if (focus != pos)
            {
                Vector3 a = pos;
                float xDist = focus.X - a.X;
                float yDist = focus.Y - a.Y;
                float zDist = focus.Z - a.Z;
                float xDist2 = 0, yDist2 = 0, zDist2 = 0;
                if (Math.Abs(xDist) >= Math.Abs(yDist) && Math.Abs(xDist) >= Math.Abs(zDist) && xDist != 0)
                {
                    xDist2 = xDist / Math.Abs(xDist) * speed;
                    yDist2 = yDist / Math.Abs(xDist) * speed;
                    zDist2 = zDist / Math.Abs(xDist) * speed;
                }
                else if (Math.Abs(yDist) >= Math.Abs(xDist) && Math.Abs(yDist) >= Math.Abs(zDist) && yDist != 0)
                {
                    yDist2 = yDist / Math.Abs(yDist) * speed;
                    xDist2 = xDist / Math.Abs(yDist) * speed;
                    zDist2 = zDist / Math.Abs(yDist) * speed;
                }
                else if (Math.Abs(zDist) >= Math.Abs(yDist) && Math.Abs(zDist) >= Math.Abs(xDist) && zDist != 0)
                {
                    yDist2 = yDist / Math.Abs(zDist) * speed;
                    xDist2 = xDist / Math.Abs(zDist) * speed;
                    zDist2 = zDist / Math.Abs(zDist) * speed;
                }
                else
                {
                    // Fallback for when no dominant-axis test matched: it scales by the Y
                    // distance, or returns no movement when that distance is zero.
                    if (yDist != 0)
                    {
                        yDist2 = yDist / Math.Abs(yDist) * speed;
                        xDist2 = xDist / Math.Abs(yDist) * speed;
                        zDist2 = zDist / Math.Abs(yDist) * speed;
                    }
                    else
                    {
                        yDist2 = 0;
                        xDist2 = 0;
                        zDist2 = 0;
                    }
                }
                // The clamps keep the step from overshooting focus on any axis.
                if (Math.Abs(xDist2) > Math.Abs(xDist))
                    xDist2 = xDist;
                if (Math.Abs(yDist2) > Math.Abs(yDist))
                    yDist2 = yDist;
                if (Math.Abs(zDist2) > Math.Abs(zDist))
                    zDist2 = zDist;

                return new Vector3(xDist2, yDist2, zDist2);
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// Tests whether D lies inside triangle ABC as seen from above; only X and Y enter the edge
        /// cross products, so Z is ignored. D counts as inside when all three signs agree. A zero
        /// counts with either sign, so points on an edge or a vertex pass. For A (0,0), B (1,0), C
        /// (0,1) and D (0.25,0.25), the products are 0.25, 0.5 and 0.25, so the result is true.
        /// </summary>
        public static bool TrianglePicking(Vector3 A, Vector3 B, Vector3 C, Vector3 D)
        {
            Vector3 v1 = new Vector3(B.X - A.X, B.Y - A.Y, B.Z - A.Z);
            Vector3 v2 = new Vector3(D.X - A.X, D.Y - A.Y, D.Z - A.Z);
            float v3 = (v1.X * v2.Y) - (v1.Y * v2.X);
            v1.X = C.X - B.X;
            v1.Y = C.Y - B.Y;
            v1.Z = C.Z - B.Z;
            v2.X = D.X - B.X;
            v2.Y = D.Y - B.Y;
            v2.Z = D.Z - B.Z;
            float v4 = (v1.X * v2.Y) - (v1.Y * v2.X);
            v1.X = A.X - C.X;
            v1.Y = A.Y - C.Y;
            v1.Z = A.Z - C.Z;
            v2.X = D.X - C.X;
            v2.Y = D.Y - C.Y;
            v2.Z = D.Z - C.Z;
            float v5 = (v1.X * v2.Y) - (v1.Y * v2.X);
            if ((v3 >= 0 && v4 >= 0 && v5 >= 0) || (v3 <= 0 && v4 <= 0 && v5 <= 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a rotation matrix that turns FORWARDVECTOR to point from StartPos toward
        /// TargetPos, using the Z axis for the half-turn case. FORWARDVECTOR should be unit length,
        /// because GetRotation reads its dot product as a cosine.
        /// </summary>
        public static Matrix RotateTo3D(Vector3 StartPos, Vector3 TargetPos, Vector3 FORWARDVECTOR)
        {
            Vector3 source = FORWARDVECTOR;

            Vector3 dest = Vector3.Normalize(TargetPos - StartPos);

            Quaternion quat = GetRotation(source, dest, new Vector3(0,0,1));

            return Matrix.CreateFromQuaternion(quat);
        }

        /// <summary>
        /// Returns the quaternion that turns source onto dest; both should be unit length. Nearly
        /// opposite vectors, whose cross product would be near zero, get a 180° turn about up.
        /// Nearly equal vectors give the identity. Otherwise the turn is the arccosine of the dot
        /// product, about their normalized cross product.
        /// </summary>
        public static Quaternion GetRotation(Vector3 source, Vector3 dest , Vector3 up)
        {
            float cosa = Vector3.Dot(source, dest);
            //check for the case of using opposite directional vectors
            if (Math.Abs(cosa - (-1.0f)) < 0.000001f)
            {
                return Quaternion.CreateFromAxisAngle(up, MathHelper.ToRadians(180));
            }
            //check for the case of using same directional vectors
            else if (Math.Abs(cosa - (1.0f)) < 0.000001f)
            {
                return Quaternion.Identity;
            }
            else //in all other cases
            {
                //get the angle between the 2 vectors
                float angle = (float)Math.Acos(cosa);
                //get the cross product of the 2 vectors
                Vector3 cross = Vector3.Cross(source, dest);
                cross = Vector3.Normalize(cross);
                return Quaternion.CreateFromAxisAngle(cross, angle);
            }
        }

        #region BoardMonkey

        /// <summary>
        /// Restores the default depth state, which both tests and writes depth.
        /// </summary>
        public static void SetGrapicsOpaque()
        {
            //gets the opaque depth stencil state
            graphicsDevice.DepthStencilState = DepthStencilState.Default;
        }

        /// <summary>
        /// Depth testing stays on, so transparent surfaces are hidden behind nearer opaque ones.
        /// Depth writes are off, so overlapping transparent surfaces do not hide each other. A new
        /// state object is created on every call.
        /// </summary>
        public static void SetGrapicsAlpha()
        {
            //gets the enabled depth stencil state
            DepthStencilState EnabledDepth = new DepthStencilState();
            EnabledDepth.DepthBufferEnable = true;
            EnabledDepth.DepthBufferWriteEnable = false;

            //applies it
            graphicsDevice.DepthStencilState = EnabledDepth;
        }

        #endregion BoardMonkey

        /// <summary>
        /// Casts the picking ray for the screen point and returns where it crosses the plane Z =
        /// HEIGHT, solving Position.Z + t·Direction.Z = HEIGHT for t. A ray from (0, 0, 100)
        /// pointing straight down meets HEIGHT 0 at t = 100, the point (0, 0, 0).
        /// </summary>
        public static Vector3 WorldSpaceFromScreenSpaceAtHeight(Vector2 SCREENLOCATION, float HEIGHT)
        {
            Ray r = MousePicking(SCREENLOCATION);
            float height = HEIGHT;
            Vector3 position = r.Position + ((height - r.Position.Z) / r.Direction.Z) * r.Direction;
            
            return position;
        }
    }
}
