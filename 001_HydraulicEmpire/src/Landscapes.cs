/*
 * Three ground doodads, each loading its model and setting its dimensions as a base size times
 * SCALE. Level18Landscape blends three terrain textures through a TerrainShader and marks itself
 * as ground. TerrainTest uses fixed-path terrain textures plus rock normal and specular maps.
 * StoneBrickGround puts stone brick diffuse, normal and specular maps, sized by quality, on its
 * model.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class Level18Landscape : Doodad
    {
        public Level18Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level18Landscape"),
                    POS,
                    new Vector3(9000f, 9000f, 9000f) * SCALE,
                    ROT,
                    SCALE)
        {
            string set = "";

            // Quality 1 selects the 512 textures and quality 0 the 256 ones; other values use the
            // folder with no size subfolder.
            if (Globals.graphicQuality == 1f)
                set = "512\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + set + "BeachSand",
                "sourceimages\\LevelAssets\\" + set + "Grass",
                "sourceimages\\LevelAssets\\" + set + "Stonebricks",
                new Vector3(8f, 8f, 11f));

            // Flags this doodad as ground for code that checks IsGround.
            this.IsGround = true;

        }
    }

    class TerrainTest : Doodad
    {
        public TerrainTest(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\TerrainTest"),
                    POS,
                    new Vector3(9f, 9f, 0.1f) * SCALE,
                    ROT,
                    SCALE)
        {
            // TerrainTest ignores graphicQuality and always loads its textures from the unsized
            // folder.
            this.shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\Rocks", "sourceimages\\LevelAssets\\Grass", "sourceimages\\LevelAssets\\Dirt", new Vector3(7, 12f, 2f));

            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Rocks_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Rocks_specular");

            
        }
    }

    class StoneBrickGround : Doodad
    {
        public StoneBrickGround(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\StoneBrickGround"),
                    POS,
                    new Vector3(15f, 15f, 0.1f) * SCALE,
                    ROT,
                    SCALE)
        {
            string set = "";
            string textureName = "StoneBricks";
            string folderPrefix = "";

            if (Globals.graphicQuality == 1f)
                set = "512\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            // With quality 1 the diffuse path becomes
            // sourceimages\LevelAssets\512\StoneBricks_diffuse, since folderPrefix adds nothing
            // here. The first effect must be a BasicEffect.
            BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folderPrefix + set + textureName + "_diffuse");
            this.AddAddonTex(tempEffect.Texture, "base");

            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folderPrefix + set + textureName + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folderPrefix + set + textureName + "_specular");


        }
    }
}
