/*
 * Builds a cable prop on Doodad: the base constructor gets the loaded model with position, a size
 * vector scaled by SCALE, rotation and scale, then the body picks a resolution folder from
 * Globals.graphicQuality and loads the Trim01 diffuse, normal and specular maps.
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
    class CableTwist : Doodad
    {
        public CableTwist(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(
            Globals.content.Load<Model>("assets\\LevelAssets\\Cables\\CableTwist"),
            POS, new Vector3(38f,38f,38f)*SCALE, ROT, SCALE   
        ) {
            string texRes = "";
            string bit = "Trim01";
            string bitFolder = bit + "\\";

            // Only the exact values 1 and 0 choose a folder; otherwise texRes stays empty, so
            // quality 1 loads sourceimages\Trims\Trim01\512\Trim01_diffuse while 0.5 loads
            // sourceimages\Trims\Trim01\Trim01_diffuse.
            if (Globals.graphicQuality == 1f)
            {
                texRes = "512\\";
            }
            else
            {
                if (Globals.graphicQuality == 0f)
                {
                    texRes = "256\\";
                }
            }

            BasicEffect eff = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            eff.Texture = Globals.content.Load<Texture2D> ( "sourceimages\\Trims\\" + bitFolder + texRes + bit + "_diffuse" );
            AddAddonTex ( eff.Texture, "base" );
            normalTexture = Globals.content.Load<Texture2D> ( "sourceimages\\Trims\\" + bitFolder + texRes + bit + "_normal" );
            specularTexture = Globals.content.Load<Texture2D> ( "sourceimages\\Trims\\" + bitFolder + texRes + bit + "_specular" );
        }
    }
}
