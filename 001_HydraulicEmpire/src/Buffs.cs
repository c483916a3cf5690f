/*
 * Defines two timed 3D particle effects and a buff system for units. SmokeCloud emits a Steam
 * particle through its PassObject callback each time its 33 ms spawn timer fires. It also shrinks
 * and fades over its 550 ms life, while BombExplosion grows and fades over 275 ms. Buff holds a
 * target, a duration timer and a done flag. SludgeDebuff counts down that timer; its Apply slows
 * and darkens the target, and its Remove undoes exactly what Apply recorded, so Apply must run
 * before Remove.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    #region Buffs

    class SmokeCloud : Effect3d
    {
        /// <summary>
        /// Callback through which each spawned Steam particle is handed out; the cloud keeps no
        /// list of the particles it creates.
        /// </summary>
        PassObject ReturnEffect;
        McTimer spawnTimer = new McTimer(33);
        public SmokeCloud(Vector3 POS, PassObject RETURNEFFECT)
            : base(Globals.content.Load<Model>("assets\\Particles\\Steam1"),
            POS,
            new Vector3(1f, 1f, 1f),
            new Vector3(0, 0, 0),
            new Vector3(1f),
            new Vector3(1f, 1f, 1f))
        {
            shaderPackage = new PlainColorPackage();

            string set = "";
            string textureName = "Steam1";
            string folderPrefix = "";

            // Quality 1 and quality 0 both pick the 256 folder; any other value adds no size
            // folder to the path.
            if (Globals.graphicQuality == 1f)
                set = "256\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            // The first mesh's first effect must be a BasicEffect or this cast throws; its texture
            // is replaced and also registered as the "base" addon texture.
            BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + set + textureName);
            this.AddAddonTex(tempEffect.Texture, "base");

            ReturnEffect = RETURNEFFECT;

            this.duration = new McTimer(550);

            // Next(1, 10) yields 1 to 9, so the remainder is 1 for five of the nine values: Steam1
            // is chosen with odds 5/9 and Steam2 with 4/9.
            int whichLeaves = Globals.rand.Next(1, 10) % 2;

            if (whichLeaves == 1)
            {
                this.addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + set + "Steam1"), "2"));
            }
            else
            {
                this.addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + set + "Steam2"), "2"));
            }

            // Shows the randomly picked texture in place of the base one.
            this.SetTex("2");
            

        }

        public override void Update()
        {
            spawnTimer.UpdateTimer(Globals.gameTime);

            if (spawnTimer.Test())
            {
                // Drift for the new particle: X and Y come from (1..99 - 50) / 3000, about ±0.016,
                // and Z from 1..9 / 1000 + 0.45, so 0.451 to 0.459, a mostly upward push.
                Vector3 bounce = new Vector3(((float)Globals.rand.Next(1, 100) - 50f) / 3000f, ((float)Globals.rand.Next(1, 100) - 50f) / 3000f, Globals.rand.Next(1, 10) / 1000f + 0.45f);
                // Offset from the cloud: X is (1..89 - 45) / 40, within ±1.1, and Y is 1..19 /
                // -40, from -0.025 to -0.475.
                Vector3 spawnPos = new Vector3(0 + (Globals.rand.Next(1, 90) - 45) / 40f, ((float)Globals.rand.Next(1, 20)) / -40f, 0);
                ReturnEffect(new Steam(new Vector3(pos.X, pos.Y, pos.Z) + spawnPos, bounce, 250, 2.85f, 0.4f));

                // Restarting only after a firing keeps the rate at one spawn per interval.
                spawnTimer.Reset();
            }

            base.Update();

            // As duration.Timer runs from 0 to MSec, scale and alpha both fall linearly from 1.0
            // to 0.1; at 275 of 550 ms both are 0.55.
            this.scale = new Vector3(0.9f - (float)this.duration.Timer / (float)this.duration.MSec * 0.9f + 0.1f);
            this.alpha = 0.9f - (float)this.duration.Timer / (float)this.duration.MSec * 0.9f + 0.1f;
        }

        /// <summary>
        /// Empty override: the cloud's own model is not drawn here, only the Steam particles it
        /// emits.
        /// </summary>
        public override void Draw()
        {
        }
    }

    class BombExplosion : Effect3d
    {
        private float partialScale;
        public BombExplosion(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\Explosion"),
            POS,
            new Vector3(1f, 1f, 1f),
            new Vector3(0, 0, 0),
            new Vector3(1f),
            new Vector3(0f, 0f, 0f))
        {
            shaderPackage = new PlainColorPackage();

            string set = "";
            string textureName = "Explosion";
            string folderPrefix = "";

            if (Globals.graphicQuality == 1f)
                set = "256\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + set + textureName);
            this.AddAddonTex(tempEffect.Texture, "base");

            this.partialScale = PARTIALSCALE;

            this.duration = new McTimer(275);
        }

        public override void Update()
        {
            base.Update();

            // Scale grows linearly from partialScale to twice that value; with partialScale 0.5 it
            // is 0.5 at the start, 0.75 at 137.5 ms and 1.0 at 275 ms, while alpha drops from 1.0
            // to 0.2.
            this.scale = new Vector3((float)this.duration.Timer / (float)this.duration.MSec * this.partialScale + this.partialScale);
            this.alpha = 0.8f - (float)this.duration.Timer / (float)this.duration.MSec * 0.8f + 0.2f;
        }
    }

    /// <summary>
    /// Base for timed unit effects: subclasses override Update to run out duration and set done,
    /// Apply to change the target, and Remove to reverse that change.
    /// </summary>
    public class Buff
    {
        public bool done;

        

        /// <summary>
        /// Factor that subclasses apply to a target stat; SludgeDebuff multiplies speed by it.
        /// </summary>
        protected float change;
        

        public McTimer duration;
        public Unit target;
        public Unit source;

        public Buff(Unit TARGET, int DURATION)
        {
            this.done = false;

            this.target = TARGET;

            this.duration = new McTimer(DURATION);
        }

        public virtual void Update()
        {
        }

        public virtual void Apply()
        {
        }

        public virtual void Remove()
        {
        }

        public virtual void Draw(Texture2D SHADOWMAP)
        {
            
        }

    }

    class SludgeDebuff : Buff
    {
        private int ticks;
        private int ticksUsed;
        private int tickSpeed;
        private int bubbleTimerBase;
        private float level;
        private float damage;

        private Vector3 colorChange;
        private Vector3 colorLost;

        private McTimer tickTimer;
        private McTimer bubbleTimer;

        public SludgeDebuff(Unit TARGET, float LEVEL)
            : base(TARGET, 6000)
        {
            // Level 1 gives 0.75 and level 6 gives 0.85, so higher levels slow the target less.
            this.change = 0.75f + 0.02f * (LEVEL - 1);

            level = LEVEL;

            this.colorChange = new Vector3(0.71f, 0.71f, 0.71f);
        }

        public override void Update()
        {
            // Once the 6000 ms timer passes, done is set; the buff does not call Remove itself.
            duration.UpdateTimer(Globals.gameTime);

            if (duration.Test())
            {
                this.done = true;
            }

            base.Update();
        }

        public override void Apply()
        {
            // The target must be a Mob, or this cast throws InvalidCastException.
            Mob targetMob = (Mob)target;

            // Multiplying here and dividing by the same change in Remove restores the speed even
            // if other multiplicative modifiers were applied in between.
            target.SpeedMod = target.SpeedMod * change;
            Color before = target.FilterColor;
            // Each RGB channel is scaled by 0.71 and truncated, so an R of 255 becomes 181.
            target.FilterColor = new Color((int)(target.FilterColor.R * colorChange.X),
                (int)(target.FilterColor.G * colorChange.Y),
                (int)(target.FilterColor.B * colorChange.Z),
                (int)target.FilterColor.A);
           
            // Stores the exact amount taken from each channel (74 for an R of 255) so that Remove
            // can add it back; dividing by 0.71 would not undo the truncation.
            colorLost = new Vector3(before.R - target.FilterColor.R,
                before.G - target.FilterColor.G,
                before.B - target.FilterColor.B);

            base.Apply();
        }

        public override void Remove()
        {
            Mob targetMob = (Mob)target;

            // Relies on the colorLost set by Apply; if Apply never ran, this adds zeros to the
            // color and still divides the speed by change.
            target.SpeedMod = target.SpeedMod / change;
            target.FilterColor = new Color((int)(target.FilterColor.R + colorLost.X),
                (int)(target.FilterColor.G + colorLost.Y),
                (int)(target.FilterColor.B + colorLost.Z),
                (int)target.FilterColor.A);

            base.Remove();
        }
    }
    #endregion
}
