/*
 * A tapering column that uses the Trim01 texture set from a size folder chosen by graphics
 * quality.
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
    class TaperingColumn : Doodad
    {
        /// <summary>
        /// The size is 6 in each axis times SCALE, so a SCALE of (1, 1, 3) gives (6, 6, 18).
        /// </summary>
        public TaperingColumn(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Columns\\TaperingColumn"), POS, new Vector3(6, 6, 6) * SCALE, ROT, SCALE)
        {
            string part = "";
            string name = "Trim01";
            string part2 = "Trim01\\";

            // Quality 1 uses the 512 folder and quality 0 uses the 256 folder. Any other value
            // leaves part unchanged.
            if (Object2d.Globals.graphicQuality == 1)
            {
                part = "512\\";
            }

            else if (Object2d.Globals.graphicQuality == 0)
            {
                part = "256\\";
            }

            // The cast throws if the model's first effect is not a BasicEffect. Only that effect
            // gets the diffuse texture.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            // The normal and specular maps come from the same Trim01 folder and quality folder as
            // the diffuse texture.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_specular");
        }
    }
}
