/*
 * Defines a building prop that loads its model, then points the first effect of its first mesh and
 * its normal and specular maps at the Trim02 trim textures, using a size subfolder picked from the
 * global graphics quality setting.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hydraulic_Empire
{
    class BuildingC : Doodad
    {

        public BuildingC(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Object2d.Globals.content.Load<Model>("assets\\Buildings\\BuildingC"), POS, (new Vector3(25f, 25f, 25f)) * SCALE, ROT, SCALE)
        {


            String addon1 = "";
            String model = "Trim02";
            String address = "Trim02\\";

            // Quality 1 selects the 512 folder and 0 the 256 folder; any other value leaves addon1
            // empty, so paths have no size folder, e.g. sourceimages\Trims\Trim02\Trim02_diffuse.
            if (Object2d.Globals.graphicQuality == 1f)          //HIGH
            {
                addon1 = "512\\";
            }
            else if (Object2d.Globals.graphicQuality == 0f)        //LOW
            {
                addon1 = "256\\";
            }

            BasicEffect diff = (BasicEffect)myModel.Meshes[0].Effects[0];

            diff.Texture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_diffuse");
            AddAddonTex(diff.Texture, "base");
            normalTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_normal");
            specularTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_specular");

        }
    }
}
