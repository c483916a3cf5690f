/*
 * A timed tower buff, lasting 2000 as passed to TowerBuff, that multiplies the tower's
 * SpeedModifier by a factor based on level. It also updates and draws a spinning aura model at the
 * tower's position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class BuilderSpeedBuff : TowerBuff
    {
        float level;
        float damage;
        Doodad indicator;
        public BuilderSpeedBuff(Tower TARGET, float LEVEL) : base( TARGET, 2000)
        {
            level = LEVEL;
            // change = 1 - 0.0105 * level, so level 10 gives 0.895, and Apply multiplies
            // SpeedModifier by 0.895.
            change = 1f-(level*.0105f);
            // The aura is offset 0.01 on Z from the tower, with unit size and no rotation, and is
            // drawn with a plain-color shader.
            indicator = new Doodad(Globals.content.Load<Model>("assets\\Particles\\SpeedAura"),
                new Vector3(target.Pos.X, target.Pos.Y, target.Pos.Z + .01f), new Vector3(1, 1, 1),
                new Vector3(0, 0, 0), new Vector3(1, 1, 1));
            indicator.shaderPackage = new PlainColorPackage();
        }

        public override void Update()
        {
            // Each update turns the aura by 0.01 about Z.
            indicator.Rot = new Vector3(indicator.Rot.X, indicator.Rot.Y, indicator.Rot.Z + .01f);
            base.Update();
        }
        public override void Apply()
        {
            target.SpeedModifier *= change;
            base.Apply();
        }
        public override void Remove()
        {
            // Dividing by the same factor that Apply multiplied in undoes only this buff's share,
            // even if other modifiers changed SpeedModifier in between.
            target.SpeedModifier /= change;
            base.Remove();
        }
        public override void Draw(Texture2D SHADOWMAP)
        {
            indicator.Draw(SHADOWMAP);
            base.Draw(SHADOWMAP);
        }
    }
}
