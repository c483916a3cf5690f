/*
 * The base of every 3D thing the game places: scene assets, skinned models, towers, mobs,
 * projectiles and effects. It holds the ShaderPackage that draws it (BasePackage unless a subclass
 * picks another) and the one that draws it into the shadow map (none unless a subclass sets one),
 * its filter colour, flags for alpha, ground and always-drawn assets, its distance from the camera
 * (Scene sorts by it) and, for skinned subclasses, the animation players. Draw and DrawShadowMap
 * hand the drawing to those packages.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class Doodad : Animated3d
    {
        public ShaderPackage shaderPackage;
        protected ShaderPackage shadowPackage;
        protected AnimationPlayer animationPlayer, bindPlayer;
        protected Color filterColor;
        protected Vector3[] vertices;
        protected bool alwaysDraw, hasAlpha, isGround, hasBeenDrawn;
        public bool animate, hasUpdated;
        protected float distFromCamera;

        public Doodad(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s)
            : base(model, p, d, r, s)
        {
            filterColor = Color.White;
            shaderPackage = new BasePackage();
        }

        #region Properties

        public AnimationPlayer AnimationPlayer
        {
            get { return animationPlayer; }
        }

        public Color FilterColor
        {
            get { return filterColor; }
            set { filterColor = value; }
        }

        public Matrix RotMatrixAdditions
        {
            get { return rotMatrixAdditions; }
            set { rotMatrixAdditions = value; }
        }

        public Matrix WorldMat
        {
            get { return worldMat; }
        }

        public bool AlwaysDraw
        {
            get { return alwaysDraw; }
            set { alwaysDraw = value; }
        }

        public bool HasAlpha
        {
            get { return hasAlpha; }
            set { hasAlpha = value; }
        }

        public bool IsGround
        {
            get { return isGround; }
            set { isGround = value; }
        }

        public float DistFromCamera
        {
            get { return distFromCamera; }
            set { distFromCamera = value; }
        }

        #endregion

        /// <summary>
        /// Reads the vertex positions of the model's first mesh part into vertices.
        /// </summary>
        protected void GetVerticies()
        {
            ModelMeshPart part = myModel.Meshes[0].MeshParts[0];
            VertexBuffer buffer = part.VertexBuffer;
            int stride = buffer.VertexDeclaration.VertexStride;
            int offset = 0;
            foreach (VertexElement element in buffer.VertexDeclaration.GetVertexElements())
            {
                if (element.VertexElementUsage == VertexElementUsage.Position)
                {
                    offset = element.Offset;
                }
            }
            vertices = new Vector3[part.NumVertices];
            buffer.GetData(part.VertexOffset * stride + offset, vertices, 0, part.NumVertices, stride);
        }

        /// <summary>
        /// The rotation the shader packages draw with: X, then Y, then Z, then rotMatrixAdditions.
        /// </summary>
        public virtual Matrix GetRotation()
        {
            return Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z) * rotMatrixAdditions;
        }

        public virtual void Draw(Texture2D SHADOWMAP)
        {
            shaderPackage.Draw(this, SHADOWMAP);
        }

        public virtual void DrawShadowMap()
        {
            if (shadowPackage != null)
            {
                shadowPackage.Draw(this);
            }
        }
    }
}
