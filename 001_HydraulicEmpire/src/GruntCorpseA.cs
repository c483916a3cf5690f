/*
 * Builds a grunt corpse doodad. It loads the GruntCorpseA model and the GruntTexture maps from the
 * Grunt bot folder, with the resolution folder chosen from Globals.graphicQuality one step smaller
 * than for level scenery.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class GruntCorpseA : Doodad
    {
        public GruntCorpseA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\GruntCorpseA"),
                POS,
                new Vector3(9,9,6)*SCALE,
                ROT,
                SCALE)
        {
            string dir = "";
            string file = "GruntTexture";
            string ass = "Grunt\\";
            // Quality 1 uses the 256 folder and 0 the 128 folder, giving
            // sourceimages\\Bots\\Grunt\\128\\GruntTexture_diffuse at quality 0; other values use
            // no resolution folder.
            if (Globals.graphicQuality == 1)
            {
                dir = "256\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                dir = "128\\";
            }
            BasicEffect basic = (BasicEffect)myModel.Meshes[0].Effects[0];
            basic.Texture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\"+ass+dir+file + "_diffuse");
            AddAddonTex(basic.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + ass + dir + file + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Bots\\" + ass + dir + file + "_specular");
        }
    }
}
