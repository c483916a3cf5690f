/*
 * Builds a Doodad from the Damages Slash model, sized (8, 8, 3) times SCALE, textured with the
 * Wear maps at one fixed resolution and flagged as having alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;

namespace Hydraulic_Empire
{
    class Slash : Doodad
    {
        public Slash(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(
            Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\Slash"),
            POS, new Vector3(8f, 8f, 3f) * SCALE, ROT, SCALE
        ) {
            string texRes = "";
            string bit = "Wear";
            string bitFolder = "Damages\\";

            BasicEffect eff = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            // There is no quality branch here, so texRes stays empty; the file names use
            // capitalised suffixes such as Wear_Diffuse, giving
            // sourceimages\LevelAssets\Damages\Wear_Diffuse.
            eff.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + bitFolder + texRes + bit + "_Diffuse");
            AddAddonTex(eff.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + bitFolder + texRes + bit + "_Normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + bitFolder + texRes + bit + "_Specular");
            hasAlpha = true;
        }
    }
}
