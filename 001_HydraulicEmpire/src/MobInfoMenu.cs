/*
 * A slide-in panel that shows one mob's portrait, name, health, speed and armor. LoadMob sets the
 * mob, and Update closes the panel and drops the mob once it dies. Draw lays everything out from
 * the panel's top-left corner (bkg.Pos - bkg.Dims/2) plus the SlideMenu offset. Every size and
 * position is multiplied by GameGlobals.scaleX/scaleY, so layout follows the screen scale.
 */
using System;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using Object2d;
using Object3d;
using Steamworks;

namespace Hydraulic_Empire
{
    class MobInfoMenu:SlideMenu
    {
        Animated2d healthIcon;
        Animated2d speedIcon;
        Animated2d armorIcon;

        /// <summary>
        /// Stays null until LoadMob is called and is reset to null when the mob dies; Draw shows no
        /// stats while it is null.
        /// </summary>
        public Mob mob;

        SpriteFont mainFont;

        TiledMiddleBkgVert2 realBkg;

        ObjectTextButton closeButton;

        public MobInfoMenu()
        {

            Vector2 tempDims = new Vector2(380, 500);
            // Start and target share Y = 500*scaleY and differ only in X: -228*scaleX versus
            // +228*scaleX for the 380-wide panel. The menu therefore slides horizontally in from
            // the left.
            start = new Vector2(-tempDims.X * .6f * GameGlobals.scaleX, tempDims.Y * GameGlobals.scaleY);
            moveTo = new Vector2(tempDims.X * .6f * GameGlobals.scaleX, tempDims.Y * GameGlobals.scaleY);


            pos = new Vector2(start.X, start.Y);
            bkg.Pos = new Vector2(pos.X, pos.Y);
            bkg.Dims = new Vector2(tempDims.X * GameGlobals.scaleX, 500 * GameGlobals.scaleY);

            mainFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");
            
            Vector2 bkgDims = new Vector2(bkg.Dims.X, 35 * GameGlobals.scaleY);
            Vector2 tempPos = new Vector2(bkg.Dims.X, bkg.Dims.Y - bkgDims.Y * 2);
            
            realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"), 
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), 
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"), bkg.Pos, bkg.Dims);

            // The close button sits 10 scaled units inside the top-right corner of the frame, and
            // pressing it calls CloseMenu.
            closeButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Menus\\CancelButton"), new Vector2(realBkg.bkgPos.X + realBkg.bkgDims.X / 2 - 10 * GameGlobals.scaleX, realBkg.bkgPos.Y - realBkg.bkgDims.Y / 2 + 10 * GameGlobals.scaleY), new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), new PassObject(CloseMenu), Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), "", Color.White, 0);

            // The three icons are spaced 44 scaled units apart (256, 300, 344). The matching stat
            // text in Draw uses the same spacing (238, 282, 326), placing each value beside its
            // icon.
            healthIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\HealthIcon"), bkg.Pos - bkg.Dims/2 + new Vector2(65 * GameGlobals.scaleX, 256 * GameGlobals.scaleY), new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY), new Vector2(64, 64), Color.White);
            healthIcon.toolTip = new ToolTip("Health");

            speedIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\SpeedIcon"), bkg.Pos - bkg.Dims / 2 + new Vector2(65 * GameGlobals.scaleX, 300 * GameGlobals.scaleY), new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY), new Vector2(64, 64), Color.White);
            speedIcon.toolTip = new ToolTip("Speed");

            armorIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\ArmorIcon"), bkg.Pos - bkg.Dims / 2 + new Vector2(65 * GameGlobals.scaleX, 344 * GameGlobals.scaleY), new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY), new Vector2(64, 64), Color.White);
            armorIcon.toolTip = new ToolTip("Armor");
            
        }

        virtual public void Update()
        {
            // Close runs before the reference is cleared, so a dead mob's stats are never drawn
            // again after this frame.
            if (mob != null && mob.Dead)
            {
                Close();
                mob = null;
            }

            // Each element gets the current slide offset so its hit area and tooltip move with the
            // panel.
            closeButton.Update(offset);
            healthIcon.Update(offset);
            speedIcon.Update(offset);
            armorIcon.Update(offset);

            base.Update();
        }

        public void CloseMenu(Object INFO)
        {
            Close();
        }

        virtual public void LoadMob(Mob MOB)
        {
            mob = MOB;
        }

        public override void Draw()
        {
            // The frame and close button are skipped while the panel sits at its start position.
            // The mob block below depends only on mob being set.
            if (pos != start)
            {
                realBkg.Draw(offset);

                closeButton.Draw(offset);
            }

            DrawOptionList();

            ActivateButtonDraw();

            if (mob != null)
            {
                // Adding half the portrait's dims puts its top-left 45,35 scaled units inside the
                // panel.
                mob.portrait.Draw(bkg.Pos - bkg.Dims / 2 + new Vector2(mob.portrait.Dims.X / 2 + 45 * GameGlobals.scaleX, mob.portrait.Dims.Y / 2 + 35 * GameGlobals.scaleY) + offset);
               
                string tempName = Convert.ToString(mob.name);

                Globals.spriteBatch.DrawString(mainFont, tempName, bkg.Pos - bkg.Dims / 2 + new Vector2(48 * GameGlobals.scaleX, 190 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);

                // Health is shown as current over modified maximum, both rounded to whole numbers.
                // For example, Health 37.6 with MaxHealth 100 and MaxHealthMod 1.2 shows "38/120".
                tempName = Convert.ToString(Math.Round(mob.Health, 0)) + "/" + Convert.ToString(Math.Round(mob.MaxHealth * mob.MaxHealthMod, 0));

                Globals.spriteBatch.DrawString(mainFont, tempName, bkg.Pos - bkg.Dims / 2 + new Vector2(90 * GameGlobals.scaleX, 238 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);

                // Speed shown is the base speed times its modifier to one decimal, for example 2 *
                // 0.75 shows "1.5".
                tempName = Convert.ToString(Math.Round(mob.SpeedBase * mob.SpeedMod,1));

                Globals.spriteBatch.DrawString(mainFont, tempName, bkg.Pos - bkg.Dims / 2 + new Vector2(90 * GameGlobals.scaleX, 282 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);

                tempName = Convert.ToString(Math.Round(mob.ArmorValue, 1));

                Globals.spriteBatch.DrawString(mainFont, tempName, bkg.Pos - bkg.Dims / 2 + new Vector2(90 * GameGlobals.scaleX, 326 * GameGlobals.scaleY) + offset, Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
          
                healthIcon.Draw(offset);
                speedIcon.Draw(offset);
                armorIcon.Draw(offset);
            }
        }
    }
}
