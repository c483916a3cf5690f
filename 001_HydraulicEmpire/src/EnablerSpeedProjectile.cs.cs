/*
 * A homing projectile flies toward one mob in an arc and, on contact, gives it an EnablerSpeedBuff
 * unless it already has one. The base class is given null as its target, so this class keeps its
 * own mobTarget and uses it in CheckIfDone, DoDamage and ProcessMovement. ProcessMovement moves a
 * straight-line position toward the mob's "Hit" point and adds a sine-shaped height on top.
 * CheckIfDone tests for a hit, spins the model, drops SpeedDebuff trails on a timer, and ends the
 * projectile once its life timer passes 5000.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
	class EnablerSpeedProjectile : Projectile
	{
		//The range of the blast
		float range;

		//the linear trajectory this projectile would take w/o arc.  used for calculations.
		Vector3 linearPos;

        McTimer spawnTimer;

        /// <summary>
        /// The mob this projectile chases and buffs; it is used instead of the base target, which
        /// is null.
        /// </summary>
        Mob mobTarget;

        public EnablerSpeedProjectile(Vector3 POS, Mob TARGET, int LEVEL, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), (float)1.0, LEVEL,
            null, RETURNEFFECT)
		{
			shaderPackage = new PlainColorPackage();

            mobTarget = TARGET;

			AddonTextures.Add(new AddonTexture("sourceimages\\Particles\\SpeedDebuffTile", "2"));

			SetTex("2");
			at = new Vector3(POS.X, POS.Y, POS.Z); ;

			// Dividing by the current frame rate turns 36.5 into a per-update step; at 60 this is
			// about 0.61 per update.
			speed = 36.5f /Globals.currentFPS;


            spawnTimer = new McTimer(100);
			linearPos = new Vector3(pos.X, pos.Y, pos.Z);

		}

		//This function happens when the object hits the target and removes it.
		public override void CheckIfDone(List<Mob> mobs)
		{
            //when hit, do damage and then hit
            if (bb.Intersects(mobTarget.BB) || this.Pos == mobTarget.Pos)
            {
                // A bounding-box hit or an exact position match applies the buff, then calls
                // ReturnEffect (empty in this class), then marks the projectile done.
                DoDamage(mobs);
                ReturnEffect();
                done = true;
            }
			rot = new Vector3(rot.X + 0.05f, rot.Y, rot.Z + 0.1f);

			spawnTimer.UpdateTimer(Globals.gameTime);
			// Each time the 100 timer fires, a trail is spawned at a copy of the current position
			// and the timer restarts.
			if (spawnTimer.Test())
			{
                PassEffect(new Trail("SpeedDebuff", new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z), 1));
				spawnTimer.Reset();
			}

            // Ends the projectile even if it never reaches the mob.
            if (LifeTimer.Timer > 5000)
            {
                done = true;
            }
		}

		//a special function used specifically for certain projectiles to do damage, for example a splash
		public override void DoDamage(List<Mob> mobs)
		{
            // The mobs list is not used; only mobTarget is checked, so repeat hits do not stack a
            // second buff.
            if (!mobTarget.CheckForBuff("EnablerSpeedBuff"))
            {
                mobTarget.AddBuff(new EnablerSpeedBuff(mobTarget, level, 0));
            }
        }

        public override void ProcessMovement()
        {
            //fireball linear movement
            linearPos += Globals3d.RadialMovement3D(mobTarget.Pos + Vector3.Transform(Vector3.Zero, mobTarget.GetAbsoluteTransformAll("Hit")) * mobTarget.Scale, linearPos, speed);


            // currDis is the ground distance from the launch point to the mob, and destDis is the
            // distance the projectile has covered so far.
            float currDis = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(mobTarget.Pos.X, mobTarget.Pos.Y));
            float destDis = Globals.GetDistance(new Vector2(at.X, at.Y), new Vector2(pos.X, pos.Y));
            // arc goes from 0 at launch toward PI as the covered distance nears the mob's
            // distance. For example, with the mob 40 away and the projectile 20 along, arc is
            // PI/2, Sin is 1, and the added height is 40/4 = 10.
            double arc = (destDis / currDis) * Math.PI;
            this.Pos = new Vector3(linearPos.X, linearPos.Y, linearPos.Z + (float)Math.Sin(arc) * currDis / 4);
        }

        public override void ReturnEffect()
        {
        }

        public override void TargetTest()
		{
		
		}
	}
}
