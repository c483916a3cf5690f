/*
 * A short zeppelin fire explosion that grows, spins and fades over a 225 ms timer. The constructor
 * registers the Explosion texture as "base", then adds a purple variant under "2" and selects it.
 * Update derives scale and alpha from the elapsed fraction of the timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Microsoft.Xna.Framework.Input;

namespace Hydraulic_Empire
{
    class ZeppelinExplosionFire : Effect3d
    {
        float partialScale;

        public ZeppelinExplosionFire(Vector3 POS, float PARTIALSCALE)
            : base(Globals.content.Load<Model>("assets\\Particles\\FireExplosion"), POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(1), new Vector3(0))
        {
            shaderPackage = new PlainColorPackage();

            string resolutionPrefix = "";
            string texturePrefix = "Explosion";

            if (Globals.graphicQuality == 1f || Globals.graphicQuality == 0f)
            {
                resolutionPrefix = "256\\";
            }

            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];

            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + resolutionPrefix + texturePrefix);

            AddAddonTex(basicEffect.Texture, "base");

            partialScale = PARTIALSCALE;

            duration = new McTimer(225);

            addonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + resolutionPrefix + "ExplosionPurple"), "2"));

            SetTex("2");
        }

        public override void Update()
        {
            base.Update();
            // With t = Timer / MSec, the scale is partialScale * (1 + t). For example, with
            // partialScale 2 it is 2 at the start, 3 halfway and 4 at the end.
            scale = new Vector3((float)duration.Timer / duration.MSec * partialScale + partialScale);
            // The spin adds 0.1 per Update call, so the spin speed depends on how often Update
            // runs.
            rot = new Vector3(rot.X, rot.Y, rot.Z + 0.1f);
            // This simplifies to 1 - 0.8t, so alpha falls from 1.0 at the start to 0.2 at the end.
            alpha = .8f - (float)duration.Timer / duration.MSec * .8f + 0.2f;
        }
    }
}
