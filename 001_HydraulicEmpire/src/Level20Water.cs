/*
 * Builds the water surface as a ground doodad. It loads the model, picks a texture folder from
 * Globals.graphicQuality, puts the diffuse map on the model's first effect and registers it as the
 * "base" addon texture, then loads normal and specular maps and gives the water a WaterPackage
 * with wave settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class Level20Water : Doodad
    {
        public Level20Water(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level20Water"),
                POS,
                new Vector3(9000,9000,9000)*SCALE,
                ROT,
                SCALE)
        {
            // Assigned first so that the uvSpeed, waveSize and waveSpeed writes below go to this
            // new package.
            shaderPackage = new WaterPackage();
            string dir = "";
            string file = "Water";
            string ass = "";

            // Quality 1 reads from the 512 folder and 0 from the 256 folder; any other value
            // leaves dir empty, so the root folder is used.
            if (Globals.graphicQuality == 1)
            {
                dir = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                dir = "256\\";
            }
            // Only the first mesh's first effect is textured, and the cast throws if that effect
            // is not a BasicEffect.
            BasicEffect basic = (BasicEffect)myModel.Meshes[0].Effects[0];
            basic.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\"+ass+dir+file + "_diffuse");
            AddAddonTex(basic.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + dir + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + dir + "Water_specular");

            shaderPackage.uvSpeed = new Vector2(0, 0);
            shaderPackage.waveSize = new Vector2(.035f,.015f);
            shaderPackage.waveSpeed = new Vector2(0, -.15f);

            isGround = true;
        }
    }
}
