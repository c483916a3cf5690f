/*
 * Builds a wooden bridge from the WoodBridge model, sized 15 × 15 × 15 times SCALE, and loads its
 * diffuse, normal and specular maps from LevelAssets at the graphics quality's resolution.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Hydraulic_Empire
{
    class WoodBridge : Doodad
    {
        public WoodBridge(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\WoodBridge"), POS, new Vector3(15, 15, 15) * SCALE, ROT, SCALE)
        {
            string _quality = "";
            string _ground = "WoodBridge";
            string _folder = "";

            // Quality 1 gives sourceimages\LevelAssets\512\WoodBridge_diffuse; values other than 0
            // or 1 drop the subfolder.
            if (Globals.graphicQuality == 1)
            {
                _quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                _quality = "256\\";
            }

            // The first mesh's first effect must be a BasicEffect for this cast.
            BasicEffect _effect = ((BasicEffect)myModel.Meshes[0].Effects[0]);
            _effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + _folder + _quality + _ground + "_diffuse");
            // The diffuse map is kept as the "base" add-on texture too.
            AddAddonTex(_effect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + _folder + _quality + _ground + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + _folder + _quality + _ground + "_specular");


        }
    }
}
