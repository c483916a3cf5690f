/*
 * A subclass of ObjectTextButton that adds no fields or behavior; its constructor forwards every
 * argument unchanged, so it acts exactly like the base button.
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
    class LevelButton : ObjectTextButton
    {
        public LevelButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, PassObject action, SpriteFont FONT, string TEXT, Color TEXTCOLOR, object OBJECTHOLDER)
            :
            base(model, p, d, f, action, FONT, TEXT, TEXTCOLOR, OBJECTHOLDER)
        {
        }
    }
}
