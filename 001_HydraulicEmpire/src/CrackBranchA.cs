/*
 * Creates a branching crack decal: the base gets the CrackBranchA model, the body picks a
 * resolution folder from Globals.graphicQuality, loads the Wear diffuse, normal and specular
 * textures from the Damages set, and then flags the piece as having alpha.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class CrackBranchA : Doodad
    {
        /// <summary>
        /// Uses the same (8,8,3) vector as CracksTile, scaled per component by SCALE.
        /// </summary>
        public CrackBranchA(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\CrackBranchA"), POS, new Vector3(8, 8, 3)*SCALE, ROT, SCALE)
        {
           
            string quality = "";
            
            

            string texturePath = "Wear";
            string setPath = "Damages\\";

            // 1 selects the 512 folder and 0 selects the 256 folder; other values keep quality
            // empty and read from Damages directly.
            if (Globals.graphicQuality == 1)
            {
                quality = "512\\";
            }
            else if (Globals.graphicQuality == 0)
            {
                quality = "256\\";
            }


            //base Texture
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            // With quality 1 this becomes sourceimages\\LevelAssets\\Damages\\512\\Wear_Diffuse.
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + setPath + quality + texturePath + "_Diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            //normalMaps
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + setPath + quality + texturePath + "_Normal");

            //specularMaps
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + setPath + quality + texturePath + "_Specular");

            hasAlpha = true;
        }

    }
}
