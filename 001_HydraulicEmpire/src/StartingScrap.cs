/*
 * Defines two upgrades. StartingScrapImprovement turns its level string into a fractional change
 * and pushes a builder's manaTickPercent through the base Apply or Remove with it.
 * RangeImprovementObject is a placed 3D piece that owns a RangeImprovement and textures its
 * skinned model by quality, like the props.
 */
using System;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
namespace Hydraulic_Empire
{
    public class StartingScrapImprovement : Improvement
    {
        public StartingScrapImprovement(Vector2 POS,string ID,string PARENT, string LEVEL, string TYPE)
            : base(POS, "StartingScrapImprovement", ID,PARENT,LEVEL,TYPE)
        {
            CalculateChange();
        }
        public override void CalculateChange()
        {
            // Gives 2% at level 1 plus 1.5% per extra level; level "3" gives 0.02 + 2*0.015 =
            // 0.05. A level that isn't numeric under Globals.culture throws.
            change = 2.0f/100+((float)Convert.ToDecimal(level, Globals.culture)-1)*(1.50f/100);
        }
        public override void Apply(Builder UNIT)
        {
            // Remove runs the same property back through the base Remove, so the pair should be
            // called symmetrically.
            UNIT.manaTickPercent=Apply(UNIT.manaTickPercent);
        }

        public override void Remove(Builder UNIT)
        {
            UNIT.manaTickPercent=Remove(UNIT.manaTickPercent);
        }
    }
    public class RangeImprovementObject : ImprovementObject
    {
        public RangeImprovementObject(string ID, string PARENT, int LEVEL, Vector2 GRIDLOC) :
            base(Globals.content.Load<Model>("assets\\LevelAssets\\City\\TowerRange"), new Vector3(0, 0, 8f), new Vector3(0), new Vector3(0), new Vector3(1), null, null, ID, PARENT, LEVEL,GRIDLOC)
        {

            // The inner improvement always gets level "1" and type "1", whatever LEVEL is passed.
            improvement = new RangeImprovement(gridLoc, ID, PARENT, "1", "1");
            string res = "";
            string texName = "Trim01";
            string matFolder = "Trim01\\";
            if (Globals.graphicQuality == 1f)
            {
                res = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                res = "256\\";
            }
            // The model must use a SkinnedEffect or this cast throws, unlike the props, which use
            // BasicEffect.
            SkinnedEffect tempEffect = (SkinnedEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\"+ matFolder + res + texName + "_diffuse");
            AddAddonTex(tempEffect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + matFolder + res + texName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + matFolder + res + texName + "_specular");
            // Starts the "Upright" clip once loading is finished.
            RunClip("Upright", 9999999);
        }
    }
}
