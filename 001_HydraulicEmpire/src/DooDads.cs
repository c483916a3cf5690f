/*
 * Defines two scenery props built on Doodad. Each loads its model and passes a fixed base size
 * (9x9x0.1 or 19x19x0.1) multiplied by SCALE. It then chooses a texture subfolder from
 * Globals.graphicQuality: exactly 1 gives 512, exactly 0 gives 256, and any other value uses no
 * subfolder. The diffuse map goes onto the first mesh's first effect and is registered as the
 * "base" addon texture, and normal and specular maps come from the same path. Water also swaps in
 * a WaterPackage and sets its wave motion.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Water : Doodad
    {
        public Water(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\BakedUniques\\Water"),POS,new Vector3(9,9,.1f)*SCALE,ROT,SCALE)
        {
            // Replaced before the wave settings below are written, so those values land on the
            // water package.
            shaderPackage = new WaterPackage();
            string res = "";
            string texName = "Water";
            string matFolder = "";
            if (Globals.graphicQuality == 1f)
            {
                res = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                res = "256\\";
            }
                // The cast throws if the model's first effect is not a BasicEffect. At quality 1
                // this loads "sourceimages\\LevelAssets\\512\\Water_diffuse", since matFolder is
                // empty.
                BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
                tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\"+matFolder + res + texName + "_diffuse");
                AddAddonTex(tempEffect.Texture, "base");
                normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + matFolder + res + texName + "_normal");
                specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + matFolder + res + texName + "_specular");
                // Texture scrolling is zero; only the wave parameters animate, with the two axes
                // moving at different speeds and directions.
                shaderPackage.uvSpeed = new Vector2(0f, 0f);
                shaderPackage.waveSize = new Vector2(.035f, .025f);
                shaderPackage.waveSpeed = new Vector2(.07f, -.04f);
            

        }

    }
    class GroundDarkIron : Doodad
    {
        public GroundDarkIron(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\GroundDarkIron"), POS, new Vector3(19, 19, .1f) * SCALE, ROT, SCALE)
        { 
            string res = "";
            string texName = "Trim02";
            string matFolder = "Trim02\\";
            if (Globals.graphicQuality == 1f)
            {
                res = "512\\";
            }
            else if (Globals.graphicQuality == 0f)
            {
                res = "256\\";
            }
            // At quality 0 the diffuse path becomes
            // "sourceimages\\Trims\\Trim02\\256\\Trim02_diffuse".
            BasicEffect tempEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            tempEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + matFolder + res + texName + "_diffuse");
            AddAddonTex(tempEffect.Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + matFolder + res + texName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\Trims\\" + matFolder + res + texName + "_specular");

        }

    }
}
