/*
 * A tutorial popup that turns on once a mob of the class named by requirement has been in play
 * long enough for delayTimer to fire. It shows that mob's portrait above the text and a continue
 * button that closes it for good. The constructor runs the base setup first, then LoadInfo, which
 * needs pos, textBkg, requirement and indicatorValue already set. It then places the button under
 * the text panel. ResizeBackground grows the frame so the text and the 150-unit portrait both fit.
 * Confirm is the button's callback and sets done and clears active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Object2d;

namespace Hydraulic_Empire
{
    class NewItemInfo : Directions
    {
        public Basic2d portrait;

        public ObjectTextButton confirmButton;

        public McTimer delayTimer = new McTimer(100);

        public NewItemInfo(XElement DATA)
            : base(DATA)
        {
            // Runs after the base constructor because it reads pos, textBkg, requirement and
            // indicatorValue, which are set there.
            LoadInfo();
            // With arrow null, the pulsing block in RunLogic is skipped for this popup.
            arrow = null;

            // The button sits 30 units below the bottom edge of textBkg, with Pos taken as the
            // panel's center. Clicking it calls Confirm.
            confirmButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ContinueButton"), textBkg.Pos + new Vector2(0, textBkg.Dims.Y / 2 + 30), new Vector2(225 * GameGlobals.scaleX, 50 * GameGlobals.scaleY),
                new Vector2(254,47), Confirm, Globals.content.Load<SpriteFont>("Fonts\\Arial16"), "", Microsoft.Xna.Framework.Color.Blue, "");
        }

        public override void DetermineIfActive(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            for (int i = 0; i < mobs.Count; i++)
            {
                // Matches the full runtime type name, so requirement must be a bare class name in
                // the Hydraulic_Empire namespace. The timer only advances on frames where at least
                // one such mob exists.
                if (mobs[i].GetType().ToString() == "Hydraulic_Empire." + requirement)
                {
                    delayTimer.UpdateTimer(Globals.gameTime);

                    if (delayTimer.Test())
                    {
                        active = true;
                    }
                    // Stops at the first match so the timer advances at most once per frame.
                    break;
                }
            }
        }

        public override void RunLogic(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            confirmButton.Update(Vector2.Zero);

            if (arrow != null)
            {
                alpha += .08f;
                // Scales originalColor by sin(alpha)*0.1+0.9, so brightness swings between 0.8 and
                // 1.0. alpha grows 0.08 per call.
                arrow.color = originalColor * (((float)Math.Sin(alpha) * .1f) + .9f);
            }
        }

        public void Confirm(object INFO)
        {
            done = true;
            active = false;
        }

        public virtual void LoadInfo()
        {
            XDocument temp = GameGlobals.save.GetFile("XML/Mobs.xml");

            // Reads the id attribute's Value directly, so every Mob element must carry an id.
            List<XElement> moblist = (from t in temp.Descendants("Mob")
                                      where t.Attribute("id").Value == Convert.ToString(indicatorValue)
                                      select t).ToList();

            if (moblist.Count > 0)
            {
                try
                {
                    // Centers the 150x150 portrait horizontally and places its center 105 scaled
                    // units below the panel's top edge. If loading the mob's portrait throws, the
                    // catch falls back to the NoPortrait texture.
                    portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Mobs\\Portraits\\" + requirement + "Portrait"), pos + new Vector2(0, -textBkg.Dims.Y / 2 + 30 * GameGlobals.scaleY) + new Vector2(0, 75 * GameGlobals.scaleY), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(256, 246), Microsoft.Xna.Framework.Color.White);
                }
                catch
                {
                    portrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\NoPortrait"), pos + new Vector2(0, -textBkg.Dims.Y / 2 + 30 * GameGlobals.scaleY) + new Vector2(0, 75 * GameGlobals.scaleY), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(256, 246), Microsoft.Xna.Framework.Color.White);
                }
            }
        }

        public override void ResizeBackground()
        {
            Vector2 mag = new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY);
            // Adds 70 units of width and 80 units plus the portrait height to the measured text
            // size.
            Vector2 dims = textBit.GetDims() + new Vector2(70 * GameGlobals.scaleX, 80 * GameGlobals.scaleY + mag.Y);

            Vector2 difference = dims - textBkg.Dims;
            textBkg.Dims = dims;
            // Moving the center by half the growth keeps the top edge fixed. For example, 100
            // units taller shifts Pos down by 50.
            textBkg.Pos += difference / 2;

            pos = new Vector2(textBkg.Pos.X, textBkg.Pos.Y);

            // Centers the text on the screen horizontally and pushes it below the portrait with a
            // 20-unit gap.
            textBit.pos = new Rectangle((int)(Globals.screenWidth / 2 - textBit.GetDims().X / 2), (int)(textBit.pos.Y + mag.Y + 20 * GameGlobals.scaleY), textBit.pos.Width, textBit.pos.Height);

            bkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
                pos, dims);
        }

        public override void Draw()
        {
            // The base panel draws first, so the button and portrait are drawn over it.
            base.Draw();
            confirmButton.Draw(Vector2.Zero);

            // portrait stays null when no Mob entry matched indicatorValue.
            if (portrait != null)
            {
                portrait.Draw();
            }
        }
    }
}
