/*
 * Builds a water-surface Doodad with a WaterPackage shader package, LevelAssets textures at a
 * resolution picked from Globals.graphicQuality and fixed wave settings, and marks it as ground.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;

namespace Hydraulic_Empire { 
    class Level7Water: Doodad
    {
        public Level7Water(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base ( 
            Globals.content.Load<Model> ( "assets\\LevelAssets\\BakedUniques\\Level7Water" ),
            POS, new Vector3(9000f, 9000f, 9000f)*SCALE, ROT, SCALE
        ) {
            // Must be created before the uvSpeed, waveSize and waveSpeed assignments below, which
            // write into this package.
            shaderPackage = new WaterPackage();

            string texRes = "";
            string bit = "Water";
            string bitFolder = "";
            
            if ( Globals.graphicQuality == 1 ) {
                texRes = "512\\";
            } else if ( Globals.graphicQuality == 0 ) {
                texRes = "256\\";
            }

            BasicEffect eff = ((BasicEffect)myModel.Meshes[0].Effects[0]);

            eff.Texture = Globals.content.Load<Texture2D> ( "sourceimages\\LevelAssets\\" + bitFolder + texRes + bit + "_diffuse" );
            AddAddonTex ( eff.Texture, "base" );
            
            // Built without bitFolder and with the name written out; with bitFolder empty it uses
            // the same folder as the diffuse map, so quality 0 gives
            // sourceimages\LevelAssets\256\Water_normal.
            normalTexture = Globals.content.Load<Texture2D> ( "sourceimages\\LevelAssets\\" + texRes + "Water_normal" );
            specularTexture = Globals.content.Load<Texture2D> ( "sourceimages\\LevelAssets\\" + texRes + "Water_specular" );
            
            shaderPackage.uvSpeed = new Vector2(0, 0);
            shaderPackage.waveSize = new Vector2(.035f, .025f);
            shaderPackage.waveSpeed = new Vector2(.07f, -.04f);
            
            isGround = true;
        }
    }
}
