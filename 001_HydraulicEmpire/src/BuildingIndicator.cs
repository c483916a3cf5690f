/*
 * A bobbing, pulsing 3D marker. The constructor loads the indicator model and its particle
 * texture, and Update swings both scale and height on sine waves around the position it was
 * created at.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class BuildingIndicator : Effect3d
    {
        float posShift;
        float scaleShift;
        Vector3 startPos;

        #region Constructor
        public BuildingIndicator(Vector3 POS)
            :   base(Globals.content.Load<Model>("assets\\Particles\\BuildingIndicator"),POS,
            new Vector3(1, 1, 1), new Vector3(0, 0, 0), new Vector3(.2f), new Vector3(0, 0, 0))
        {
            shaderPackage = new PlainColorPackage();

            // Set The Body Texture.
            string path = "";
            string fileBase = "BuildingIndicator";
            string dir = "";
            if (Globals.graphicQuality == 1 || Globals.graphicQuality == 0)
                path = "256\\";

            BasicEffect eff = (BasicEffect)myModel.Meshes[0].Effects[0];
            eff.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\Particles\\"+ dir +"\\"+ path + fileBase);
            AddAddonTex(eff.Texture, "base");

            // Runtime.
            duration = new McTimer(600);

            // Random starting phases between 0.001 and 0.999 radians keep several indicators from
            // pulsing in step.
            scaleShift = Globals.rand.Next(1, 1000)/1000f;
            posShift = Globals.rand.Next(1, 1000)/1000f;
            startPos = new Vector3(pos.X, pos.Y, pos.Z);
        }
        #endregion

        public override void Update()
        {
            // The duration timer is reset every frame before base.Update, so its elapsed time
            // never builds up.
            duration.Reset();
            base.Update();
            // Shift Shift.
            scaleShift += .05f;
            posShift += .05f;
            // Each update adds 0.05 rad, so one cycle takes about 126 updates. Scale swings
            // between 0.8 and 1.0, and Z moves up to 0.3 either side of startPos.Z.
            scale = new Vector3((float)Math.Sin(scaleShift) * .1f + .9f);
            pos = new Vector3(startPos.X, startPos.Y, startPos.Z + (float)Math.Sin(posShift) * .3f);
        }
    }
}
