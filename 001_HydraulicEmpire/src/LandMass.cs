/*
 * Builds the LandMass ground doodad. It loads its model and then the Grass diffuse, normal and
 * specular textures, whose resolution folder comes from Globals.graphicQuality; the diffuse map
 * goes on the first effect and is recorded as the "base" addon texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class LandMass : Doodad
    {
        public LandMass(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\LandMass"),
                POS,
                new Vector3(9, 9, .1f)*SCALE,
                ROT,
                SCALE)
        {
            string dir = "";
            string file = "Grass";
            string ass = "";

            // For example, quality 1 gives sourceimages\\LevelAssets\\512\\Grass_diffuse, and a
            // quality outside 0 and 1 gives sourceimages\\LevelAssets\\Grass_diffuse.
            if (Globals.graphicQuality == 1)
            {
                dir = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                dir = "256\\";
            }
            // The cast throws if the model's first effect is not a BasicEffect.
            BasicEffect basic = (BasicEffect)myModel.Meshes[0].Effects[0];
            basic.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\"+ass+dir+file + "_diffuse");
            AddAddonTex(basic.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ass + dir + file + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + ass + dir + file + "_specular");
        }
    }
}
