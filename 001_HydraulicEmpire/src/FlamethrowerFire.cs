/*
 * A flame puff that drifts along a fixed direction. It grows from a quarter of partialScale to the
 * full value while it fades, and the caller sets its lifetime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
namespace Hydraulic_Empire
{
    class FlamethrowerFire : Effect3d
    {
        private Vector3 direction;
        private float partialScale;

        public FlamethrowerFire(Vector3 POS, Vector3 DIRECTION, int DURRATION, float PARTIALSCALE)
            : base(Globals.content.Load<Microsoft.Xna.Framework.Graphics.Model>(@"assets\Particles\Fire"), POS, new Vector3(1), Vector3.Zero, new Vector3(1), new Vector3(1f, 1f, 1f))
        {
           shaderPackage = new PlainColorPackage();
            string type = "";
            string name = "Fire";
            string dir = "";
            if (Globals.graphicQuality == (int)GraphicProfile.Ghetto || Globals.graphicQuality == (int)GraphicProfile.Redneck)
            {
                type = @"256\";
            }
            BasicEffect bEffect = (BasicEffect)(myModel.Meshes[0].Effects[0]);
            bEffect.Texture = Globals.content.Load<Texture2D>(@"sourceimages\Particles\" + type + name);
            AddAddonTex(bEffect.Texture, "base");
            SetTex("base");
            partialScale = PARTIALSCALE;
            duration = new McTimer(DURRATION);
            direction = DIRECTION;
            // Size at the start of the new timer; Update then switches to a 0.25 floor instead of
            // this 0.2.
            scale = new Vector3(((((float)(duration.Timer) / (float)(duration.MSec)) * .8f + 0.2f) * partialScale));
        }

        public override void Update()
        {
            base.Update();
            // With t = Timer / MSec and a partialScale of 2, scale runs from 0.5 at t = 0 to 2.0
            // at t = 1.
            scale = new Vector3((((float)(duration.Timer) / (float)(duration.MSec)) * 0.75f + 0.25f) * partialScale);
            // Equals 1.05 - 0.65t, so alpha starts just above 1 and ends at 0.4.
            alpha = 0.80f - ((float)(duration.Timer) / (float)(duration.MSec)) * 0.65f + 0.25f;
            // Each update moves the puff by the direction divided by 1.9.
            pos += direction / 1.9f; 
        }

    }
}
