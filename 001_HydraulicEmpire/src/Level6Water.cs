/*
 * Defines the Level6Water surface as a ground-flagged Doodad drawn through a WaterPackage. The
 * constructor loads quality-dependent water diffuse, normal and specular maps, then configures
 * wave motion on the package.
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
    class Level6Water : Doodad
    {
        public Level6Water(Vector3 POS,
            Vector3 ROT,
            Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level6Water"),
            POS,
            new Vector3(9000f, 9000f, 9000f) * SCALE,
            ROT,
            SCALE)
        {
            // The package must exist before the uvSpeed and wave settings further down write to
            // it.
            shaderPackage = new WaterPackage();

            string tex = "";
            string mapName = "Water";
            string folder = "";

            // 1 selects "512\\" and 0 selects "256\\". Other values load from LevelAssets itself.
            if (Globals.graphicQuality == 1)
                tex = "512\\";
            else if (Globals.graphicQuality == 0)
                tex = "256\\";

            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            // Because folder is empty, quality 1 loads
            // "sourceimages\\LevelAssets\\512\\Water_diffuse".
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_diffuse");
            AddAddonTex((basicEffect).Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + tex + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + tex + "Water_specular");

            // A zero uvSpeed and nonzero wave values are passed to the package. The second
            // waveSpeed component is negative, so it is opposite in sign to the first.
            shaderPackage.uvSpeed = new Vector2(0, 0);
            shaderPackage.waveSize = new Vector2(.035f, .025f);
            shaderPackage.waveSpeed = new Vector2(.07f, -.04f);

            isGround = true;
        }
    }
}
