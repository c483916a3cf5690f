/*
 * A projectile that never moves: on a 75-unit timer it looks for a ground mob close to its X/Y
 * position and, on the first one found, detonates. The trigger mob takes full damage, other mobs
 * within range take splash damage that falls off with distance, and the bomb marks itself done and
 * passes explosion and fire effects plus a hit sound. Update drives this sequence, while DoDamage
 * and ReturnEffect do the damage and the effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class BombStationary:Projectile
    {
        float range = 10;

        McTimer targetCheck = new McTimer(75);

        public BombStationary(Vector3 POS, float DAMAGE, float RANGE, float LEVEL, PassObject RETURNEFFECT)
            : 
            base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>("assets\\Misc\\Bomb"), POS, new Vector3(1,1,1), new Vector3(0,0,0), .8f, LEVEL, null, RETURNEFFECT)
        {
            range = RANGE;
            damage = DAMAGE;

            hitSound = Globals.content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Audio\\Sounds\\Towers\\CannonHit");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Misc\\Bomb_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Misc\\Bomb_specular");
        }

        public override void Update(List<Mob> mobs)
        {
            targetCheck.UpdateTimer(Globals.gameTime);
            if (targetCheck.Test())
            {
                //find a target
                for (int i = 0; i < mobs.Count; i++)
                {
                    // Distance uses only X and Y, and the 2.7 trigger radius is fixed and separate
                    // from the splash range; dead and flying mobs never set it off.
                    if (Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y)) < 2.7f && !mobs[i].Dead && !mobs[i].Flying)
                    {
                        DoDamage(mobs, mobs[i]);//deal damage to all
                        done = true;
                        ReturnEffect();
                        // Stopping here means one detonation per check, even when several mobs are
                        // inside the trigger radius.
                        break;
                    }
                }
                // The timer restarts whether or not a mob was found, so the next scan happens one
                // period later.
                targetCheck.Reset();
            }
        }

        virtual public void DoDamage(List<Mob> mobs, Mob TARGET)
        {
            TARGET.TakeDamage(damage, 0, 1);

            float currentDistance = 0;

            for (int i = 0; i < mobs.Count; i++)
            {
                // The trigger mob is skipped because it already took full damage; flying mobs are
                // hit only while netted.
                if (mobs[i] != TARGET && (!mobs[i].Flying || mobs[i].netted))
                {
                    currentDistance = Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));

                    if (currentDistance < range)
                    {
                        float tempDist = 1 - (currentDistance / range);

                        // The multiplier runs from 0.85 at distance 0 down to 0.25 at the edge of
                        // range. Example: range 10, distance 5 gives tempDist 0.5, so 0.5*0.6+0.25
                        // = 0.55 of damage.
                        float tempDamage = ((tempDist * .6f) + .25f) * damage;

                        mobs[i].TakeDamage(tempDamage, 0, 1);
                    }
                    
                }
            }
        }

        public override void ProcessMovement()
        {
            //the bomb is stationary
        }

        public override void ReturnEffect()
        {
            PassEffect(new BombExplosion(new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z + 1), 1));
            PassEffect(new BombExplosionFire(new Vector3(this.Pos.X, this.Pos.Y, this.Pos.Z + 1), 1));

            

            // The sound plays only when the bounding box is at least partly inside the view
            // frustum, or alwaysDraw is set, and the sound limiter accepts another "BombHit".
            if (Globals3d.ViewFrustum.Contains(bb) != ContainmentType.Disjoint || alwaysDraw)
            {
                if (Globals.soundLimiter.AddSound("BombHit", (int)hitSound.Duration.TotalMilliseconds))
                {
                    GameGlobals.soundSpawns++;
                    hitSound.Play(Globals.volumeSound * 1, 0, 0);
                }
            }
        }
    }
}
