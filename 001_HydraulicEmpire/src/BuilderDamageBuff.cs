/*
 * Raises a tower's damage by a level-scaled factor while the buff is active and draws a spinning
 * aura model at the tower's position. Apply multiplies the tower's DamageModifier by the factor
 * and Remove divides it back out, so the two calls must come in pairs for the modifier to return
 * to its earlier value. Update and Draw drive the aura first and then hand off to TowerBuff.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Object2d;
using Microsoft.Xna.Framework.Graphics;
using Object3d;

namespace Hydraulic_Empire
{
    /*
     * This buff will increase the damage of the target tower and show an aura around it
     */
    class BuilderDamageBuff : TowerBuff
    {
        #region Variable Declaration
        private float level;
        private float damage;
        private Doodad indicator;
        #endregion

        #region Constructor
        public BuilderDamageBuff(Tower TARGET, float LEVEL)
            : base(TARGET, 2000)
        {
            level = LEVEL;
            // The factor grows by 1.05% per level: level 2 gives 1 + 2 × 0.0105 = 1.021.
            change = 1f + level * .0105f;
            indicator = new Doodad(Globals.content.Load<Model>("assets\\Particles\\DamageAura"), new Vector3(target.Pos.X, target.Pos.Y, target.Pos.Z),
                                  new Vector3(1), new Vector3(0), new Vector3(1));
            indicator.shaderPackage = new PlainColorPackage();
        }
        #endregion

        #region Core Class Methods
        public override void Update()
        {
            indicator.Rot = new Vector3(indicator.Rot.X, indicator.Rot.Y, indicator.Rot.Z + .01f);
            base.Update();
        }
        public override void Apply()
        {
            target.DamageModifier =  target.DamageModifier * change;
            base.Apply();
        }

        public override void Remove()
        {
            target.DamageModifier =  target.DamageModifier / change;
            base.Remove();
        }
        public override void Draw(Texture2D SHADOWMAP)
        {
            indicator.Draw(SHADOWMAP);
            base.Draw(SHADOWMAP);
        }
        #endregion
    }
}
