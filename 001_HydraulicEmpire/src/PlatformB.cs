/*
 * Places a ground platform model whose dimensions grow with its scale. Its diffuse, normal and
 * specular maps come from one trim texture set chosen by graphics quality.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;
using Microsoft.Xna.Framework;

namespace Hydraulic_Empire
{
    class PlatformB : Doodad
    {
        /// <summary>
        /// The 55×55×52.1 size is multiplied per axis by SCALE, so SCALE (2, 2, 1) gives
        /// 110×110×52.1.
        /// </summary>
        public PlatformB(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\PlatformB"), POS, new Vector3(55, 55, 52.1f) * SCALE, ROT, SCALE)
        {
            String pF = "Trim04";
            String file = "Trim04\\";
            String quality = "";
            // Quality 1.0 uses the 512 folder, 0.0 the 256 folder, and other values the Trim04
            // folder itself.
            if (Globals.graphicQuality == 1.0f)
            {
                quality = "512\\";
            }
            else if (Globals.graphicQuality == 0.0f)
            {
                quality = "256\\";
            }
            ((BasicEffect)((ModelMesh)myModel.Meshes[0]).Effects[0]).Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + file + quality + pF + "_diffuse");
            AddAddonTex(((BasicEffect)((ModelMesh)myModel.Meshes[0]).Effects[0]).Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + file + quality + pF + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + file + quality + pF + "_specular");
        }
    }
}
