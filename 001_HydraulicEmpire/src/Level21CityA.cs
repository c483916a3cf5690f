/*
 * Creates a building doodad from the Level21CityA model, textured with the shared Trim01 maps
 * whose folder follows the graphics quality setting.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Level21CityA : Doodad
    {
        /// <summary>
        /// The base constructor receives (50, 50, 50) times SCALE, per component.
        /// </summary>
        public Level21CityA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Buildings\\Level21CityA"), POS, new Vector3(50, 50, 50)*SCALE, ROT, SCALE)
        {
            String size = "";
            String folder = "Trim01";
            String folderDir = "Trim01\\";

            // Quality 1 yields sourceimages\Trims\Trim01\512\Trim01_diffuse and 0 uses the 256
            // folder; any other value leaves size empty and loads from the Trim01 folder itself.
            if (Globals.graphicQuality == 1)
            {
                size = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                size = "256\\";
            }

            BasicEffect effect;
            effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderDir + size + folder + "_diffuse");
            // The diffuse texture is also passed to AddAddonTex under the name "base".
            AddAddonTex(effect.Texture, "base");
            this.normalTexture =  Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderDir + size + folder + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderDir + size + folder + "_specular");
        }
    }
}
