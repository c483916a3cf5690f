/*
 * Creates the CrystalCircle level model, gives its first mesh effect the Auras particle texture,
 * and registers that texture as the base add-on texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;

namespace Hydraulic_Empire
{
    class CrystalCircle : Doodad
    {

        public CrystalCircle(Vector3 POS, Vector3 ROT, Vector3 SCALE)
            : base(Globals.content.Load<Model>("assets\\LevelAssets\\CrystalCircle"),
             POS,
              new Vector3(9f, 9f, 6f) * SCALE,
             ROT, SCALE)
        {
            string s = "";
            string mainTexName = "Auras";
            string subFolderName = "";
            BasicEffect tempEff = (BasicEffect)((myModel.Meshes)[0].Effects)[0];

            // There is no quality subfolder here because s and subFolderName both stay empty, so
            // the path is always sourceimages\Particles\Auras.
            tempEff.Texture = Globals.content.Load<Texture2D>("sourceimages\\Particles\\" + subFolderName + s + mainTexName);
                        AddAddonTex(tempEff.Texture, "base");
            

        }




    }
}
