/*
 * A named diffuse texture a 3D object can wear instead of its model's own ("base", "HighLight",
 * "new", ...). Only active ones are drawn; Basic3d.SetTex picks one by name.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Object3d
{
    public class AddonTexture
    {
        protected Texture2D texture;
        protected string name;
        public bool active;

        public AddonTexture(Texture2D TEXTURE, string NAME)
        {
            texture = TEXTURE;
            name = NAME;
            active = false;
        }

        public AddonTexture(string TEXTUREPATH, string NAME)
            : this(Globals.content.Load<Texture2D>(TEXTUREPATH), NAME)
        {
        }

        public Texture2D Texture
        {
            get { return texture; }
        }

        public string Name
        {
            get { return name; }
        }
    }
}
