/*
 * A 3D object that turns and animates: rotMatrixAdditions is applied after the X, Y, Z rotation
 * (scenes use it to stand Y-up models on the Z-up ground), fullRot and totalRot are the heading
 * wanted and the turn still to make (Globals3d.GraduallyTurnTowards), transforms holds the last
 * skin matrices, and reverseAnimation plays clips backwards.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Object3d
{
    public class Animated3d : Basic3d
    {
        protected Matrix rotMatrixAdditions;
        protected Matrix[] transforms;
        protected int currentAnimation;
        public bool reverseAnimation;
        public float fullRot, totalRot;

        public Animated3d(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s)
            : base(model, p, d, r, s)
        {
            rotMatrixAdditions = Matrix.Identity;
            currentAnimation = 0;
            reverseAnimation = false;
        }

        public override void Update()
        {
            base.Update();
            matRotation *= rotMatrixAdditions;
        }
    }
}
