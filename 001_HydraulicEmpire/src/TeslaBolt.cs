/*
 * TeslaBolt is a chain-lightning hit that lands at once instead of flying. The constructor
 * stretches and tilts the bolt model from its start to the target's hit point and sends one to
 * four random lightning effects through the effect callback. On its first Update it damages the
 * target and, while bolts remain, sends a new, weaker TeslaBolt to a nearby mob through the
 * projectile callback; the bolt then fades and is done once its life timer passes 200.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{

    class TeslaBolt : Projectile
    {
        private float range = 12.3f;
        private bool damageDone;
        private int boltsLeft;
        private int timeOnScreen;
        private float armorPierce;
        private Vector3 startPos;
        private PassObject ReturnProjectile;
        private List<Doodad> extraModels = new List<Doodad>();
        public TeslaBolt(Vector3 POS, Vector3 ROT, Unit TARGET, float DAMAGE, float LEVEL, float ARMORPIERCE, PassObject RETURNEFFECT, PassObject RETURNPROJECTILE, int BOLTS)
            : base(Globals.content.Load<Model>("assets\\Particles\\LightningA"), POS, new Vector3(1f, 1f, 1f), new Vector3(0f, 0f, 0f), 1f, LEVEL, TARGET, RETURNEFFECT)
        {
            boltsLeft = BOLTS;
            timeOnScreen = 200;
            damageDone = false;
            ReturnProjectile = RETURNPROJECTILE;
            shaderPackage = new PlainColorPackage();
            damage = DAMAGE;
            armorPierce = ARMORPIERCE;
            startPos = new Vector3(POS.X, POS.Y, POS.Z);
            speed = .95f;
            
            // The model is scaled evenly by the distance from the start to the target's origin.
            scale = new Vector3(Globals3d.Distance3d(startPos, target.Pos));

            rotMatrixAdditions = Matrix.Identity;
            Vector3 realSpot = target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale;
            float heightDif = realSpot.Z - pos.Z;
            // Despite its name, `horizDist` is the full straight-line distance, which
            // GetAngleOppHyp uses as the hypotenuse with the height difference as the opposite
            // side.
            float horizDist = Globals.Pythagorean(heightDif, Globals.Pythagorean(realSpot.X - pos.X, realSpot.Y - pos.Y));
            rot = new Vector3(Globals.GetAngleOppHyp(heightDif, horizDist), 0f, 0f);

            // The turn limit passed here is a full circle, 2π.
            rot = Globals3d.GraduallyTurnTowards(startPos, rot, realSpot, (float)Math.PI * 2);
            rot = new Vector3(rot.X, rot.Y, rot.Z);
            List<string> models = new List<string>();
            models.Add("A");
            models.Add("B");
            models.Add("C");
            models.Add("D");
            models.Add("E");

            // One to four effects are made, each using one of the five lightning models A–E, since
            // Next(1, 6) - 1 gives 0–4.
            int num = Globals.rand.Next(1, 5);
            int model;
            for (int i = 0; i < num; i++)
            {
                model = Globals.rand.Next(1, 6) - 1;
                RETURNEFFECT(new TeslaBoltEffect(Globals.content.Load<Model>("assets\\Particles\\Lightning" + models[model]), pos, rot, scale));
                
            }
        }
        
        public override void Update(List<Mob> mobs)
        {
            base.Update(mobs);
            // `damageDone` makes the hit and the chain happen only on the first Update.
            if (!damageDone)
            {
                DoDamage(mobs);             
                if (boltsLeft > 0)
                {
                    FindNextTarget(mobs);
                }
                damageDone = true;
            }
            // The fade goes from 1.0 at time 0 to 0.65 at 100 and 0.3 at 200.
            alpha = .7f - (float)LifeTimer.Timer / (float)timeOnScreen * (.7f) + .3f;
            
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // The bolt ends on elapsed time rather than on touching the target, because it does
            // not move.
            if (LifeTimer.Timer > timeOnScreen)
            {
                done = true;
            }
        }

        public override void DoDamage(List<Mob> mobs)
        {
            target.TakeDamage(damage, armorPierce, 0);
        }

        public void FindNextTarget(List<Mob> mobs)
        {
            // Searches for living mobs within 12.3 of the current target, other than the target
            // itself, taking the one with the most health seen so far.
            bool isTargetable = true;
            Mob mobToTarget = null;
            for (int i = 0; i < mobs.Count; i++)
            {
                if (!mobs[i].Dead && (mobToTarget == null || mobs[i].Health > mobToTarget.Health) && Globals3d.Distance3d(target.Pos, mobs[i].Pos) <= range && mobs[i] != target)
                {
                    isTargetable = true;
                    if (isTargetable)
                    {
                        mobToTarget = mobs[i];
                        // Next(1, 5) returns 1–4, so each time a candidate is taken there is a
                        // 1-in-4 chance to stop scanning early.
                        if (Globals.rand.Next(1, 5) == 2)//% chance to find a 'better' target
                        {
                            break;
                        }
                    }
                }
            }
            if (mobToTarget != null)
            {
                // The next bolt keeps 65% of the damage, or 45.5% if the next mob has an
                // assignment, and 45% of the armour pierce. With 100 damage and 2 bolts: the first
                // hit deals 100, the next 65 and the last 42.25; that last bolt has 0 bolts left
                // and starts no chain.
                float dmgLoss = .65f;
                if (mobToTarget.assignment != null)
                    dmgLoss *= .7f;
                // The new bolt starts at the current target's hit point and carries the same
                // callbacks.
                ReturnProjectile(new TeslaBolt(target.Pos + Vector3.Transform(Vector3.Zero, target.GetAbsoluteTransformAll("Hit")) * target.Scale, new Vector3(0), mobToTarget, damage * dmgLoss, 1, armorPierce * .45f, PassEffect, ReturnProjectile, boltsLeft - 1));
            }
        }

        public override void ProcessMovement()
        {
            
        }

        public override void ReturnEffect()
        {

        }

        public override void Draw(Texture2D SHADOWMAP)
        {
           
        }

    }
}
