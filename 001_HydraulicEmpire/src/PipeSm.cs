/*
 * Places a small pipe model as a Doodad with a 16 by 16 by 13 vector times SCALE. It then loads
 * Trim01 diffuse, normal and specular textures from a folder that depends on graphicQuality.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class PipeSm : Doodad
    {
        public PipeSm(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Pipes\\PipeSm"), POS, new Vector3(16, 16, 13) * SCALE, ROT, SCALE)
        {
            String evilString = "";
            String trimName = "Trim01";
            String trimStandardPath = "Trim01\\";
            // Quality 1 picks the 512 folder, 0 picks the 256 folder, and any other value picks
            // none. At quality 1 the diffuse path is sourceimages\Trims\Trim01\512\Trim01_diffuse.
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

            // The cast assumes the first effect of the first mesh is a BasicEffect and throws
            // otherwise. The diffuse is also registered as the base add-on texture.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_specular");
        }

    }
}
