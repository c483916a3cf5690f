/*
 * The plain 3D object under every model the games place: a model at pos, turned by rot (radians
 * about X, then Y, then Z), scaled by scale, with dims as the half extents of its bounding box. It
 * keeps the addon textures (named diffuse maps that can replace the model's own; the last active
 * one wins) and the normal and specular maps its shaders read. Setting Pos moves the bounding box
 * with it, and so does Update (units move by changing pos itself). Draw draws the model with its
 * own effects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object3d
{
    public class Basic3d
    {
        protected Vector3 pos, dims, rot, scale;
        protected bool active;
        protected float alpha;
        protected Model myModel;
        protected BoundingBox bb;
        protected Matrix matRotation, worldMat;
        protected Texture2D normalTexture, specularTexture;
        protected List<AddonTexture> addonTextures = new List<AddonTexture>();

        public Basic3d(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s)
        {
            myModel = model;
            pos = p;
            dims = d;
            rot = r;
            scale = s;
            active = true;
            alpha = 1.0f;
            worldMat = Matrix.Identity;
            matRotation = Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);
            bb = new BoundingBox(pos - dims, pos + dims);
        }

        #region Properties

        public virtual Vector3 Pos
        {
            get { return pos; }
            set { pos = value; SetBB(); }
        }

        public Vector3 Dims
        {
            get { return dims; }
        }

        public Vector3 Rot
        {
            get { return rot; }
            set { rot = value; }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        public virtual bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public virtual Model MyModel
        {
            get { return myModel; }
            set { myModel = value; }
        }

        public BoundingBox BB
        {
            get { return bb; }
        }

        public List<AddonTexture> AddonTextures
        {
            get { return addonTextures; }
        }

        public Texture2D NormalTexture
        {
            get { return normalTexture; }
            set { normalTexture = value; }
        }

        public Texture2D SpecularTexture
        {
            get { return specularTexture; }
            set { specularTexture = value; }
        }

        #endregion

        public void AddAddonTex(Texture2D TEX, string NAME)
        {
            addonTextures.Add(new AddonTexture(TEX, NAME));
        }

        /// <summary>
        /// Makes the addon texture called NAME the only active one.
        /// </summary>
        public void SetTex(string NAME)
        {
            for (int i = 0; i < addonTextures.Count; i++)
            {
                addonTextures[i].active = addonTextures[i].Name == NAME;
            }
        }

        public virtual void SetBB()
        {
            bb = new BoundingBox(pos - dims, pos + dims);
        }

        public virtual void Update()
        {
            matRotation = Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);
            SetBB();
        }

        public virtual void Draw()
        {
            Matrix[] bones = new Matrix[myModel.Bones.Count];
            myModel.CopyAbsoluteBoneTransformsTo(bones);
            Matrix world = Matrix.CreateScale(scale) * worldMat * matRotation * Matrix.CreateTranslation(pos);
            foreach (ModelMesh mesh in myModel.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    IEffectMatrices matrices = effect as IEffectMatrices;
                    if (matrices != null)
                    {
                        matrices.World = bones[mesh.ParentBone.Index] * world;
                        matrices.View = Globals3d.viewMatrix;
                        matrices.Projection = Globals3d.projectionMatrix;
                    }
                }
                mesh.Draw();
            }
        }
    }
}
