/*
 * Shows a short spinning sludge explosion that grows and fades over a 225 millisecond timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class SludgeExplosionFire : Effect3d
    {   
        float partialScale;

        public SludgeExplosionFire(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireExplosion"), POS, new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.0f, 0.0f, 0.0f), new Vector3(1f), new Vector3(0.0f, 0.0f, 0.0f))
        {
            shaderPackage = new PlainColorPackage();

            string path = "";
            string type = "Explosion";
            string model = "";
            // Both quality 0 and 1 choose the 256 set; any other value leaves path empty.
            if (Object2d.Globals.graphicQuality == 1)
            {
                path = "256\\";
            }
            else if (Object2d.Globals.graphicQuality == 0)
            {
                path = "256\\";
            }

            // The first mesh must use a BasicEffect for this cast. Its texture is kept as "base",
            // while the SludgeExplosion texture is added as "2" and selected.
            BasicEffect currentEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            currentEffect.Texture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + path + type);

            AddAddonTex(currentEffect.Texture, "base");

            partialScale = PARTIALSCALE;

            duration = new McTimer(225);

            addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + path + "SludgeExplosion"), "2"));
            SetTex("2");
        }

        public override void Update()
        {
            base.Update();
            // With t = Timer / MSec, scale is partialScale * (t + 1), so it grows to double:
            // partialScale 2 at t = 0.5 gives 3. Alpha works out to 1 - 0.8t, from 1.0 down to
            // 0.2, and Z rotation gains 0.1 radians each update.
            scale = new Vector3((float)(((float)duration.Timer / duration.MSec) * partialScale + partialScale));

            rot = new Vector3(rot.X, rot.Y, rot.Z + 0.1f);
            alpha = 0.8f - (((float)duration.Timer / duration.MSec) * 0.8f) + 0.2f;
        }
    }
}
