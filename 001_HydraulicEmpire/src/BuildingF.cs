/*
 * Builds a placeable building from the BuildingF model and replaces its first mesh effect's
 * texture with the Trim04 diffuse map. It also loads the matching normal and specular maps,
 * picking their folder from the graphics quality setting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    class BuildingF : Doodad
    {

        public BuildingF(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Buildings\\BuildingF"),
             POS,
              new Vector3(30f, 30f, 10f) * SCALE,
             ROT, SCALE)
        {

            string s = "";
            string trimName = "Trim04";
            string subFolderName = "Trim04\\";
            // Quality 1 reads from the 512 subfolder and 0 from 256; any other value leaves s
            // empty, so the files load straight from Trim04. For example, quality 1 gives
            // sourceimages\Trims\Trim04\512\Trim04_diffuse.
            if (Globals.graphicQuality == 1)
            {
                s = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                s = "256\\";
            }

            BasicEffect tempEff = (BasicEffect)((myModel.Meshes)[0].Effects)[0];
            tempEff.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subFolderName + s + trimName + "_diffuse");
            AddAddonTex(tempEff.Texture, "base");
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subFolderName + s + trimName + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + subFolderName + s + trimName + "_specular");
        }




    }
}
