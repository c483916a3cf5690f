/*
 * Builds a Doodad from the CrateOne model and textures its first mesh with Trim01 maps, whose file
 * names use lowercase underscore suffixes such as _diffuse.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Hydraulic_Empire
{
    class CrateOne : Doodad
    {
        /// <summary>
        /// The base size vector is 20 per axis times SCALE.
        /// </summary>
        public CrateOne(Vector3 POS, Vector3 ROT, Vector3 SCALE) :
            base(Object2d.Globals.content.Load<Model>("assets\\LevelAssets\\Containers\\CrateOne"), POS, new Vector3(20, 20, 20) * SCALE, ROT, SCALE)
        {

            String graphicSuffix = "";
            String texString1 = "Trim01";
            String texString2 = "Trim01\\";

            if (Object2d.Globals.graphicQuality == 1.0f)
            {
                graphicSuffix = "512\\";
            }
            else if (Object2d.Globals.graphicQuality == 0.0f)
            {
                graphicSuffix = "256\\";
            }
            // Only the first effect of the first mesh is textured, and the cast throws if that
            // effect is not a BasicEffect.
            BasicEffect current = (BasicEffect)myModel.Meshes[0].Effects[0];
            current.Texture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texString2 + graphicSuffix + texString1 + "_diffuse");

            // Runs after the assignment so the loaded diffuse is what gets stored under "base".
            AddAddonTex(current.Texture, "base");

            this.normalTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texString2 + graphicSuffix + texString1 + "_normal");
            this.specularTexture = Object2d.Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texString2 + graphicSuffix + texString1 + "_specular");
        }
    }
}
