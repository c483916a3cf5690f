/*
 * Places the wood hut model as a doodad sized fifteen units per axis times the scale. It then
 * loads the hut's Trim04 diffuse, normal and specular textures from a folder chosen by graphics
 * quality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class WoodHut : Doodad
    {
        public WoodHut(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>(@"assets\LevelAssets\TownParts\WoodHut")
            , POS, new Vector3(15, 15, 15) * SCALE, ROT, SCALE)
        {
            string lodSelection = ""; //256 or 512

            string matName = "Trim04";
            string matName2 = "Trim04\\";

            // Quality 1 picks the 512 folder and 0 the 256 folder; any other value leaves the size
            // folder out of the path.
            if (Globals.graphicQuality == 1f)
            {
                lodSelection = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                lodSelection = "256\\";
            }

            // The cast throws if the first effect of the first mesh is not a BasicEffect.
            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
                
            
            // At quality 1 this loads sourceimages\Trims\Trim04\512\Trim04_diffuse.
            effect.Texture = Globals.content.Load<Texture2D>(@"sourceimages\Trims\" + matName2 + lodSelection + matName + "_diffuse");
            AddAddonTex(effect.Texture, "base");

            this.normalTexture = Globals.content.Load<Texture2D>(@"sourceimages\Trims\" + matName2 + lodSelection + matName + "_normal");

            this.specularTexture = Globals.content.Load<Texture2D>(@"sourceimages\Trims\" + matName2 + lodSelection + matName + "_specular");
        }
    }
}
