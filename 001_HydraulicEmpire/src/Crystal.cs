/*
 * Builds a crystal Doodad, sizing it (9, 9, 6) times SCALE per component, and gives it one diffuse
 * texture.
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
    class Crystal : Doodad
    {
        public Crystal(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Crystal"),
            POS, new Vector3(9f, 9f, 6f) * SCALE, ROT, SCALE)
        {
            string texRes = "";
            string bit = "Auras";
            string bitFolder = "";

            BasicEffect eff = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            // With texRes and bitFolder empty, the path is sourceimages\Particles\Auras at any
            // graphics quality, and no normal or specular map is set here.
            eff.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + bitFolder + texRes + bit);
            AddAddonTex(eff.Texture, "base");
        }
    }
}
