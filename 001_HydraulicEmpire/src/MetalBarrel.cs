/*
 * A metal barrel whose diffuse, normal and specular textures come from a size folder chosen by
 * graphics quality.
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
    class MetalBarrel : Doodad
    {
        /// <summary>
        /// The size is 3 in each axis times SCALE, so a SCALE of (2, 2, 2) gives 6.
        /// </summary>
        public MetalBarrel(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Containers\\MetalBarrel"), POS, new Vector3(3f, 3f, 3f) * SCALE, ROT, SCALE)
        {
            string part = "";
            string name = "MetalBarrel_1";
            string part2 = "";

            // Quality 1 uses the 512 folder and quality 0 uses the 256 folder. Any other value
            // leaves part as initialised.
            if (Object2d.Globals.graphicQuality == 1)
            {
                part = "512\\";
            }

            else if (Object2d.Globals.graphicQuality == 0)
            {
                part = "256\\";
            }

            // The diffuse texture is set on the first mesh's first BasicEffect and stored under
            // the "base" add-on key.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + part2 + part + name + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            // The normal and specular maps use the same folder and name, so each quality folder
            // needs all three files.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + part2 + part + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + part2 + part + name + "_specular");

        }
    }
}
