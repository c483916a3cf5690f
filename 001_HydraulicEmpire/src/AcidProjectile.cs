/*
 * Flies a projectile to a fixed ground point and then turns it into a lingering acid-rain zone.
 * Once ProcessMovement brings pos exactly onto targetPos, Update calls ReturnEffect a single time
 * to spawn the visible zone. After that it keeps the rain sound going and, on attackTimer, gives
 * mobs within range an AcidRainDebuff. DoDamage stays empty, so all damage comes through that
 * debuff. CheckIfDone ends the projectile when effectDurration runs out, and Draw hides the model
 * once it has landed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class AcidProjectile : Projectile
    {
        float range = 10;

        bool effectLaunched;
        int durration;

        Vector3 startPos;
        Vector3 targetPos;

        McTimer effectDurration;
        McTimer attackTimer;
        public AcidProjectile(Vector3 POS, float DAMAGE, float RANGE, float LEVEL, Object2d.PassObject RETURNEFFECT, Vector3 TARGETPOS)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireBall"), POS, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.8f, LEVEL, null, RETURNEFFECT)
        {
            range = RANGE;
            damage = DAMAGE;
            startPos = new Vector3(POS.X, POS.Y, POS.Z);
            targetPos = TARGETPOS;
            // Zone lifetime in milliseconds grows by 250 per whole level: level 2 gives 6000 + 500
            // = 6500. The same value sizes both effectDurration and the AcidRainEffect passed out
            // in ReturnEffect.
            durration = 6000 + 250* (int)level;
            effectDurration = new McTimer(durration);
            effectLaunched = false;
            // Interval in milliseconds between debuff sweeps over the mob list.
            attackTimer = new McTimer(100);
            hitSound = Globals.content.Load<SoundEffect>("Audio\\Sounds\\Misc\\Rain");
            hitSoundInstance = hitSound.CreateInstance();
            addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\AcidFire"), "2"));
            SetTex("2");
        }

        public override void Update(List<Mob> mobs)
        {
            base.Update(mobs);

            if (pos == targetPos)
            {
                if (!effectLaunched)
                {
                    ReturnEffect();
                    effectLaunched = true;
                    // Restarting the timer here makes the zone's lifetime count from landing,
                    // because CheckIfDone advances effectDurration whenever it is called, flight
                    // included.
                    effectDurration.Reset();
                }
                else if (effectLaunched)
                {
                    // The limiter call gates each replay of the rain loop; when it allows one, the
                    // previous instance is disposed before a fresh one plays at 40% of the sound
                    // volume.
                    if (Globals.soundLimiter.AddSoundIfNoOther("AcidRain", (int)hitSound.Duration.TotalMilliseconds))
                    {
                        GameGlobals.soundSpawns++;
                        if (hitSoundInstance != null)
                            hitSoundInstance.Dispose();
                        hitSoundInstance = hitSound.CreateInstance();
                        hitSoundInstance.Volume = Globals.volumeSound * 0.4f;
                        hitSoundInstance.Play();
                    }
                }

                attackTimer.UpdateTimer(Globals.gameTime);
                if (attackTimer.Test())
                {
                    for (int i = 0; i < mobs.Count; i++)
                    {
                        float r = Globals.GetDistance(new Vector2(pos.X, pos.Y), new Vector2(mobs[i].Pos.X, mobs[i].Pos.Y));
                        // Distance ignores Z, and a mob already carrying AcidRainDebuff is
                        // skipped, so repeated sweeps never give the same mob a second copy.
                        if (r <= range && !mobs[i].CheckForBuff("AcidRainDebuff"))
                        {
                            mobs[i].AddBuff(new AcidRainDebuff(mobs[i], level, damage));
                        }
                    }
                }
            }
        }

        public override void CheckIfDone(List<Mob> mobs)
        {
            effectDurration.UpdateTimer(Globals.gameTime);
            if (effectDurration.Test())
            {
                done = true;
                hitSoundInstance.Stop();
            }
        }
        public override void DoDamage(List<Mob> mobs)
        {  

        }
        public override void ProcessMovement()
        {
            Pos += Globals3d.RadialMovement3D(targetPos + new Vector3(0,0, 0), pos, speed);
        }
        public override void ReturnEffect()
        {
            // Places the zone one unit above the target along Z, with the same radius and lifetime
            // the projectile uses for its debuff sweeps.
            PassEffect(new AcidRainEffect(new Vector3(targetPos.X, targetPos.Y, targetPos.Z + 1), range, durration));
            if (Globals.soundLimiter.AddSound("AcidRain", (int)hitSound.Duration.TotalMilliseconds))
            {
                GameGlobals.soundSpawns++;
                hitSoundInstance.Volume = Globals.volumeSound * 0.4f;
                hitSoundInstance.Play();
            }
        }
        public override void TargetTest()
        {
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            // After landing only the spawned AcidRainEffect is seen; the projectile itself stops
            // drawing.
            if (pos != targetPos)
            {
                base.Draw(SHADOWMAP);
            }
        }
    }
}
