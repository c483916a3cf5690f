/*
 * Builds an oak tree as one multi-model object. The trunk is the main model, with MainTree
 * diffuse, normal and specular textures at the chosen quality and alpha enabled. Three leaf layers
 * (bottom, middle, top) are added to extraModels as separate Doodads, each placed at POS and given
 * MainTree normal and specular maps.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class OakTree : DooDadMultiModel
    {
        public OakTree(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\OakTreeTrunk"), POS, new Vector3(40f, 40f, 40f) * SCALE, ROT, SCALE)
        {
            string quality = "";
            string mtrlName = "MainTree";
            string instanceFolderName = "";

            if (Globals.graphicQuality == 1f) { quality = "512\\"; }
            else if (Globals.graphicQuality == 0f) { quality = "256\\"; }

            // Only the first mesh's first effect gets the trunk diffuse texture.
            BasicEffect be = (BasicEffect)(myModel.Meshes[0].Effects[0]);

            be.Texture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + instanceFolderName + quality + mtrlName + "_diffuse");
            AddAddonTex(be.Texture, "base");

            normalTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + instanceFolderName + quality + mtrlName + "_normal");

            specularTexture =
                Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + instanceFolderName + quality + mtrlName + "_specular");

            hasAlpha = true;

            #region Leaves
            // Each leaf layer gets zero rotation, so ROT turns only the trunk. The layer's scale
            // argument is SCALE.
            extraModels.Add(new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\OakTreeLeavesBottom"), POS + new Vector3(0f,0f,0f), new Vector3(30f, 30f, 30f), new Vector3(0f), new Vector3(1f) * SCALE));
            (extraModels[extraModels.Count - 1] as Basic3d).NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\MainTree_normal");
            (extraModels[extraModels.Count - 1] as Basic3d).SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\MainTree_specular");


            // The middle layer repeats the same pattern as the bottom layer, with its own model.
            extraModels.Add(new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\OakTreeLeavesMiddle"),
                POS , new Vector3(30f, 30f, 30f), new Vector3(0f), new Vector3(1f) * SCALE));
            (extraModels[extraModels.Count - 1] as Basic3d).NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\MainTree_normal");
            (extraModels[extraModels.Count - 1] as Basic3d).SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\MainTree_specular");

            // The top layer follows the same pattern. No diffuse texture is set on any leaf layer
            // here.
            extraModels.Add(new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\OakTreeLeavesTop"),
                POS , new Vector3(30f, 30f, 30f), new Vector3(0f), new Vector3(1f) * SCALE));
            (extraModels[extraModels.Count - 1] as Basic3d).NormalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\MainTree_normal");
            (extraModels[extraModels.Count - 1] as Basic3d).SpecularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\MainTree_specular"); 
            #endregion
        }
    }
}
