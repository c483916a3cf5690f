/*
 * Improvement holds a fractional `change` and scales a float by it: Apply multiplies by (1 +
 * change) and Remove divides by the same factor, so Remove undoes an earlier Apply of the same
 * improvement. Each subclass works out `change` from the numeric `level` string in
 * CalculateChange, and its Apply/Remove(Tower) overrides write the scaled value back into one
 * Tower modifier. The constructor stores `level` before calling CalculateChange, so the override
 * can read it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    public class Improvement
    {
        public float change;
        public string id;
        public string parent;
        public string towerId;
        public string level;
        public string type;
        public string objectClass;
        public Vector2 pos;

        public Improvement(Vector2 POS, string OBJECTCLASS, string ID, string PARENT, string LEVEL, string TYPE)
        {
            pos = POS;
            objectClass = OBJECTCLASS;
            id = ID;
            parent = PARENT;
            level = LEVEL;
            type = TYPE;

            CalculateChange();
            
        }

        public virtual void Update()
        {
        }

        public virtual void Apply(Tower TOWER)
        {
         
        }

        public virtual void Apply(Builder UNIT)
        {

        }

        public virtual float Apply(float VAR)
        {
            // With change = -0.02 a modifier of 1.0 becomes 0.98.
            return VAR * (1f + change);
        }

        public virtual void Remove(Tower TOWER)
        {

        }

        public virtual void Remove(Builder UNIT)
        {

        }

        public virtual float Remove(float VAR)
        {
            // Dividing by the same factor as Apply restores the value; a change of exactly -1
            // would leave a zero divisor.
            return VAR / (1f + change);
        }

        public virtual void CalculateChange()
        {
            // The default of 1 doubles a value on Apply, because the factor is 1 + 1 = 2.
            change = 1f;
        }

        public virtual void Draw()
        {
        }
    }

    class FactorySpeedImprovement : Improvement
    {
        public FactorySpeedImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "FactorySpeedImprovement", ID, PARENT, LEVEL, TYPE)
        {
            CalculateChange();
        }

        public override void CalculateChange()
        {
            // Level "1" gives -0.02 and each further level takes off 0.01 more, so level "3" gives
            // -0.04 and a speed modifier of 1.0 becomes 0.96. Convert.ToDecimal throws if `level`
            // is not a number.
            change = -(.02f + ((float)Convert.ToDecimal(level, Globals.culture) - 1f) * .01f);
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.SpeedModifier = Apply(TOWER.SpeedModifier);
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.SpeedModifier = Remove(TOWER.SpeedModifier);
        }

    }

    class FactoryCostImprovement : Improvement
    {

        public FactoryCostImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "FactoryCostImprovement", ID, PARENT, LEVEL, TYPE)
        {
            CalculateChange();

        }

        public override void CalculateChange()
        {
            // Level "1" gives -0.01 and each further level adds -0.006, so level "6" gives -0.04.
            change = -(.01f + ((float)Convert.ToDecimal(level, Globals.culture) - 1f) * .006f);
        }

        public override void Apply(Tower TOWER)
        {
            TOWER.CostModifier = Apply(TOWER.CostModifier);
        }

        public override void Remove(Tower TOWER)
        {
            TOWER.CostModifier = Remove(TOWER.CostModifier);
        }
    }

    class ScorpionTowerImprovement : Improvement
    {
        public ScorpionTowerImprovement(Vector2 POS, string ID, string PARENT, string LEVEL, string TYPE)
            : base(POS, "ScorpionTowerImprovement", ID, PARENT, LEVEL, TYPE)
        {
            // This subclass only sets `towerId`; it has no Tower overrides, so its Apply(Tower)
            // and Remove(Tower) do nothing.
            towerId = "10";
        }
    }
}
