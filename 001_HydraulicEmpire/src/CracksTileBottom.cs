/*
 * Places a tiling crack decal as a Doodad with an 8 by 8 by 3 vector times SCALE. It loads
 * TilingCracks textures from a quality-dependent folder under LevelAssets and marks the decal as
 * having alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class CracksTileBottom : Doodad
    {
        public CracksTileBottom(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\CracksTileBottom"), POS, new Vector3(8, 8, 3) * SCALE, ROT, SCALE)
        {
            String evilString = "";
            String trimName = "TilingCracks";
            String trimStandardPath = "Damages\\";
            // Quality 1 gives sourceimages\LevelAssets\Damages\512\TilingCracks_Diffuse, and 0
            // uses the 256 folder instead. Any other value adds no folder.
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

            // Only the first effect of the first mesh is retextured, and the cast throws if that
            // effect is not a BasicEffect.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + trimStandardPath + evilString + trimName + "_Diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + trimStandardPath + evilString + trimName + "_Normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + trimStandardPath + evilString + trimName + "_Specular");

            hasAlpha = true;
        }
    }    
}
