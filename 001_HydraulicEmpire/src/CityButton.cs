/*
 * Creates the city menu button from the CityButton texture, sized 100 by 100 scaled by
 * GameGlobals.scaleX and scaleY and positioned half its width in from the right screen edge and
 * half its height down, e.g. (1230, 50) on a 1280-wide screen at scale 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
	internal class CityButton : ObjectTextButton
	{
        public CityButton(PassObject action, object OBJECTHOLDER)
            : base(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\CityButton"),
            new Vector2(Globals.screenWidth - ((100.0f * GameGlobals.scaleX) / 2.0f), (100.0f * GameGlobals.scaleY) / 2.0f),
            new Vector2(100.0f * GameGlobals.scaleX, 100.0f * GameGlobals.scaleY),
            new Vector2(256, 256), action, null, "", Color.White, OBJECTHOLDER)
        { }

	}//end class
}
