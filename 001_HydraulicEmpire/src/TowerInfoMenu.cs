/*
 * A sliding panel showing the selected tower's portrait, name, level and four stats, plus a grid
 * of seven targeting radio buttons. Each Update receives the current tower. When it differs from
 * the stored one, the radios are set from the tower's targetingMethod; after base.Update the
 * chosen radio value is written back, keeping panel and tower in sync both ways. The
 * Calculate*Buff methods split each stat into the part contributed by its modifier and choose a
 * text color. Draw shows the frame only once the panel has left its start position, and the stats
 * only while a tower is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Object2d;

namespace Hydraulic_Empire
{
    class TowerInfoMenu : SlideMenu
    {
        private Animated2d damageIcon;
        private Animated2d rangeIcon;
        private Animated2d speedIcon;
        private Animated2d armorPierceIcon;
        /// <summary>
        /// How much of each stat comes from its modifier. These start at 0 and are recalculated
        /// every Update while a tower is set.
        /// </summary>
        private float damageBuff = 0;
        private float rangeBuff = 0;
        private float speedBuff = 0;
        private float armorBuff = 0;
        private Tower tower;

        /// <summary>
        /// LightGray is the color used when a modifier is exactly 1. Green and red mark a
        /// favourable or unfavourable modifier.
        /// </summary>
        private Microsoft.Xna.Framework.Color damageBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
        private Microsoft.Xna.Framework.Color rangeBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
        private Microsoft.Xna.Framework.Color speedBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
        private Microsoft.Xna.Framework.Color armorBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;

        /// <summary>
        /// Either an empty string or the rounded buff in parentheses, drawn in the column right of
        /// each stat.
        /// </summary>
        private string damageBuffText;
        private string rangeBuffText;
        private string speedBuffText;
        private string armorBuffText;

        private SpriteFont mainFont;
        /// <summary>
        /// The visible frame, built from the base bkg's position and size. bkg itself is used only
        /// as the layout anchor.
        /// </summary>
        private TiledMiddleBkgVert2 realBkg;
        private RadioButtonControl targetButtons;
        private ObjectTextButton closeButton;

        public TowerInfoMenu(PassObject CLOSEMENU)
            : base()
        {
            // Unscaled panel size. Every placement below multiplies by GameGlobals.scaleX or
            // scaleY.
            Vector2 menuDims = new Vector2(380, 500);

            // The buffs are still 0 here, so each text starts as "0" until the first calculation
            // with a tower.
            damageBuffText = Convert.ToString(Math.Round(damageBuff));
            rangeBuffText = Convert.ToString(Math.Round(rangeBuff));
            speedBuffText = Convert.ToString(Math.Round(speedBuff));
            armorBuffText = Convert.ToString(Math.Round(armorBuff));

            // With scale 1, start is x = -228 and moveTo is x = +228, both at y = 500. Draw treats
            // pos == start as retracted.
            start = new Vector2(-menuDims.X * 0.6f * GameGlobals.scaleX, menuDims.Y * GameGlobals.scaleY);
            moveTo = new Vector2(menuDims.X * 0.6f * GameGlobals.scaleX, menuDims.Y * GameGlobals.scaleY);
            pos = new Vector2(start.X, start.Y);

            // The frame sits 50 scaled units below pos and is 380 by 625 scaled units.
            bkg.Pos = new Vector2(pos.X, pos.Y + 50 * GameGlobals.scaleY);
            bkg.Dims = new Vector2(menuDims.X * GameGlobals.scaleX, 625 * GameGlobals.scaleY);

            mainFont = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");

            realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
                bkg.Pos, bkg.Dims);

            // Places the close button near the frame's top-right corner, 10 units in from each
            // edge. It calls the CLOSEMENU callback given to the constructor.
            closeButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Menus\\CancelButton"), new Vector2(realBkg.bkgPos.X + realBkg.bkgDims.X / 2 - 10 * GameGlobals.scaleX, realBkg.bkgPos.Y - realBkg.bkgDims.Y / 2 + 10 * GameGlobals.scaleY),
                new Vector2(64 * GameGlobals.scaleX, 64 * GameGlobals.scaleY), new Vector2(128, 128), CLOSEMENU, Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), "", Microsoft.Xna.Framework.Color.White, 0);

            // The radio group is anchored 20 units from the frame's left edge and 400 units below
            // its top.
            targetButtons = new RadioButtonControl(Globals.content.Load<SpriteFont>("Fonts\\Moolboran"), "Targeting", new Vector2(bkg.Pos.X - bkg.Dims.X / 2 + 20 * GameGlobals.scaleX, bkg.Pos.Y - bkg.Dims.Y / 2 + 400 * GameGlobals.scaleY),
                Microsoft.Xna.Framework.Color.LightGray, null);

            // Radios form a grid: row one at y 90 with four buttons at x 50, 120, 190, 260; row
            // two at y 160 with three. Each string is the value written into tower.targetingMethod
            // when that radio is selected.
            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\ClosestToEndButton"), new Vector2(50 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "ClosestToEnd");
            // Indexing with Count - 1 attaches the tooltip to the radio just added, so each line
            // must directly follow its AddRadio.
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Closest To End");

            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\LowestHealthButton"), new Vector2(120 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "LowestHealth");
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Lowest Health");

            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\SlowestButton"), new Vector2(190 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "Slowest");
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Slowest");

            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\AirTargetButton"), new Vector2(260 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "FlyingFirst");
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Flying First");
            
            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\FarthestFromEndButton"), new Vector2(50 * GameGlobals.scaleX, 160 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "FarthestFromEnd");
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Farthest From End");

            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\HighestHealthButton"), new Vector2(120 * GameGlobals.scaleX, 160 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "HighestHealth");
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Highest Health");

            targetButtons.AddRadio(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Targeting\\FastestButton"), new Vector2(190 * GameGlobals.scaleX, 160 * GameGlobals.scaleY), new Vector2(60 * GameGlobals.scaleX, 60 * GameGlobals.scaleY),
                new Vector2(128, 128), Microsoft.Xna.Framework.Color.White, Microsoft.Xna.Framework.Color.Gray, "Fastest");
            targetButtons.radioList[targetButtons.radioList.Count - 1].toolTip = new ToolTip("Fastest");

            targetButtons.SetToHighlight();







            // Stat icons form a column at x 65, spaced 44 units from y 250 to 382, beside the
            // value rows Draw writes at x 90.
            damageIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\DamageIcon"), bkg.Pos - (bkg.Dims / 2) + new Vector2(65 * GameGlobals.scaleX, 250 * GameGlobals.scaleY),
                new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY), new Vector2(64, 64), Microsoft.Xna.Framework.Color.White);
            damageIcon.toolTip = new ToolTip("Damage");


            rangeIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\RangeIcon"), bkg.Pos - (bkg.Dims / 2) + new Vector2(65* GameGlobals.scaleX, 294 * GameGlobals.scaleY), new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY), 
                new Vector2(64, 64), Microsoft.Xna.Framework.Color.White);
            rangeIcon.toolTip = new ToolTip("Range");

            speedIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\SpeedIcon"), bkg.Pos - (bkg.Dims / 2) + new Vector2(65 * GameGlobals.scaleX, 338 * GameGlobals.scaleY), new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY),
                new Vector2(64, 64), Microsoft.Xna.Framework.Color.White);
            speedIcon.toolTip = new ToolTip("Speed");

            armorPierceIcon = new Animated2d(Globals.content.Load<Texture2D>("2d\\Menus\\Icons\\ArmorPierce"), bkg.Pos - (bkg.Dims / 2) + new Vector2(65 * GameGlobals.scaleX, 382 * GameGlobals.scaleY), new Vector2(36 * GameGlobals.scaleX, 36 * GameGlobals.scaleY),
                new Vector2(64, 64), Microsoft.Xna.Framework.Color.White);
            armorPierceIcon.toolTip = new ToolTip("Armor Pierce");
        }

        public virtual void Update(Tower TOWER)
        {
            // Reference comparison, so the radios are reset only when a different tower is passed
            // in. Otherwise the player's radio choice would be overwritten every frame. When TOWER
            // is null, the previous selection is left as is.
            if (tower != TOWER)
            {
                if (TOWER != null)
                {
                    SetRadioButtons(TOWER.targetingMethod);
                }
            }

            // Stored before the write-back so the synced radio value goes to the new tower. If the
            // write-back came first, the old selection would overwrite the new tower's targeting.
            this.tower = TOWER;

            base.Update();

            if (tower != null)
            {
                // Copies the player's current radio choice into the tower every frame.
                tower.targetingMethod = targetButtons.selected.Value;
            }


            if (tower != null)
            {
                // Only computed with a tower present. Without one, the texts keep their last
                // values, but Draw does not show them.
                CalculateDamageBuff();
                CalculateArmorPierceBuff();
                CalculateRangeBuff();
                CalculateSpeedBuff();
            }

            // The controls are updated even with no tower so the slide offset keeps them aligned
            // with the frame.
            targetButtons.Update(offset);
            closeButton.Update(offset);
            damageIcon.Update(offset);
            rangeIcon.Update(offset);
            speedIcon.Update(offset);
            armorPierceIcon.Update(offset);
        }

        /// <summary>
        /// ArmorPierce already includes the modifier, so dividing by it recovers the base and the
        /// difference is the modifier's share. For example, 12 with modifier 1.5 gives base 8, buff
        /// 4, green "( 4 )". With modifier 0.5 it gives base 24, buff -12, red "( -12 )".
        /// </summary>
        public void CalculateArmorPierceBuff()
        {
            if (tower.ArmorPiercingModifier != 1)
            {
                if (tower.ArmorPiercingModifier > 1)
                {
                    armorBuff = tower.ArmorPierce - (tower.ArmorPierce / tower.ArmorPiercingModifier);
                    armorBuffTextColor = Microsoft.Xna.Framework.Color.Green;
                    armorBuffText = "( " + Convert.ToString(Math.Round(armorBuff, 2)) + " )";
                }
                else
                {
                    armorBuff = tower.ArmorPierce - (tower.ArmorPierce / tower.ArmorPiercingModifier);
                    armorBuffTextColor = Microsoft.Xna.Framework.Color.Red;
                    armorBuffText = "( " + Convert.ToString(Math.Round(armorBuff,2)) + " )";
                }
            }
            else
            {
                // A modifier of exactly 1 clears the text and resets the color.
                armorBuff = 0;
                armorBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
                armorBuffText = "";
            }
        }

        /// <summary>
        /// Same split as armor pierce, applied to TotalDamage. For example, 30 with modifier 1.2
        /// gives base 25, buff 5, shown green. Below 1 the buff is negative and shown red.
        /// </summary>
        public void CalculateDamageBuff()
        {
            if (tower.DamageModifier != 1)
            {
                if (tower.DamageModifier > 1)
                {
                    damageBuff = tower.TotalDamage - (tower.TotalDamage / tower.DamageModifier);
                    damageBuffTextColor = Microsoft.Xna.Framework.Color.Green;
                    damageBuffText = "( " + Convert.ToString(Math.Round(damageBuff, 2)) + " )";
                }
                else
                {
                    damageBuff = tower.TotalDamage - (tower.TotalDamage / tower.DamageModifier);
                    damageBuffTextColor = Microsoft.Xna.Framework.Color.Red;
                    damageBuffText = "( " + Convert.ToString(Math.Round(damageBuff,2)) + " )";
                }
            }
            else
            {
                damageBuff = 0;
                damageBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
                damageBuffText = "";
            }
        }

        /// <summary>
        /// Same split applied to Range. For example, 200 with modifier 0.8 gives base 250, buff
        /// -50, red "( -50 )".
        /// </summary>
        public void CalculateRangeBuff()
        {
            if (tower.RangeModifier != 1)
            {
                if (tower.RangeModifier > 1)
                {
                    rangeBuff = tower.Range - (tower.Range / tower.RangeModifier);
                    rangeBuffTextColor = Microsoft.Xna.Framework.Color.Green;
                    rangeBuffText = "( " + Convert.ToString(Math.Round(rangeBuff, 2)) + " )";
                }
                else
                {
                    rangeBuff = tower.Range - (tower.Range / tower.RangeModifier);
                    rangeBuffTextColor = Microsoft.Xna.Framework.Color.Red;
                    rangeBuffText = "( " + Convert.ToString(Math.Round(rangeBuff, 2)) + " )";
                }
            }
            else
            {
                rangeBuff = 0;
                rangeBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
                rangeBuffText = "";
            }
        }

        /// <summary>
        /// Colors are reversed here: a modifier above 1 is red and below 1 is green. Math.Abs drops
        /// the sign, so only the color shows direction. For example, Speed 2 with modifier 2 gives
        /// |2 - 1| = 1, red "( 1 )".
        /// </summary>
        public void CalculateSpeedBuff()
        {
            if (tower.SpeedModifier != 1)
            {
                if (tower.SpeedModifier > 1)
                {
                    speedBuff = Math.Abs(tower.Speed - (tower.Speed / tower.SpeedModifier));
                    speedBuffTextColor = Microsoft.Xna.Framework.Color.Red;
                    speedBuffText = "( " + Convert.ToString(Math.Round(speedBuff, 2)) + " )";
                }
                else
                {
                    speedBuff = Math.Abs(tower.Speed - (tower.Speed / tower.SpeedModifier));
                    speedBuffTextColor = Microsoft.Xna.Framework.Color.Green;
                    speedBuffText = "( " + Convert.ToString(Math.Round(speedBuff, 2)) + " )";
                }
            }
            else
            {
                speedBuff = 0;
                speedBuffTextColor = Microsoft.Xna.Framework.Color.LightGray;
                speedBuffText = "";
            }
        }

        /// <summary>
        /// Clearing tower stops Draw from showing stats. It also makes the next Update with any
        /// tower count as a change and resync the radios.
        /// </summary>
        public void CloseMenu(object INFO)
        {
            tower = null;
            Close();
        }

        /// <summary>
        /// Passes the tower's targeting string to the radio group, which selects the radio added
        /// with that value.
        /// </summary>
        public virtual void SetRadioButtons(string INFO)
        {
            targetButtons.SelectRadio(INFO);
        }

        public override void Draw()
        {
            // Exact vector equality: the frame and close button are hidden only while the panel
            // sits exactly at its start position.
            if (pos != start)
            {
                realBkg.Draw(offset);
                closeButton.Draw(offset);
            }

            DrawOptionList();
            ActivateButtonDraw();

            if (tower != null)
            {
                // Shifts by half the portrait's size so its top-left corner lands 40 by 30 units
                // inside the frame's top-left.
                tower.portrait.Draw(bkg.Pos - (bkg.Dims / 2) + new Vector2(tower.portrait.Dims.X / 2 + 40 * GameGlobals.scaleX, tower.portrait.Dims.Y / 2 + 30 * GameGlobals.scaleY) + offset);

                // writeCost is reused as the scratch string for each row below.
                string writeCost = Convert.ToString(tower.name);
                Globals.spriteBatch.DrawString(mainFont, writeCost, bkg.Pos - (bkg.Dims / 2) + new Vector2(30 * GameGlobals.scaleX, 186 * GameGlobals.scaleY) + offset, Microsoft.Xna.Framework.Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                

                writeCost = Convert.ToString(tower.Level);
                // The level shares the name's row, further right at x 215.
                Globals.spriteBatch.DrawString(mainFont, "Level: " + writeCost, bkg.Pos - (bkg.Dims / 2) + new Vector2(215 * GameGlobals.scaleX, 186 * GameGlobals.scaleY) + offset, Microsoft.Xna.Framework.Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                

                // Damage and armor pierce are shown to one decimal, range and speed as whole
                // numbers, and the buff column to two decimals.
                writeCost = Convert.ToString(Math.Round(tower.TotalDamage, 1));
                Globals.spriteBatch.DrawString(mainFont, writeCost, bkg.Pos - (bkg.Dims / 2) + new Vector2(90 * GameGlobals.scaleX, 231 * GameGlobals.scaleY) + offset, Microsoft.Xna.Framework.Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                
                Globals.spriteBatch.DrawString(mainFont, damageBuffText, bkg.Pos - (bkg.Dims / 2) + new Vector2(180 * GameGlobals.scaleX, 231 * GameGlobals.scaleY) + offset, damageBuffTextColor, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);


                writeCost = Convert.ToString(Math.Round(tower.Range));
                Globals.spriteBatch.DrawString(mainFont, writeCost, bkg.Pos - (bkg.Dims / 2) + new Vector2(90 * GameGlobals.scaleX, 275 * GameGlobals.scaleY) + offset, Microsoft.Xna.Framework.Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                

                Globals.spriteBatch.DrawString(mainFont, rangeBuffText, bkg.Pos - (bkg.Dims / 2) + new Vector2(180 * GameGlobals.scaleX, 275 * GameGlobals.scaleY) + offset, rangeBuffTextColor, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                

                writeCost = Convert.ToString(Math.Round(tower.Speed));
                Globals.spriteBatch.DrawString(mainFont, writeCost, bkg.Pos - (bkg.Dims / 2) + new Vector2(90 * GameGlobals.scaleX, 320 * GameGlobals.scaleY) + offset, Microsoft.Xna.Framework.Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                
                Globals.spriteBatch.DrawString(mainFont, speedBuffText, bkg.Pos - (bkg.Dims / 2) + new Vector2(180 * GameGlobals.scaleX, 320 * GameGlobals.scaleY) + offset, speedBuffTextColor, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                

                writeCost = Convert.ToString(Math.Round(tower.ArmorPierce, 1));
                Globals.spriteBatch.DrawString(mainFont, writeCost, bkg.Pos - (bkg.Dims / 2) + new Vector2(90 * GameGlobals.scaleX, 363 * GameGlobals.scaleY) + offset, Microsoft.Xna.Framework.Color.LightGray, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                
                Globals.spriteBatch.DrawString(mainFont, armorBuffText, bkg.Pos - (bkg.Dims / 2) + new Vector2(180 * GameGlobals.scaleX, 363 * GameGlobals.scaleY) + offset, armorBuffTextColor, 0, Vector2.Zero, .8f * GameGlobals.scale, SpriteEffects.None, 0);
                





                // Icons and radios are drawn only with a tower, while their Update calls in Update
                // run regardless.
                damageIcon.Draw(offset);
                rangeIcon.Draw(offset);
                speedIcon.Draw(offset);
                armorPierceIcon.Draw(offset);

                targetButtons.Draw(offset, GameGlobals.scale);
            }
        }
    }
}
