/*
 * Implements a grease shot that flies straight to a target point and then stays there. On landing
 * it spawns a GreaseEffect once, and on each attack-timer tick it gives nearby ground mobs a
 * GreaseDebuff. CheckIfDone ends the projectile when its duration timer expires, and Draw hides
 * the model after landing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class GreaseProjectile : Projectile
    {
        bool effectLaunched;
        int durration;
        float range = 10;
        Vector3 startPos;
        Vector3 targetPos;
        McTimer effectDurration;
        McTimer attackTimer;

        public GreaseProjectile(Vector3 POS, float DAMAGE, float RANGE, float LEVEL, Object2d.PassObject RETURNEFFECT, Vector3 TARGETPOS)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), .8f, LEVEL, null, RETURNEFFECT)
        {
            range = RANGE;
            damage = DAMAGE;
            startPos = new Vector3(POS.X, POS.Y, POS.Z);
            targetPos = TARGETPOS;

            // Lifetime is 7000 plus 500 per level; level is truncated, so 2.7 gives 8000.
            durration = 7000 + (500 * (int)level);
            effectDurration = new McTimer(durration);
            effectLaunched = false;

            attackTimer = new McTimer(100);

            hitSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\Rain");
            hitSoundInstance = hitSound.CreateInstance();

            AddonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\Grease"), "2"));
            SetTex("2");
        }

        public override void Update(List<Mob> mobs)
        {
            base.Update(mobs);

            if (pos == targetPos)
            {
                // The landed phase begins only when pos equals targetPos exactly. effectLaunched
                // limits the effect to one spawn, and the reset restarts the duration count at
                // landing.
                if (!effectLaunched)
                {
                    ReturnEffect();
                    effectLaunched = true;
                    effectDurration.Reset();
                }
   
                    attackTimer.UpdateTimer(Globals.gameTime);
                    // On each 100-unit tick every mob is checked, measuring distance in X and Y
                    // only. Flying mobs and mobs that already carry GreaseDebuff are skipped, so
                    // debuffs never stack.
                    if (attackTimer.Test())
                    {
                        float distance;
                        for (int i = 0; i < mobs.Count; i++)
                        {
                            distance = Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));
                            if (distance <= range && !mobs[i].CheckForBuff("GreaseDebuff") && !mobs[i].Flying)
                            {
                                mobs[i].AddBuff(new GreaseDebuff(mobs[i], level, damage));
                            }
                        }
                    }
            }
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            // The timer advances on every call, in flight as well, until the reset at landing.
            // Expiry marks the projectile done and stops its hit sound.
            effectDurration.UpdateTimer(Globals.gameTime);
            if (effectDurration.Test())
            {
                done = true;
                hitSoundInstance.Stop();
            }
        }

        /// <summary>
        /// Damage reaches mobs only through GreaseDebuff.
        /// </summary>
        public override void DoDamage(List<Mob> mobs)
        {

        }

        public override void ProcessMovement()
        {
            // move towards target
            Pos += Globals3d.RadialMovement3D(targetPos + new Vector3(0, 0, 0), pos, speed);

        }

        public override void ReturnEffect()
        {
            // The effect sits 0.1 above the target and gets the same range and duration that the
            // debuff area and lifetime use.
            PassEffect(new GreaseEffect(new Vector3(targetPos.X, targetPos.Y, targetPos.Z + .1f), range, durration));
        }

        public override void TargetTest()
        {
           
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            // Only the projectile in flight is drawn.
            if (pos != targetPos)
            {
                base.Draw(SHADOWMAP);
            }
        }
    }
}
