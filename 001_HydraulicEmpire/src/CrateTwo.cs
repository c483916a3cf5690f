/*
 * Places a crate model as a Doodad with a 20 by 20 by 20 vector times SCALE. It retextures the
 * crate with the same Trim01 maps the small pipe uses, chosen by graphicQuality.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class CrateTwo : Doodad
    {
        public CrateTwo(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Containers\\CrateTwo"), POS, new Vector3(20, 20, 20) * SCALE, ROT, SCALE)
        {
            String evilString = "";
            String trimName = "Trim01";
            String trimStandardPath = "Trim01\\";
            // Quality 1 selects 512, 0 selects 256, and other values add no subfolder. For
            // example, quality 0 loads sourceimages\Trims\Trim01\256\Trim01_normal for the normal
            // map.
            if (Globals.graphicQuality == 1)
            {
                // High
                evilString = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                // Med
                evilString = "256\\";
            }

            // The cast throws unless the first effect of the first mesh is a BasicEffect. The
            // diffuse is also added under the key base.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_specular");
        }
    }
}
