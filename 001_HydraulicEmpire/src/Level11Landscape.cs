/*
 * Creates a ground doodad from a baked landscape model and gives it a three-texture terrain
 * shader. The base receives a 9000-per-axis vector multiplied component-wise by SCALE.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Level11Landscape : Doodad
    {
        public Level11Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level11Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            // Quality 1 picks the 512 subfolder and 0 picks the 256 subfolder. Any other value
            // leaves s empty, so the texture paths point directly into LevelAssets.
            String s="";
            if (Globals.graphicQuality == 1)
                s="512\\";
            else if (Globals.graphicQuality == 0)
                s = "256\\";
            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + s + "Stonebricks", "sourceimages\\LevelAssets\\" + s + "Grass", "sourceimages\\LevelAssets\\" + s + "Rocks", new Vector3(15, 8, 11));
            this.IsGround = true;
        }
    }
}
