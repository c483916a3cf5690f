/*
 * The diffuse, normal and specular maps of one terrain layer, loaded from PATH + "_diffuse",
 * "_normal" and "_specular".
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Object2d;

namespace Object3d
{
    public class TexturePack
    {
        public Texture2D diffuse, normal, spec;

        public TexturePack(string PATH)
        {
            diffuse = Globals.content.Load<Texture2D>(PATH + "_diffuse");
            normal = Globals.content.Load<Texture2D>(PATH + "_normal");
            spec = Globals.content.Load<Texture2D>(PATH + "_specular");
        }
    }
}
