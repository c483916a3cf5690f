/*
 * Builds a grass ground tile from the GrassGround model, sized 9 × 9 × 0.1 times SCALE, and loads
 * its Grass diffuse, normal and specular maps from LevelAssets at the resolution set by the
 * graphics quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    class GrassGround : Doodad
    {      
        public GrassGround(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\GrassGround"), POS, new Vector3(9, 9, 0.1f) * SCALE, ROT, SCALE)
        {
            string _quality = "";
            string _ground = "Grass";
            string _folder = "";

            // With no folder, quality 1 gives sourceimages\LevelAssets\512\Grass_diffuse; a
            // quality other than 0 or 1 drops the subfolder.
            if (Globals.graphicQuality == 1)
            {
                _quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                _quality = "256\\";
            }

            // The cast requires the first mesh's first effect to be a BasicEffect.
            BasicEffect _effect = ((BasicEffect)myModel.Meshes[0].Effects[0]);
            _effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + _folder + _quality + _ground + "_diffuse");
            // The diffuse map doubles as the "base" add-on texture.
            AddAddonTex(_effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + _folder + _quality + _ground + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + _folder + _quality + _ground + "_specular");
        }
    }
}
