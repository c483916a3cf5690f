/*
 * Defines three level props, a barrel and two columns, that each load their model and then set up
 * textures the same way: the diffuse map goes on the first effect of the first mesh and is
 * registered as the "base" addon texture, and normal and specular maps are loaded from a trim
 * folder chosen per prop, with a size subfolder picked from the global graphics quality. The
 * barrel and the beveled column share Trim01, and the wood column uses Trim04.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    class BarrelTwo : Doodad
    {

        /// <summary>
        /// The third base argument is a fixed vector multiplied component-wise by SCALE, so a SCALE
        /// of (2,1,1) gives (16,8,8).
        /// </summary>
        public BarrelTwo(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\Containers\\BarrelTwo"), POS, (new Vector3(8f, 8f, 8f)) * SCALE, ROT, SCALE)
        {


            String addon1 = "";
            String model = "Trim01";
            String address = "Trim01\\";

            if (Object2d.Globals.graphicQuality == 1f)          //HIGH
            {
                addon1 = "512\\";
            }
            else if (Object2d.Globals.graphicQuality == 0f)        //LOW
            {
                addon1 = "256\\";
            }

            // The cast throws InvalidCastException if the model's first effect is not a
            // BasicEffect, so this constructor only works with models whose first effect is one.
            BasicEffect diff = (BasicEffect)myModel.Meshes[0].Effects[0];

            diff.Texture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_diffuse");
            AddAddonTex(diff.Texture, "base");
            normalTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_normal");
            specularTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_specular");

        }
    }

    class ColumnWoodA : Doodad
    {

        /// <summary>
        /// Unlike the other props here, the base vector is not uniform: a SCALE of (1,1,1) gives
        /// (18,18,15), so the third axis is smaller.
        /// </summary>
        public ColumnWoodA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\Columns\\ColumnWoodA"), POS, (new Vector3(18f, 18f, 15f)) * SCALE, ROT, SCALE)
        {


            String addon1 = "";
            String model = "Trim04";
            String address = "Trim04\\";

            // At high quality (1) the diffuse path becomes
            // sourceimages\Trims\Trim04\512\Trim04_diffuse, and at low quality (0) the 512 folder
            // becomes 256.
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

    class BeveledColumn : Doodad
    {

        public BeveledColumn(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\Columns\\BeveledColumn"), POS, (new Vector3(30f, 30f, 30f)) * SCALE, ROT, SCALE)
        {


            String addon1 = "";
            String model = "Trim01";
            String address = "Trim01\\";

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
            // This runs after the assignment above, so it passes the same loaded Texture2D that
            // the effect now holds.
            AddAddonTex(diff.Texture, "base");
            normalTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_normal");
            specularTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + address + addon1 + model + "_specular");

        }
    }
}
