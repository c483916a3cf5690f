/*
 * Creates the orange palm leaves: the base constructor gets the leaves model, the body loads
 * PalmTree diffuse, normal and specular textures at a resolution set by Globals.graphicQuality,
 * and the piece is then flagged as having alpha.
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
    class PalmTreeLeavesOrange : Doodad
    {
        /// <summary>
        /// The second base argument is (13,13,13) scaled per component by SCALE, so a SCALE of
        /// (1,1,0.5) gives (13,13,6.5).
        /// </summary>
        public PalmTreeLeavesOrange(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\PalmTreeLeavesOrange"), POS, new Vector3(13,13,13) * SCALE, ROT, SCALE)
        {
           
            string quality = "";
            
            

            string texturePath = "PalmTree";
            // Because setPath is empty, the quality folder sits right under
            // sourceimages\\LevelAssets.
            string setPath = "";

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
            // With quality 0 this loads sourceimages\\LevelAssets\\256\\PalmTree_diffuse, and with
            // quality 2 it loads sourceimages\\LevelAssets\\PalmTree_diffuse.
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + setPath + quality + texturePath + "_diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            //normalMaps
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + setPath + quality + texturePath + "_normal");

            //specularMaps
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + setPath + quality + texturePath + "_specular");

            // The flag is set only after all three textures have loaded.
            hasAlpha = true;
        }

    }
}
