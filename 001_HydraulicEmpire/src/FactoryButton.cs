/*
 * Defines a fixed-position factory button in the top-right screen corner that has no label text
 * and runs the supplied action.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Steamworks;
using Object2d;


namespace Hydraulic_Empire
{
    class FactoryButton : ObjectTextButton
    { 
       /// <summary>
       /// Both position coordinates use scaleX and are inset by half the button width, e.g. with
       /// screenWidth 1920 and scaleX 1 the position is (1870, 50) and the size is 100 by
       /// 100*scaleY.
       /// </summary>
       public FactoryButton(PassObject action, object OBJECTHOLDER)
            : base(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\FactoryButton"),
                     new Vector2(Globals.screenWidth - 100*GameGlobals.scaleX/2f, 100*GameGlobals.scaleX/2f),new Vector2(100 * GameGlobals.scaleX, 100 * GameGlobals.scaleY), new Vector2(256,256), action, (SpriteFont)null, "", Color.White, OBJECTHOLDER)
        {}
    }
}
