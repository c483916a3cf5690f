/*
 * Builds a green palm-leaf Doodad. It chooses a 512, 256 or root texture folder from the quality
 * setting, then loads the PalmTree diffuse, normal and specular maps onto the first mesh and
 * records the diffuse map as the "base" add-on.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;
using Microsoft.Xna.Framework.Audio;
using Steamworks;
using Microsoft.Xna.Framework.Content;

namespace Hydraulic_Empire
{
    class PalmTreeLeavesGreen : Doodad
    {


        /// <summary>
        /// The extent vector is 13 per axis scaled by SCALE, e.g. (0.5,0.5,0.5) yields
        /// (6.5,6.5,6.5).
        /// </summary>
        public PalmTreeLeavesGreen(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\PalmTreeLeavesGreen"), POS, new Vector3(13, 13, 13) * SCALE, ROT, SCALE)
        {
            String texRes = "";
            String texType = "PalmTree";
            String texPath = "";
            // Quality 1 resolves to sourceimages\LevelAssets\512\PalmTree_diffuse; an unknown
            // quality value falls back to the folder root.
            if (Globals.graphicQuality == 1)
            {
                texRes = "512\\";

            }
            else if (Globals.graphicQuality == 0)
            {
                texRes = "256\\";

            }
            // Only the first effect of the first mesh is textured, and it must be a BasicEffect.
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + texPath + texRes + texType + "_diffuse");
            this.AddAddonTex(basicEffect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + texPath + texRes + texType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + texPath + texRes + texType + "_specular");
            // Marked as having alpha, like the other plant doodads.
            this.hasAlpha = true;
        }

    }
}
