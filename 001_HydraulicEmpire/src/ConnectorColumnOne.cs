/*
 * Defines the ConnectorColumnOne column model as a Doodad textured with the Trim01 trim set. The
 * constructor sets the diffuse map on the model's first effect, registers it under "base", and
 * loads matching normal and specular maps. All three maps come from the folder chosen by
 * Globals.graphicQuality.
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
    class ConnectorColumnOne : Doodad
    {
        public ConnectorColumnOne(Vector3 POS,
            Vector3 ROT,
            Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Columns\\ConnectorColumnOne"),
            POS,
            new Vector3(15f, 15f, 15f) * SCALE,
            ROT,
            SCALE)
        {
            string tex = "";

            string mapName = "Trim01";
            
            string folder = "Trim01\\";

            // 1 gives "512\\" and 0 gives "256\\". Any other value adds no subfolder.
            if (Globals.graphicQuality == 1)
                tex = "512\\";
            else if (Globals.graphicQuality == 0)
                tex = "256\\";


            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            // At quality 1 this loads "sourceimages\\Trims\\Trim01\\512\\Trim01_diffuse".
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folder + tex + mapName + "_diffuse");
            AddAddonTex((basicEffect).Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folder + tex + mapName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + folder + tex + mapName + "_specular");
        }
    }
}
