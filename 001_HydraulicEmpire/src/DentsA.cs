/*
 * Places a dent decal model as a Doodad with a 9 by 9 by 3 vector times SCALE. It textures the
 * decal with the Wear maps and marks it as having alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class DentsA : Doodad
    {
        public DentsA(Vector3 POS, Vector3 ROT, Vector3 SCALE) : base(Globals.content.Load<Model>("assets\\LevelAssets\\Damages\\DentsA"), POS, new Vector3(9, 9, 3) * SCALE, ROT, SCALE)
        {
            // evilString stays empty here, so no quality folder is ever added, which gives paths
            // such as sourceimages\LevelAssets\Damages\Wear_Diffuse. The suffixes here are
            // capitalised, unlike those of the trim pieces.
            String evilString = "";
            String trimName = "Wear";
            String trimStandardPath = "Damages\\";

            BasicEffect effect = (BasicEffect)myModel.Meshes[0].Effects[0];
            effect.Texture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + trimStandardPath + evilString + trimName + "_Diffuse");
            AddAddonTex(effect.Texture, "base");

            normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + trimStandardPath + evilString + trimName + "_Normal");
            specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\" + trimStandardPath + evilString + trimName + "_Specular");

            hasAlpha = true;
        }
    }
}
