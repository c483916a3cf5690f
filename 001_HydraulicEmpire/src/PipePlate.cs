/*
 * Places a pipe plate from the Pipes model, with (18, 18, 19) multiplied componentwise by SCALE
 * passed to Doodad. It textures the first mesh with the Trim01 diffuse, normal and specular maps.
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
    class PipePlate : Doodad
    {
        public PipePlate(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Pipes\\PipePlate"),
                    POS, new Vector3(18, 18, 19) * SCALE, ROT, SCALE)
        {
            string qSufix = "";
            string file = "Trim01";
            string ext = "Trim01\\";
            // Quality 1 uses the 512 folder and quality 0 the 256 folder; any other value falls
            // back to sourceimages\Trims\Trim01\ with no size subfolder.
            if (Globals.graphicQuality == 1f)
            {
                qSufix = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                qSufix = "256\\";
            }
            // The cast requires that the model's first effect is a BasicEffect.
            BasicEffect block = (BasicEffect)myModel.Meshes[0].Effects[0];
            block.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ext + qSufix + file + "_diffuse");
            AddAddonTex(block.Texture, "base");
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ext + qSufix + file + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ext + qSufix + file + "_specular");
            
        }
    }
}
