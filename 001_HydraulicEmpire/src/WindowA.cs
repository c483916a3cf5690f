/*
 * Builds a window trim piece: the base constructor gets the WindowA model, then the body loads the
 * Trim04 diffuse, normal and specular textures from one folder picked by Globals.graphicQuality
 * and puts the diffuse on the model's first effect.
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
    class WindowA : Doodad
    {
        /// <summary>
        /// The second vector passed to the base is (3,3,3) multiplied per component by SCALE, so a
        /// SCALE of (2,1,1) gives (6,3,3); ROT is passed after it.
        /// </summary>
        public WindowA(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\WindowA"), POS, new Vector3(3,3,3) * SCALE, ROT, SCALE)
        {
           
            // For any graphicQuality other than 0 or 1 this stays empty, and the textures load
            // straight from the Trim04 folder.
            string quality = "";
            
            

            string texturePath = "Trim04";
            string setPath = "Trim04\\";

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
            // With quality 1 this becomes sourceimages\\Trims\\Trim04\\512\\Trim04_diffuse; only
            // the first effect of the first mesh is set, and the cast above throws if that effect
            // is not a BasicEffect.
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + setPath + quality + texturePath + "_diffuse");
            AddAddonTex(basicEffect.Texture, "base");

            //normalMaps
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + setPath + quality + texturePath + "_normal");

            //specularMaps
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + setPath + quality + texturePath + "_specular");
        }

    }
}
