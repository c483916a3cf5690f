/*
 * Places a crack decal from the Damages model, with (8, 8, 3) multiplied componentwise by SCALE
 * passed to Doodad. It applies the Wear texture set and flags the prop with hasAlpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class CrackRoot : Doodad
    {
        public CrackRoot(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\CrackRoot"),
                    POS, new Vector3(8, 8, 3) * SCALE, ROT, SCALE)
        {
            // No quality check runs here, so qSufix stays empty and every quality setting loads
            // the same files, for example sourceimages\LevelAssets\Damages\Wear_Diffuse.
            string qSufix = "";
            string file = "Wear";
            string ext = "Damages\\";
            BasicEffect block = (BasicEffect)myModel.Meshes[0].Effects[0];
            block.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ext + qSufix + file + "_Diffuse");
            AddAddonTex(block.Texture, "base");
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ext + qSufix + file + "_Normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ext + qSufix + file + "_Specular");
            hasAlpha = true;
        }
    }
}
