/*
 * A flat ground piece with the Trim01 texture set. The size folder for the diffuse, normal and
 * specular textures depends on graphics quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class GroundDarkCopper : Doodad
    {
        /// <summary>
        /// The size is (12, 12, 0.1) times SCALE, so a SCALE of (2, 2, 1) gives (24, 24, 0.1).
        /// </summary>
        public GroundDarkCopper(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\GroundDarkCopper"), POS, new Vector3(12f, 12f, .1f) * SCALE, ROT, SCALE)
        {
            string part = "";
            string name = "Trim01";
            string part2 = "Trim01\\";

            // Quality 1 uses the 512 folder and quality 0 uses the 256 folder. Any other value
            // leaves part as it was set.
            if (Object2d.Globals.graphicQuality == 1)
            {
                part = "512\\";
            }

            else if (Object2d.Globals.graphicQuality == 0)
            {
                part = "256\\";
            }

            // The diffuse texture goes into the first mesh's first BasicEffect and is also
            // registered as the "base" add-on texture.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            // All three textures are built from the same folder pieces, so every quality folder
            // must contain all three files.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_specular");

        }
    }
}
