/*
 * A short purple explosion effect that grows and fades over 275 ms. The constructor picks a
 * texture folder by graphics quality and sets the "2" purple add-on texture as the active texture.
 * Update grows the scale and lowers the alpha in proportion to how far the duration timer has run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
     class ZeppelinExplosion : Effect3d
    {
         /// <summary>
         /// The starting scale. Update grows the scale from here.
         /// </summary>
         float partialScale;
        public ZeppelinExplosion(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\Explosion"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1f), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            string part = "";
            string name = "Explosion";
            string ext = "";

            // Quality 0 and quality 1 both choose the 256 folder.
            if (Object2d.Globals.graphicQuality == 1)
            {
                part = "256\\";
            }

            else if (Object2d.Globals.graphicQuality == 0)
            {
                part = "256\\";
            }
                        
            // Only the first effect of the first mesh gets the texture. The cast throws if that
            // effect is not a BasicEffect.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + part + name);
            AddAddonTex(effect.Texture, "base");

            partialScale = PARTIALSCALE;

            duration = new McTimer(275);

            addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + part + "ExplosionPurple"), "2"));
            SetTex("2");
        }

        public override void Update()
        {
            base.Update();

            // With r = Timer / MSec, the scale is partialScale * (1 + r). For partialScale 2 it
            // goes from 2 at r = 0 to 4 at r = 1.
            scale = new Vector3((float)duration.Timer / duration.MSec * partialScale + partialScale);

            // This works out to 1 - 0.8r, so the alpha falls from 1.0 at r = 0 to 0.2 at r = 1.
            alpha = 0.8f - (((float)duration.Timer / duration.MSec) * 0.8f) + 0.2f;
        }
    }
}
