/*
 * Builds the DirtGround doodad from the DirtGround model. It textures the doodad with the Trim02
 * trim set, loading diffuse, normal and specular maps from a resolution folder picked by
 * Globals.graphicQuality, and registers the diffuse map as the "base" addon texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
namespace Hydraulic_Empire
{
    class DirtGround : Doodad
    {
        public DirtGround(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\DirtGround"),
                POS,
                new Vector3(9, 9, .1f)*SCALE,
                ROT,
                SCALE)
        {
            string dir = "";
            string file = "Trim02";
            // The trim's own folder comes before the resolution folder, so quality 1 gives
            // sourceimages\\Trims\\Trim02\\512\\Trim02_diffuse.
            string ass = "Trim02\\";

            if (Globals.graphicQuality == 1)
            {
                dir = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                dir = "256\\";
            }
            // Only the first mesh's first effect gets the texture; other meshes keep whatever the
            // model carries.
            BasicEffect basic = (BasicEffect)myModel.Meshes[0].Effects[0];
            basic.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\"+ass+dir+file + "_diffuse");
            AddAddonTex(basic.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ass + dir + file + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + ass + dir + file + "_specular");
        }
    }
}
