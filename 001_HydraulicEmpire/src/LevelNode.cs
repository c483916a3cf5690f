/*
 * Level-select button built on Button3d that adds the node's normal and specular maps, plus the
 * texture that Button3d.Update switches to while the mouse hovers over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Object3d;
using Object2d;

namespace Hydraulic_Empire
{
    class LevelNode : Button3d
    {

        public LevelNode(Model MYMODEL,
            Vector3 POS,
            Vector3 DIMS,
            Vector3 ROT,
            Vector3 SCALE,
            PassObject BUTTONCLICK,
            object OBJECT)
            : base(MYMODEL,
            POS,
            DIMS,
            ROT,
            SCALE,
            BUTTONCLICK,
            OBJECT)
        {
            this.normalTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Node_normal");
            this.specularTexture = Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Node_specular");

            // This key must match the "HighLight" name used in Button3d.Update.
            this.AddonTextures.Add(new AddonTexture(Globals.content.Load<Texture2D>("sourceimages\\LevelAssets\\Node_highlight"), "HighLight"));
        }

        
    }
}
