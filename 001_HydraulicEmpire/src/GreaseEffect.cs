/*
 * A timed puddle effect that draws the AcidPuddle model with a Grease texture and a plain-color
 * shader. The constructor sets the duration timer from DURRATION, sets alpha to 0.9 and scales the
 * model uniformly to the radius. Update runs the base update and then advances two shift values by
 * 0.3 per call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    public class GreaseEffect : Effect3d
    {
        float posShift, scaleShift;
        float radius;
        Vector3 startPos, startScale;
        public GreaseEffect(Vector3 POS, float RADIUS, int DURRATION)
            : base(Globals.content.Load<Model>("assets\\Particles\\AcidPuddle"),
            POS, new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(2), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();
            string qSufix = "";
            string file = "Grease";
            string ext = "";
            // Quality 1 and quality 0 both read from the 256 subfolder; any other value reads
            // sourceimages\Particles\Grease directly.
            if (Globals.graphicQuality == 1)
            {
                qSufix = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                qSufix = "256\\";
            }
            BasicEffect block = (BasicEffect)myModel.Meshes[0].Effects[0];
            block.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + qSufix + file);
            AddAddonTex(block.Texture, "base");

            radius = RADIUS;
            duration = new McTimer(DURRATION);

            // Each shift starts at a random value from 0.001 to 0.999, since Next excludes its
            // upper bound of 1000.
            scaleShift = Globals.rand.Next(1, 1000) / 1000f;
            posShift = Globals.rand.Next(1, 1000) / 1000f;
            // Position and scale are copied here, before scale is replaced with the radius, so
            // startScale keeps the scale set by the base constructor.
            startPos = new Vector3(pos.X, pos.Y, pos.Z);
            startScale = new Vector3(scale.X, scale.Y, scale.Z);
            alpha = .9f;
            scale = new Vector3(radius);
        }
        public override void Update()
        {
            base.Update();
            scaleShift += .3f;
            posShift += .3f;
        }
        public override void Draw(Texture2D SHADOWMAP)
        {
            base.Draw(SHADOWMAP);
        }
    }
}
