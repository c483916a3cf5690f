/*
 * A spinning, bobbing, pulsing marker drawn at a fixed point. The constructor picks a small or
 * full-size texture by graphics quality and gives each instance random phases. Update keeps its
 * timer reset while turning the marker, scaling it between 0.8 and 1.0, and moving it up and down
 * by 0.3 around where it started.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    public class StunIndicator : Effect3d
    {
        float posShift;
        float scaleShift;
        Vector3 startPos;

        public StunIndicator(Vector3 POS) :
            base(Globals.content.Load<Model>(@"assets\Particles\Stun"), POS, new Vector3(1f), new Vector3(0, 0, 0), new Vector3(0.15f), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();
            
            string particleFolder = "";
            string particleFile = "Stun";
            string particleToggle = "";

            // Quality 0 or 1 loads the texture from the 256 subfolder; any other setting loads it
            // from the Particles folder itself.
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0) {
            particleFolder = "256\\";
            }


            // The texture goes onto the model's first effect and is also kept as the "base" addon
            // texture.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>(@"sourceimages\Particles\" + particleFolder + particleFile);
            AddAddonTex(effect.Texture, "base");
            

            duration = new McTimer(600);

            // Random starting phases stop several indicators from pulsing and bobbing in step.
            scaleShift = Globals.rand.Next(1, 1000) / 1000f;
            posShift = Globals.rand.Next(1, 1000) / 1000f;

            startPos = new Vector3(pos.X, pos.Y, pos.Z);
            
        }


        public override void Update()
        {
            // duration is reset before base.Update on every frame, so base.Update always works
            // with a freshly reset timer.
            duration.Reset();

            base.Update();

            scaleShift += 0.3f;
            posShift += 0.3f;

            rot = new Vector3(rot.X, rot.Y, rot.Z + 0.08f);
            // Replaces the 0.15 scale from the constructor from the first Update onward.
            scale = new Vector3((float)Math.Sin(scaleShift) * 0.1f + 0.9f);
            pos = new Vector3(startPos.X, startPos.Y, startPos.Z + (float)Math.Sin(posShift) * 0.3f);
        }
    }
}
