/*
 * Builds a cement ground tile from the GroundCement model, sized 12 × 12 × 0.1 times SCALE, and
 * textures it with the Trim01 diffuse, normal and specular maps picked by the current graphics
 * quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class GroundCement : Doodad
    {
        public GroundCement(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\GroundCement"), POS, new Vector3(12, 12, 0.1f) * SCALE, ROT, SCALE)
        {
            string _quality = "";
            string _ground = "Trim01";
            string _folder = "Trim01\\";

            // Quality 1 loads from the 512 subfolder and 0 from the 256 subfolder; any other value
            // leaves the path at the Trim01 folder itself.
            if (Globals.graphicQuality == 1)
            {
                _quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                _quality = "256\\";
            }

            // The first effect of the first mesh must be a BasicEffect, or this cast throws.
            BasicEffect _effect = ((BasicEffect)myModel.Meshes[0].Effects[0]);
            _effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_diffuse");
            // The diffuse map is also registered as the "base" add-on texture.
            AddAddonTex(_effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + _folder + _quality + _ground + "_specular");
        }
    }
}
