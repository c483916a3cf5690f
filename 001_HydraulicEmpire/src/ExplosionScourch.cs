/*
 * Places a scorch-mark Doodad from the Damages model set and textures it with the Wear maps from
 * the Damages folder, with no quality-dependent size folder.
 */
using System;
using Microsoft.Xna.Framework;
using Object3d;
using Object2d;
using Microsoft.Xna.Framework.Graphics;

namespace Hydraulic_Empire
{
    class ExplosionScourch : Doodad
    {
        /// <summary>
        /// Extents are (8,8,3) times SCALE, flatter on the third axis than the plant doodads.
        /// </summary>
        public ExplosionScourch(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\ExplosionScourch"), POS, new Vector3(8, 8, 3) * SCALE, ROT, SCALE)
        {
            // texRes stays empty, so the diffuse path is
            // sourceimages\LevelAssets\Damages\Wear_Diffuse. The suffixes here are capitalised,
            // unlike the plant doodads' lower-case ones.
            String texRes = "";
            String texType = "Wear";
            String texPath = "Damages\\";
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];

            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + texPath + texRes + texType + "_Diffuse");
            this.AddAddonTex(basicEffect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + texPath + texRes + texType + "_Normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + texPath + texRes + texType + "_Specular");
            this.hasAlpha = true;
        }

    }
}
