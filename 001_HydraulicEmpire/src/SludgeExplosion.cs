/*
 * Plays a short explosion effect with a sludge texture that grows and fades as its duration timer
 * runs; quality levels 0 and 1 load textures from the 256 folder.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class SludgeExplosion : Effect3d
    {
        float partialScale;

        public SludgeExplosion(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\Explosion"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            string imagePack = "";
            string mapName = "Explosion";
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0)
                imagePack = "256\\";

            BasicEffect eff = (BasicEffect)myModel.Meshes[0].Effects[0];
            eff.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + imagePack + mapName);
            AddAddonTex(eff.Texture, "base");

            partialScale = PARTIALSCALE;
            duration = new McTimer(275);

            // The sludge texture is added under key 2 and selected, after the plain explosion
            // texture is stored as base.
            addonTextures.Add(new Object3d.AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + imagePack + "SludgeExplosion"), "2"));
            SetTex("2");
        }

        public override void Update()
        {
            base.Update();

            // With f = Timer/MSec, scale is partialScale*(1+f) and alpha 1-0.8f: at f=0.5 with
            // partialScale 2, scale is 3 and alpha 0.6.
            scale = new Vector3((float)(duration.Timer / (float)duration.MSec) * partialScale + partialScale);
            alpha = 0.8f - (float)(duration.Timer / (float)duration.MSec) * 0.8f + 0.2f;
        }
    }
}
