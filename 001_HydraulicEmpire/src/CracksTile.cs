/*
 * Creates a tiling crack decal by loading the CracksTile model and its TilingCracks textures from
 * the Damages folder, then flags it as having alpha.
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
    class CracksTile : Doodad
    {
        /// <summary>
        /// The second base argument is (8,8,3) scaled per component by SCALE, so its z part is
        /// smaller than x and y unless SCALE changes that.
        /// </summary>
        public CracksTile(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\CracksTile"), POS, new Vector3(8, 8, 3)*SCALE, ROT, SCALE)
        {
           
            // No graphicQuality branch follows, so quality stays empty and every setting loads the
            // same textures.
            string quality = "";
            

            string texturePath = "TilingCracks";
            string setPath = "Damages\\";

            


            //base Texture
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            // This always resolves to sourceimages\\LevelAssets\\Damages\\TilingCracks_Diffuse;
            // the suffixes here start with a capital letter.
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
