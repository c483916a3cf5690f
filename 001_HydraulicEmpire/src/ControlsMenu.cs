/*
 * Shows a framed screen listing the mouse and key controls, with a continue button that receives
 * the RETURN object. The owner sets active, and while it is false Update skips the button and Draw
 * draws nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class ControlsMenu
    {
        SpriteFont menuFont;
        TiledMiddleBkgVert2 bkgFrame;

        ObjectTextButton continueGame;

        public bool active;

        public ControlsMenu(PassObject RETURN)
        {
            menuFont = Globals.content.Load<SpriteFont>(@"Fonts\Moolboran");
            // The 650×800 frame is centred on the screen and sized by the screen scale factors.
            bkgFrame = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>(@"2d\Backgrounds\BaseMenu\MenuFrameTop"), Globals.content.Load<Texture2D>(@"2d\Backgrounds\BaseMenu\MenuFrameBottom"), Globals.content.Load<Texture2D>(@"2d\Backgrounds\BaseMenu\MenuFrameMiddle"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(650 * GameGlobals.scaleX, 800 * GameGlobals.scaleY));
            // The button sits 325 scaled units below the frame's centre, has no text, and is given
            // RETURN.
            continueGame = new ObjectTextButton(Globals.content.Load<Texture2D>(@"2d\Buttons\Menus\ContinueButton"), bkgFrame.BkgPos + new Vector2(0 * GameGlobals.scaleX, 325 * GameGlobals.scaleY), new Vector2(256 * GameGlobals.scaleX, 47 * GameGlobals.scaleY), new Vector2(256, 47), RETURN, menuFont, "", Color.White, null);
        }

        public void Update()
        {
            if (active)
            {
                continueGame.Update(Vector2.Zero);
            }
        }

        public void Draw()
        {
            String controls = @"Controls Screen";
            // The title is measured at the same 1.1 scale it is drawn at, so half its width can
            // centre it.
            Vector2 ctsize = menuFont.MeasureString(controls) * 1.1f * GameGlobals.scale;
            String info = "Right Click  :   Move Builder"
                + "\nRight Click Mob   :   Auto Attack Mob"
                + "\nLeft Click Hex    :   Open Select Tower to Build"
                + "\nLeft Click Tower :   Display Tower Information"
                + "\nLeft Click Mob  :   Display Mob Information"
                + "\n1 + Left Click on map :   Place Bomb on Map"
                + "\n2 + Left Click on map  :   Place acid rain on Map"
                + "\n3 + Left Click Mob    :   Snipe Mob"
                + "\n4 + Left Click on map  :   Place Grease on Map"
                + "\nP  :   Display Mob travel path"
                + "\nSpacebar   :   Pause Game\n";
            // The list is likewise measured at its 0.7 draw scale for centring.
            Vector2 infosize = menuFont.MeasureString(info) * 0.7f * GameGlobals.scale;

            if (active)
            {
                bkgFrame.Draw(Vector2.Zero);
                // The title's X offset is minus half its width, and its Y sits 30 scaled units
                // below the frame's top edge, found from half the frame height.
                Globals.spriteBatch.DrawString(menuFont, controls, bkgFrame.BkgPos + new Vector2((ctsize.X / -2), -(bkgFrame.bkgDims.Y / 2 - 30 * GameGlobals.scaleY)), Color.White, 0, Vector2.Zero, 1.1f * GameGlobals.scale, SpriteEffects.None, 0);
                // The list's top starts 300 scaled units above the frame's centre.
                Globals.spriteBatch.DrawString(menuFont, info, bkgFrame.BkgPos + new Vector2((infosize.X / -2), -(300 * GameGlobals.scaleY)), Color.White, 0, Vector2.Zero, 0.7f * GameGlobals.scale, SpriteEffects.None, 0);
                continueGame.Draw(Vector2.Zero);

            }
        }
    }
}
