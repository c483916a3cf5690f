/*
 * Places a wall model as a Doodad, passing a fixed 21 by 21 by 18 vector times SCALE to the base.
 * It then points the first mesh at the Trim02 diffuse, normal and specular textures.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class WallOne : Doodad
    {
        public WallOne(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\Walls\\WallOne"), POS, new Vector3(21, 21, 18) * SCALE, ROT, SCALE)
        {
            String evilString = "";
            String trimName = "Trim02";
            String trimStandardPath = "Trim02\\";
            // graphicQuality 1 inserts the 512 folder and 0 inserts the 256 folder. Any other
            // value leaves evilString empty, which gives paths such as
            // sourceimages\Trims\Trim02\Trim02_diffuse.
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

            // Only the first effect of the first mesh gets the texture, and the cast throws if
            // that effect is not a BasicEffect. The same diffuse is also registered under the key
            // base.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + trimStandardPath + evilString + trimName + "_specular");
        }
    }
}
