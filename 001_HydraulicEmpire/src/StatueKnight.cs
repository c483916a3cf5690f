/*
 * Places a knight statue Doodad and textures it with the Trim04 set from the Trims folder,
 * choosing the size subfolder by graphics quality.
 */
using System;
using Microsoft.Xna.Framework;
using Object3d;
using Object2d;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class StatueKnight : Doodad
    {
        /// <summary>
        /// Extents are (6,6,7) times SCALE.
        /// </summary>
        public StatueKnight(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\StatueKnight"), POS, new Vector3(6, 6, 7) * SCALE, ROT, SCALE)
        {
            String texRes = "";
            String texType = "Trim04";
            String texPath = "Trim04\\";
            // Quality 0 gives sourceimages\Trims\Trim04\256\Trim04_diffuse; other values besides 0
            // and 1 use no size folder. Unlike the plant doodads, hasAlpha is not set here.
            if (Globals.graphicQuality == 1)
            {
                texRes = "512\\";

            }
            else if (Globals.graphicQuality == 0)
            {
                texRes = "256\\";

            }
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texPath + texRes + texType + "_diffuse");
            this.AddAddonTex(basicEffect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texPath + texRes + texType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + texPath + texRes + texType + "_specular");

        }
    }
}
