/*
 * Builds a concrete ground tile from the GroundConcrete model, sized 12 × 12 × 0.1 times SCALE,
 * and textures it with the Trim02 diffuse, normal and specular maps chosen by graphics quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class GroundConcrete : Doodad
    {
        public GroundConcrete(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\GroundConcrete"), POS, new Vector3(12, 12, 0.1f) * SCALE, ROT, SCALE)
        {
            string _quality = "";
            string _ground = "Trim02";
            string _folder = "Trim02\\";

            // Quality 1 selects the 512 subfolder and 0 the 256 subfolder; other values load
            // straight from Trim02.
            if (Globals.graphicQuality == 1)
            {
                _quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                _quality = "256\\";
            }

            // The first effect of the first mesh must be a BasicEffect, or the cast throws.
            BasicEffect _effect = ((BasicEffect)myModel.Meshes[0].Effects[0]);
            _effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_diffuse");
            // The diffuse map is also stored as the "base" add-on texture.
            AddAddonTex(_effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_specular");
        }
    }
}
