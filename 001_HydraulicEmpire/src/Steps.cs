/*
 * Defines two stone step Doodads, a cornered flight and a straight flight, that differ only in
 * model and base size vector. Each constructor loads StoneBricks diffuse, normal and specular maps
 * from LevelAssets, with a resolution subfolder chosen by Globals.graphicQuality. The diffuse map
 * is set on the model's first effect and registered under "base".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;

namespace Hydraulic_Empire
{
    /// <summary>
    /// Cornered steps, given a base vector of (9,9,0.1) scaled per axis by SCALE. With SCALE
    /// (2,2,2) that becomes (18,18,0.2).
    /// </summary>
    class StepsCornered : Doodad
    {
        public StepsCornered(Vector3 POS,
            Vector3 ROT,
            Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\StepsCornered"),
            POS,
            new Vector3(9f, 9f, 0.1f) * SCALE,
            ROT,
            SCALE)
        {
            string tex = "";

            string mapName = "StoneBricks";
            
            string folder = "";

            // Quality 1 adds "512\\" and 0 adds "256\\". Any other value loads straight from
            // LevelAssets.
            if (Globals.graphicQuality == 1)
                tex = "512\\";
            else if (Globals.graphicQuality == 0)
                tex = "256\\";


            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            // Because folder is empty, quality 0 gives
            // "sourceimages\\LevelAssets\\256\\StoneBricks_diffuse".
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_diffuse");
            AddAddonTex((basicEffect).Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_specular");
        }
    }

    /// <summary>
    /// Straight steps, given (14,14,10.1) multiplied by SCALE per axis.
    /// </summary>
    class Steps : Doodad
    {
        public Steps(Vector3 POS,
            Vector3 ROT,
            Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\Grounds\\Steps"),
            POS,
            new Vector3(14f, 14f, 10.1f) * SCALE,
            ROT,
            SCALE)
        {
            string tex = "";

            string mapName = "StoneBricks";
            
            string folder = "";

            // Same rule as above: 1 picks the 512 folder, 0 the 256 folder, and other values use
            // no size folder.
            if (Globals.graphicQuality == 1)
                tex = "512\\";
            else if (Globals.graphicQuality == 0)
                tex = "256\\";


            // Only the first mesh's first effect receives the diffuse map. The cast throws if that
            // effect is not a BasicEffect.
            BasicEffect basicEffect = (BasicEffect)myModel.Meshes[0].Effects[0];
            basicEffect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_diffuse");
            AddAddonTex((basicEffect).Texture, "base");
            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + folder + tex + mapName + "_specular");
        }
    }
}
