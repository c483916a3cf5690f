///TOP MAIN Namespaces
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Plant doodad with the PlantMain texture set, drawn with transparency enabled.
    /// </summary>
    class DeadGrass : Doodad
    {
        /// <summary>
        /// The base size is (15,15,15) scaled component by component by SCALE; SCALE (1,1,2) gives
        /// (15,15,30).
        /// </summary>
        public DeadGrass(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\Plants\\DeadGrass"), POS, new Vector3(15, 15, 15) * SCALE, ROT, SCALE)
        {
            string quality = "";
            string textureName = "PlantMain";
            string textureLoc = "";
            // textureLoc is empty, so at quality 1 the diffuse path becomes
            // sourceimages\LevelAssets\512\PlantMain_diffuse. Quality values other than 0 and 1
            // drop the size folder entirely.
            if (Globals.graphicQuality == 1)
            {
                quality = "512\\";

            }
            else if (Globals.graphicQuality == 0)
            {
                quality = "256\\";
            }
            // The cast throws unless the first mesh's first effect is a BasicEffect. The same
            // texture is then registered under the key "base".
            BasicEffect be = (BasicEffect)myModel.Meshes[0].Effects[0];
            be.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureLoc + quality + textureName + "_diffuse");
            AddAddonTex(be.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureLoc + quality + textureName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + textureLoc + quality + textureName + "_specular");
            // Set only after all three textures are loaded. Among the doodads shown here, only
            // this one sets hasAlpha.
            hasAlpha = true;

        }
    }
}
