/*
 * A palm tree trunk with alpha enabled. Its diffuse, normal and specular PalmTree textures are
 * loaded from a folder chosen by graphics quality.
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
    class PalmTreeTrunk : Doodad
    {
        /// <summary>
        /// The size is 13 in each axis times SCALE, so a uniform SCALE of 0.5 gives 6.5.
        /// </summary>
        public PalmTreeTrunk(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\PalmTreeTrunk"), POS, new Vector3(13f, 13f, 13f) * SCALE, ROT, SCALE)
        {
            // Alpha is turned on before the textures are loaded.
            this.hasAlpha = true;

            string part = "";
            string name = "PalmTree";
            string part2 = "";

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

            // Only the first effect of the first mesh gets the diffuse texture. The cast throws if
            // that effect is not a BasicEffect.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + part2 + part + name + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + part2 + part + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + part2 + part + name + "_specular");

        }
    }
}
