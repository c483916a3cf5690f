/*
 * Boat doodad sized 15 per axis times SCALE that uses the WoodBridge diffuse, normal and specular
 * maps, taken from a 512 or 256 folder according to graphicQuality.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class WoodenBoat : Doodad
    {
        public WoodenBoat(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\TownParts\\WoodenBoat"),
            POS,
            new Vector3(15f, 15f, 15f) * SCALE,
            ROT,
            SCALE)
        {
            string set = "";
            string textureName = "WoodBridge";
            string folderPrefix = "";

            if (Globals.graphicQuality == 1f)
                set = "512\\";
            else if (Globals.graphicQuality == 0f)
                set = "256\\";

            // The first mesh's first effect must be a BasicEffect; its diffuse texture is replaced
            // and kept as the "base" addon texture, so that SetTex("base") can return to it.
            BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folderPrefix + set + textureName + "_diffuse");
            this.AddAddonTex(tempEffect.Texture, "base");

            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folderPrefix + set + textureName + "_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folderPrefix + set + textureName + "_specular");


        }
    }
}
