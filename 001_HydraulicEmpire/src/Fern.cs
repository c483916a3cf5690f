/*
 * Builds a fern doodad from a fixed model, then gives it diffuse, normal and specular textures
 * picked by graphics quality, all from one path pattern. The second base argument is 12 on each
 * axis times the given scale.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Steamworks;
using Object2d;

namespace Hydraulic_Empire
{
    class Fern : Doodad
    {
        public Fern(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets/LevelAssets/Plants/Fern"), POS, new Vector3(12, 12, 12) * SCALE, ROT, SCALE)
        {
            String resFolder = "";
            string name = "PlantMain";
            String folder = "";

            // Quality 1.0 picks the 512 subfolder and 0.0 the 256 subfolder; any other value adds
            // no subfolder, so all three texture loads below share one directory.
            if (Globals.graphicQuality == 1.0f)//Top
                resFolder = "512/";
            else if (Globals.graphicQuality == 0.0f)//Bottom
                resFolder = "256/";
            BasicEffect b0 = (BasicEffect)myModel.Meshes[0].Effects[0];
            b0.Texture = Globals.content.Load<Texture2D>("sourceimages/LevelAssets/" + folder + resFolder + name + "_diffuse");
            AddAddonTex(b0.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages/LevelAssets/" + folder + resFolder + name + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages/LevelAssets/" + folder + resFolder + name + "_specular");
            hasAlpha = true;
        }
    }
}
