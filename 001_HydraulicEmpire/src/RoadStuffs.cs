/*
 * Defines placeable scenery doodads. Each one fixes its model asset, a base dimension vector that
 * is multiplied componentwise by SCALE, and its textures. Every constructor picks a resolution
 * subfolder from Globals.graphicQuality: 1 selects 512, 0 selects 256, and any other value leaves
 * the folder out of the path. The props load diffuse, normal and specular maps and register the
 * diffuse as the "base" addon texture. The landscape pieces instead build a TerrainShader from
 * three texture paths, and the water piece builds a WaterPackage with wave settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Object2d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Wall prop on the Trim02 trim set with base dimensions of 50 on each axis, so SCALE (2, 1, 1)
    /// gives (100, 50, 50).
    /// </summary>
    class WallTwo : Doodad
    {
        public WallTwo(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Walls\\WallTwo"), POS, new Vector3(50, 50, 50) * SCALE, ROT, SCALE)
        {
            // Stays empty when graphicQuality is neither 1 nor 0, so textures then load straight
            // from the Trim02 folder with no resolution subfolder.
            string resSize = "";
            string fileType = "Trim02";
            string textureName = "Trim02\\";

            // At quality 1 the diffuse path becomes
            // sourceimages\\Trims\\Trim02\\512\\Trim02_diffuse; at quality 0 the 512 segment
            // becomes 256.
            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            // The cast requires the first effect of the model's first mesh to be a BasicEffect.
            // Only that effect receives the diffuse texture here.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_diffuse");
            // The same diffuse is also stored under the key "base" among the addon textures.
            AddAddonTex(effect.Texture, "base");

            // Normal and specular maps use the same folder and resolution pattern with _normal and
            // _specular suffixes, so all three files must exist for each quality level in use.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_specular");
        }
    }

    /// <summary>
    /// Wooden fence prop on the Trim04 trim set, with base dimensions of 15 on each axis before
    /// scaling.
    /// </summary>
    class WallFenceWood : Doodad
    {
        public WallFenceWood(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\WallFenceWood"), POS, new Vector3(15,15,15) * SCALE, ROT, SCALE)
        {
            string resSize = "";
            string  fileType = "Trim04";
            string  textureName = "Trim04\\";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_specular");
        }
    }

    /// <summary>
    /// Fountain prop that shares the Trim04 textures with WallFenceWood. Its base dimensions are
    /// flatter, (18, 18, 9), so SCALE (1, 1, 2) yields (18, 18, 18).
    /// </summary>
    class FountainA : Doodad
    {
        public FountainA(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\FountainA"), POS, new Vector3(18, 18, 9) * SCALE, ROT, SCALE)
        {
            string resSize = "";
            string fileType = "Trim04";
            string textureName = "Trim04\\";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_specular");
        }
    }

    /// <summary>
    /// Tree prop whose textures sit directly under sourceimages\\LevelAssets instead of a Trims
    /// subfolder.
    /// </summary>
    class PineTree : Doodad
    {
        public PineTree(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\PineTree"), POS, new Vector3(13,13,13) * SCALE, ROT, SCALE)
        {
            string resSize = "";
            string fileType = "MainTree";
            // Left empty so the path is only the resolution folder plus MainTree, e.g.
            // sourceimages\\LevelAssets\\512\\MainTree_diffuse at quality 1.
            string textureName = "";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureName + resSize + fileType + "_diffuse");
            AddAddonTex(effect.Texture,"base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureName + resSize + fileType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureName + resSize + fileType + "_specular");

            // The only prop in this file that sets hasAlpha.
            hasAlpha = true;
        }
    }

    /// <summary>
    /// Curved pipe prop on the Trim01 trim set with base dimensions (16, 16, 13).
    /// </summary>
    class PipeCurveMed : Doodad
    {
        public PipeCurveMed(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Pipes\\PipeCurveMed"), POS, new Vector3(16, 16, 13) * SCALE, ROT, SCALE)
        {
            string resSize = "";
            string fileType = "Trim01";
            string textureName = "Trim01\\";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + textureName + resSize + fileType + "_specular");
        }
    }

    /// <summary>
    /// Baked terrain piece with base dimensions of 9000 on each axis before scaling; it loads no
    /// diffuse into the model's effect.
    /// </summary>
    class PrimaryMountians : Doodad
    {
        public PrimaryMountians(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\PrimaryMountians"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            string resSize = "";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            // Passes the Dirt, Grass and Rocks paths, with the resolution folder included, to a
            // TerrainShader together with (8, 8, 24); the two later landscapes pass (8, 8, 11).
            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + resSize + "Dirt", "sourceimages\\LevelAssets\\" + resSize + "Grass", "sourceimages\\LevelAssets\\" + resSize + "Rocks",
                new Vector3(8, 8, 24));
        }
    }

    /// <summary>
    /// Baked water surface that pairs a WaterPackage shader with the usual diffuse, normal and
    /// specular textures and sets isGround.
    /// </summary>
    class Level5Water : Doodad
    {
        public Level5Water(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level5Water"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            // Created before the wave fields below are written, because those assignments go into
            // this package.
            shaderPackage = new WaterPackage();

            string resSize = "";
            string fileType = "Water";
            string textureName = "";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }
           
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureName + resSize + fileType + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            // These paths leave out textureName and fileType but resolve the same way, e.g.
            // sourceimages\\LevelAssets\\256\\Water_normal at quality 0.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + resSize + "Water_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + resSize + "Water_specular");

            // The three vectors are assigned after the package exists, so they replace whatever
            // values WaterPackage starts with.
            shaderPackage.uvSpeed = new Vector2(0,0);
            shaderPackage.waveSize = new Vector2(.035f, .025f);
            shaderPackage.waveSpeed = new Vector2(.07f, -.04f);

            isGround = true;
        }
    }

    /// <summary>
    /// Baked landscape that blends Dirt, Grass and Stonebricks through a TerrainShader and sets
    /// IsGround.
    /// </summary>
    class Level15Landscape : Doodad
    {
        public Level15Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level15Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            string resSize = "";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + resSize + "Dirt", "sourceimages\\LevelAssets\\" + resSize + "Grass", "sourceimages\\LevelAssets\\" + resSize + "Stonebricks", new Vector3(8,8,11));

            IsGround = true;
        }
    }

    /// <summary>
    /// Same as Level15Landscape except that its third terrain texture is Rocks.
    /// </summary>
    class Level12Landscape : Doodad
    {
        public Level12Landscape(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Level12Landscape"), POS, new Vector3(9000, 9000, 9000) * SCALE, ROT, SCALE)
        {
            string resSize = "";

            if (Globals.graphicQuality == 1f)
            {
                resSize = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                resSize = "256\\";
            }

            shaderPackage = new TerrainShader("sourceimages\\LevelAssets\\" + resSize + "Dirt", "sourceimages\\LevelAssets\\" + resSize + "Grass", "sourceimages\\LevelAssets\\" + resSize + "Rocks", new Vector3(8, 8, 11));

            IsGround = true;
        }
    }
}
