/*
 * Drives one ModelBone from a stored base transform plus Euler angles. Update writes the rotation
 * (X, then Y, then Z) composed before transform into bone.Transform; RemoveRot writes transform
 * alone, restoring the base pose while keeping rot for later. Rotation returns the same matrix
 * without touching the bone, and setting Rot or Transform changes the bone only once Update runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Object2d;
namespace Object3d
{
    /// <summary>
    /// Bone3d is a class to model bones.
    /// </summary>
    public class Bone3d
    {
        protected ModelBone bone;
        protected string name;
        protected Vector3 rot;
        protected Matrix transform;
        protected Matrix rotationMatrix;
        public Bone3d(ModelBone BONE, Matrix TRANSFORM, Vector3 ROT, string NAME)
        {
            bone = BONE;
            transform = TRANSFORM;
            rot = ROT;
            name = NAME;
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public Matrix Transform
        {
            get { return transform; }
            set { transform = value; }
        }
        public Matrix Rotation
        {
            get { return Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z); }
        }
        public Vector3 Rot
        {
            get { return rot; }
            set { rot = value; }
        }
        public void Update()
        {
            rotationMatrix = Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);
            // Rotation comes first, so the bone turns in its own local frame before its base
            // transform places it.
            bone.Transform = rotationMatrix * transform;
        }
        public void RemoveRot()
        {
            rotationMatrix = Matrix.CreateRotationX(rot.X) * Matrix.CreateRotationY(rot.Y) * Matrix.CreateRotationZ(rot.Z);
            bone.Transform = transform;
        }


    }
}
