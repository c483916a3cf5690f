/*
 * Flies a spinning projectile toward one target mob along a sine arc and, on contact, gives that
 * mob a regeneration buff unless it already carries one. The constructor records the launch point
 * in at and starts a separate straight-line position. ProcessMovement moves that straight-line
 * position toward the target's "Hit" bone and adds a height offset. CheckIfDone tests for contact,
 * spins the model, leaves a trail every 100 ms and ends the projectile after 5000 ms of life.
 */
using System;
using System.Collections.Generic;

using Object3d;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;


using System.Xml.Serialization;
using System.Xml.Linq;

namespace Hydraulic_Empire
{
    class EnablerHealthProjectile : Projectile
    {
        private float range;
        /// <summary>
        /// Straight-line position moved each frame toward the target; the visible Pos is this plus
        /// the arc height.
        /// </summary>
        private Vector3 linearPos;
        /// <summary>
        /// Interval timer setting the gap between trail effects left behind in flight.
        /// </summary>
        private McTimer spawnTimer;

        /// <summary>
        /// The single mob this projectile homes on and buffs; the mobs list passed to DoDamage
        /// plays no part in choosing it.
        /// </summary>
        private Mob mobTarget;

        public EnablerHealthProjectile(Vector3 POS, Mob TARGET, int LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"),
                POS, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0, 0, 0), 1.0f, LEVEL, null, RETURNEFFECT)
        {
            shaderPackage = new PlainColorPackage();

            mobTarget = TARGET;

            AddonTextures.Add(new AddonTexture("sourceimages\\Particles\\DamageDebuffTile", "2"));
            SetTex("2");

            at = new Vector3(POS.X, POS.Y, POS.Z);

            // Speed is per frame, so the distance covered per second stays near 36.5 units
            // whatever the frame rate.
            speed = 36.5f / Globals.currentFPS;

            spawnTimer = new McTimer(100);
	    
	    linearPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // Contact is either a bounding-box overlap or an exact position match; the spin, trail
            // and lifetime steps below still run in the same frame.
            if (bb.Intersects(mobTarget.BB) || this.Pos == mobTarget.Pos)   //DOOOOOOONNNEEEE!!
            {
                DoDamage(mobs);
                ReturnEffect();
                done = true;
            }

            rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);
            
            //true movement stuff
            spawnTimer.UpdateTimer(Globals.gameTime);
            if (spawnTimer.Test())
            {
                PassEffect(new Trail("DamageDebuff", new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z), 1.0f));
                spawnTimer.Reset();
            }

            // A 5000 ms lifetime cap ends a projectile that never reaches its target.
            if (this.LifeTimer.Timer > 5000)
                done = true;
        }

        public override void DoDamage(List<Mob> mobs)
        {
            // Only one buff of this name is kept per mob, so a repeat hit while it is active
            // changes nothing.
            if (!mobTarget.CheckForBuff("EnablerHealthBuff"))        //if there's already a regen, hold off on new one
            {
                mobTarget.AddBuff(new EnablerHealthBuff(mobTarget, level, 0));
		    }
        }

        public override void ProcessMovement()
        {
            linearPos += Globals3d.RadialMovement3D(mobTarget.Pos + Vector3.Transform(Vector3.Zero, mobTarget.GetAbsoluteTransformAll("Hit")) * mobTarget.Scale, linearPos, speed);
            
            //arc it:
            float totalD = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(mobTarget.Pos.X, mobTarget.Pos.Y));
            float percentD = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(pos.X, pos.Y));
            // percent maps the flat XY distance already travelled onto 0..π, so the sine climbs
            // from 0 to 1 at the midpoint and falls back to 0 at the target. Example: launched 20
            // units away, after 10 units percent is π/2 and the added height is 20/4 = 5.
            double percent = (double)percentD / (double)totalD * Math.PI;
            
	    this.Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + (float)(Math.Sin(percent) * (totalD / 4.0)));
        }

        public override void ReturnEffect()
        {
           
        }

        public override void TargetTest()
        {

        }
    }
}
