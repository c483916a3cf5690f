/*
 * Builds a static building prop from the BuildingB model and skins it with the shared Trim01
 * texture set. The folder for graphicQuality 1 is 512 and for 0 is 256. Any other value leaves the
 * folder segment empty, so the textures load from the Trim01 root.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class BuilgingB : Doodad
    {

         
         public BuilgingB(Vector3 POS, Vector3 ROT, Vector3 SCALE) : 
            base(Globals.content.Load<Model>("assets\\Buildings\\BuildingB"), POS, new Vector3(50, 50, 50) * SCALE, ROT, SCALE)
        {
            
            // Example: at quality 1 the diffuse path becomes
            // sourceimages\Trims\Trim01\512\Trim01_diffuse.
            string qualitySpot = "";
            string type = "Trim01";
            string typeDir = "Trim01\\";
            if (Globals.graphicQuality == 1f)
            {
                qualitySpot = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                qualitySpot = "256\\";
            }

            // Only the first effect of the first mesh gets the texture, so the model has to load
            // with a BasicEffect there or the cast throws.
            BasicEffect effects = ((BasicEffect)myModel.Meshes[0].Effects[0]);
            effects.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + typeDir + qualitySpot + type + "_diffuse");
            AddAddonTex(effects.Texture, "base");

            // The normal and specular maps follow the same folder and quality rule as the diffuse
            // map, so all three stay at one resolution.
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + typeDir + qualitySpot + type + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + typeDir + qualitySpot + type + "_specular");


        }
      


    }
}
