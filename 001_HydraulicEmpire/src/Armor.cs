/*
 * Pins a model to a named bone of a unit: each Update clears rotation, copies the unit's position
 * when onTarget is set, and takes the world matrix from that bone's absolute transform either way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Object3d;

namespace Hydraulic_Empire
{
    class Armor : Doodad
    {
        public bool onTarget;
        public string boneTarget;
        Unit target;

        Vector3 expandRate;

        public Armor(Model model, Vector3 p, Vector3 d, Vector3 r, Vector3 s, Unit TARGET, string BONETARGET, Vector3 EXPANDRATE)
            : base(model, p, d, r, s)
        {
            onTarget = false;
            target = TARGET;
            boneTarget = BONETARGET;

            expandRate = EXPANDRATE;
        }

        public override void Update()
        {
            rot = Vector3.Zero;
            if (onTarget)
                pos = new Vector3(target.Pos.X, target.Pos.Y, target.Pos.Z);
            worldMat = target.GetAbsoluteTransformAll(boneTarget);
        }

        public virtual void ExpandArmor(float MULTIPLIER)
        {
            // While onTarget is set, the next Update replaces pos, so this offset holds only for
            // armor that is not on target.
            pos += expandRate * MULTIPLIER;
        }

    }
}
