/*
 * Nets a unit for a time that grows with level. Apply sets the target's netted flag and Remove
 * clears it. Update runs the timer, marks the buff done once it expires, and keeps a net model at
 * the target's position.
 */
using System.Collections.Generic;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class NetDebuff : Buff
    {
        float level;
        float damage;
        Doodad indicator;

        public NetDebuff(Unit TARGET, float LEVEL)
            : base(TARGET, 4000)
        {
            level = LEVEL;
            // Replaces the base duration of 4000; level is truncated to int first, so level 2.7
            // gives 4000 + 250 × 2 = 4500.
            duration = new McTimer(4000 + 250 * (int)level); // Scaling duration with their Tier.
            indicator = new Doodad(Globals.content.Load<Model>("assets\\Misc\\Net"), new Vector3(target.Pos.X, target.Pos.Y , target.Pos.Z), new Vector3(1.0f), new Vector3(0), new Vector3(1.0f));
            indicator.shaderPackage = new PlainColorPackage();
        }

        public override void Update()
        {
            duration.UpdateTimer(Globals.gameTime);
            if (duration.Test())
            {
                done = true;
            }
            indicator.Update();
            // Reading the target's position on every update keeps the net on a moving unit.
            indicator.Pos = new Vector3(target.Pos.X, target.Pos.Y, target.Pos.Z);
            base.Update();
        }

        public override void Apply()
        {
            target.netted = true;
            base.Apply();
        }

        public override void Remove()
        {
            target.netted = false;
            base.Remove();
        }

        public override void Draw(Texture2D SHADOWMAP)
        {
            indicator.Draw(SHADOWMAP);
        }
    }
}
