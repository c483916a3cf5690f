/*
 * A building that shares the Trim01 texture set with the ground and column pieces. The size folder
 * depends on graphics quality.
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
    class BuildingD : Doodad
    {
        /// <summary>
        /// The size is 60 in each axis times SCALE, so a uniform SCALE of 0.25 gives 15.
        /// </summary>
        public BuildingD(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Buildings\\BuildingD"), POS, new Vector3(60, 60, 60) * SCALE, ROT, SCALE)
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

            // The diffuse texture goes into the first mesh's first BasicEffect and is registered
            // as the "base" add-on texture.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            // Normal and specular maps are loaded from the same path pieces as the diffuse
            // texture.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + part2 + part + name + "_specular");
        }
    }
}
