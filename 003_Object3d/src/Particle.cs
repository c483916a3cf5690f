/*
 * A short-lived colored triangle that drifts by a fixed velocity on each update and fades out as
 * its timer runs. Update moves it, rebuilds its three vertices around the new position and scales
 * their color by the time left. Draw renders the vertices through a BasicEffect on the shared
 * Globals3d.graphicsDevice.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Object2d;

namespace Object3d
{
    public class Particle
    {

        protected float height;
        protected float alpha;
        protected Vector3 pos;
        protected Vector3 vel;
        public VertexPositionColor[] verts;
        public Color color;
        protected McTimer timer;
        
        public Particle(Vector3 POS, Vector3 VEL, Color COLOR, float HEIGHT, int TIME)
        {
            height = HEIGHT;
            alpha = 0.75f;
            pos = POS;
            vel = VEL;
            color = COLOR;
            verts = new VertexPositionColor[3];
            verts[0].Position = pos + new Vector3(height / 2, 0, 0);
            verts[0].Color = COLOR;
            verts[1].Position = pos + new Vector3(-1 * height / 2, 0, 0);
            verts[1].Color = COLOR;
            
            timer = new McTimer(TIME);
        }

        #region Accessors and Mutators

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        public Vector3 Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        public Vector3 Vel
        {
            get { return vel; }
            set { vel = value; }
        }


        public McTimer Timer
        {
            get { return timer; }
        }
        #endregion

        public virtual void Update()
        {
            timer.UpdateTimer(Globals.gameTime);
            pos += vel;
            // Fade factor that runs from 0.75 at the start to 0 when the timer reaches MSec;
            // halfway through it is 0.375.
            float prog = (1 - (float)timer.Timer / (float)timer.MSec) * 0.75f;
            verts[0].Color = color * prog;
            verts[1].Color = color * prog;
            verts[2].Color = color * prog;
            // The top vertex sits two thirds of the height above pos and the base one third below,
            // so pos is the triangle's centroid.
            verts[0].Position = pos + new Vector3(0, height * 2 / 3, 0);
            verts[1].Position = pos + new Vector3(height / 2, -1 * height / 3, 0);
            verts[2].Position = pos + new Vector3(-1 * height / 2 , -1 * height / 3, 0);
        }

        /// <summary>
        /// The alpha field is applied to the effect on top of the faded vertex colors. Three
        /// vertices draw one triangle.
        /// </summary>
        public void Draw(BasicEffect basicEffect)
        {
            basicEffect.Alpha = alpha;
            basicEffect.CurrentTechnique.Passes[0].Apply();
            Globals3d.graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, verts, 0, verts.Length -2);
        }
    }
}
