/*
 * Shows a small exclamation marker, drawn with a plain colour shader, that pulses and bobs. Each
 * Update advances two sine phases by 0.05, so one cycle takes about 126 updates. From these phases
 * the scale swings between 0.8 and 1.0 and Z moves ±0.3 around the start, which replaces the 0.15
 * scale set at construction.
 */
using System;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class NewLevelIndicator : Effect3d
    {
        float posShift, scaleShift;
        Vector3 startPos;

        public NewLevelIndicator(Vector3 POS)
            : base(Globals.content.Load<Model>("assets\\Particles\\ExclamationPoint"), POS, new Vector3(1f, 1f, 1f), new Vector3(0, 0, 0), new Vector3(0.15f), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            String pF = "AttackTarget";
            String file = "";
            String quality = "";
            // Both quality 1.0 and 0.0 load the 256 texture; any other value loads from the
            // Particles folder itself.
            if (Globals.graphicQuality == 1.0f || Globals.graphicQuality == 0.0f)
            {
                quality = "256\\";
            }
            ((BasicEffect)((ModelMesh)myModel.Meshes[0]).Effects[0]).Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + quality + pF);
            AddAddonTex(((BasicEffect)((ModelMesh)myModel.Meshes[0]).Effects[0]).Texture, "base");

            duration = new McTimer(600);
            // Random starting phases between 0.001 and 0.999 keep several markers from moving in
            // step.
            scaleShift = (Globals.rand.Next(1, 1000) / 1000f);
            posShift = (Globals.rand.Next(1, 1000) / 1000f);
            startPos = new Vector3(pos.X, pos.Y, pos.Z);
        }

        public override void Update()
        {
            // Restarting the 600 timer every frame keeps it from running out for as long as Update
            // is called.
            duration.Reset();
            base.Update();
            scaleShift += 0.05f;
            posShift += 0.05f;
            scale = new Vector3((float)Math.Sin(scaleShift) * 0.1f + 0.9f);
            pos = new Vector3(startPos.X, startPos.Y, startPos.Z + ((float)Math.Sin(posShift) * 0.3f));
        }
    }
}
