/*
 * Places a half-steps ground model textured with stone bricks, whose diffuse, normal and specular
 * maps come from a folder chosen by graphic quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;


namespace Hydraulic_Empire
{
    class StepsHalf: Doodad
    {
        public StepsHalf(Vector3 POS, Vector3 ROT, Vector3 SCALE):base (Globals.content.Load<Model>("assets\\Grounds\\StepsHalf"), POS, new Vector3(9,9,.1f)*SCALE, ROT, SCALE)
        {
            string
                p = "",
                s = "StoneBricks",
                sideAdd = "";
            // Quality 1 uses the 512 folder and 0 uses the 256 folder; any other value loads from
            // the LevelAssets root with no size folder.
            if (Globals.graphicQuality == 1f)
            {
                p = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                p = "256\\";
            }


            // The cast assumes the first mesh's first effect is a BasicEffect and throws
            // otherwise.
            BasicEffect ef = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            ef.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + sideAdd + p + s + "_diffuse");
            // Registers the diffuse map as the "base" addon texture, so renderers that pick addon
            // textures still find it.
            AddAddonTex(ef.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + sideAdd + p + s + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + sideAdd + p + s + "_specular");

        }
    }
}
