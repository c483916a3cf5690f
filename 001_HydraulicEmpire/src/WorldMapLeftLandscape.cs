/*
 * Builds a landscape doodad from a baked model, passing 9000 on each axis times the given scale as
 * its second base argument. It textures the model with a quality-dependent RGB mask and gives a
 * terrain shader three texture paths (sand, grass, rocks) plus a fixed vector.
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
    //Left side landscape for world map
    class WorldMapLeftLandscape : Doodad
    {
        public WorldMapLeftLandscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets/LevelAssets/BakedUniques/WorldMapLeftLandscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            //Normal Blend Map
            String resFolder = "";
            // Quality 1.0 picks 512/ and 0.0 picks 256/; any other value adds no subfolder. The
            // mask and all three shader textures share this choice.
            if (Globals.graphicQuality == 1.0f)
                resFolder = "512/";
            else if (Globals.graphicQuality == 0.0f)//Bottom
                resFolder = "256/";

            BasicEffect b0 = (BasicEffect)myModel.Meshes[0].Effects[0];
            b0.Texture = Globals.content.Load<Texture2D>("sourceimages/LevelAssets/BakedUniques/" + resFolder + "LeftLandscape_RGBmask");
            AddAddonTex(b0.Texture, "base");

            // The three shader textures come from the shared LevelAssets folder, not the
            // BakedUniques folder the mask uses.
            shaderPackage = new TerrainShader("sourceimages/LevelAssets/" + resFolder + "BeachSand", "sourceimages/LevelAssets/" + resFolder + "Grass", "sourceimages/LevelAssets/" + resFolder + "Rocks", new Vector3(8, 8, 11));
        }
    }
}
