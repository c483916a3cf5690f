/*
 * Building doodad whose dimensions are 50 per axis times SCALE and whose Trim02 diffuse, normal
 * and specular maps come from a size folder picked by graphicQuality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Level21CityB : Doodad
    {
        public Level21CityB(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Buildings\\Level21CityB"),
            POS,
            new Vector3(50f, 50f, 50f) * SCALE,
            ROT,
            SCALE)
        {
            string set = "";
            string textureName = "Trim02";
            // The texture name doubles as a folder, so quality 0 gives
            // sourceimages\Trims\Trim02\256\Trim02_diffuse.
            string folderPrefix = textureName + "\\";

            if (Globals.graphicQuality == 1f)
                set = "512\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderPrefix + set + textureName + "_diffuse");
            this.AddAddonTex(tempEffect.Texture, "base");

            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderPrefix + set + textureName + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folderPrefix + set + textureName + "_specular");


        }
    }
}
