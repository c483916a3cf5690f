/*
 * Runs a talent screen for the saved hero, where nine talent buttons and a respec button change
 * GameGlobals.save.heroTalents. A private Builder, refreshed through UpdateTalents on each Update,
 * supplies the stat readouts that Draw prints beside the builder portrait. The constructor loads
 * every texture and places each element in base-layout units multiplied by GameGlobals.scaleX and
 * scaleY. Update is meant to run before Draw, and Draw needs Globals.spriteBatch already begun.
 * Leaving through the back button or Escape always goes through GoBack, which saves state and
 * talents before running the Back callback.
 */
using System;
using System.Collections.Generic;
using Object2d;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Object3d;
using Steamworks;
namespace Hydraulic_Empire
{
    class TalentTreeScreen
    {
        //Normal Variables
        ButtonClick Back;
        int gameId;
        List<TalentButton> talentButtons = new List<TalentButton>();
        /// <summary>
        /// Text shown after the current EXP, set in the constructor and rewritten on every Update,
        /// where it becomes MAX LEVEL at hero level 25.
        /// </summary>
        String expNeeded;

        //Buttons
        Button2d backBtn;
        TalentButton acidRain;
        TalentButton bomb;
        TalentButton grease;
        TalentButton scrounge;
        TalentButton selfDamageBuff;
        TalentButton selfSpeedBuff;
        TalentButton snipe;
        TalentButton towerDamageBuff;
        TalentButton towerSpeedBuff;
        TextButton respec;

        //Images
        Animated2d bkg;
        Animated2d comingSoon;
        Animated2d respecFrame;
        Animated2d pointsFrame;
        Animated2d builderPortrait;

        //Fonts
        SpriteFont font;

        //Builder for Stats
        Builder builder;
        PassObject po;

        //Constructor Method

        public TalentTreeScreen(int GAMEID, ButtonClick BACK)
        {
            this.gameId = GAMEID;
            // Back is invoked only from GoBack, after both saves have run.
            this.Back = BACK;

            // Rounds the next level's experience total to whole units with Math.Round's default
            // to-even rule, so 1234.5 shows as "1234 (Next Level)". The level cap is not checked
            // here, so at level 25 the text becomes MAX LEVEL only on the first Update.
            expNeeded = Math.Round(GameGlobals.save.calcTotalExpNeeded(GameGlobals.save.heroLevel + 1), 0) + " (Next Level)";
            
            //Font
            font = Globals.content.Load<SpriteFont>("Fonts/Arial16");
            // The builder must exist before Update or Draw run, since both dereference it without
            // a null check.
            CreateBuilder();

            //Back button
            backBtn = new TextButton(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/BackButton"), new Vector2(225 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), new Vector2(323 * GameGlobals.scaleX, 60 * GameGlobals.scaleY), new Vector2(700, 130), new ButtonClick(GoBack), Globals.content.Load<SpriteFont>("Fonts/Arial24"), "", Color.Black);

            //All talent buttons -- Textless buttons to draw the talent
            acidRain = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/AcidRainTalent"), new Vector2(690 * GameGlobals.scaleX, 375 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 1);
            // Every talent button gets the same IncreaseTalent callback and a distinct trailing
            // number: acid rain 1, grease 2, bomb 3, snipe 4, tower speed 5, tower damage 6, self
            // damage 7, self speed 8 and scrounge 9. They form three columns at x 690, 965 and
            // 1235 base units.
            acidRain.toolTip = new ToolTip("Spend a talent point to\nincrease the effect and duration\nof the Acid Rain ability.");
            bomb = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/BombTalent"), new Vector2(690 * GameGlobals.scaleX, 775 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 3);
            bomb.toolTip = new ToolTip("Spend a talent point to\nincrease the damage and\narea of effect of the Bomb ability.");
            grease = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/GreaseTalent"), new Vector2(690 * GameGlobals.scaleX, 575 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 2);
            grease.toolTip = new ToolTip("Spend a talent point to\nincrease the area of effect and\nmagnitude of the Grease ability.");
            scrounge = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/ScroungeForScrapTalent"), new Vector2(1235 * GameGlobals.scaleX, 775 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 9);
            scrounge.toolTip = new ToolTip("Spend a talent point to\ngain the Scrounge ability that will allow you\n to gain scrap as well as\nincrease your Mana regeneration.");
            selfDamageBuff = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/SelfDamageBuffTalent"), new Vector2(1235 * GameGlobals.scaleX, 375 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 7);
            selfDamageBuff.toolTip = new ToolTip("Spend a talent point to\nincrease the damage output\nof the builder.");
            selfSpeedBuff = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/SelfSpeedBuffTalent"), new Vector2(1235 * GameGlobals.scaleX, 575 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 8);
            selfSpeedBuff.toolTip = new ToolTip("Spend a talent point to\nincrease both the movement\nand attack speed\nof the builder.");
            snipe = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/SnipeTalent"), new Vector2(965 * GameGlobals.scaleX, 375 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 4);
            snipe.toolTip = new ToolTip("Spend a talent point to\nincrease the damage of\nthe snipe ability.");
            towerDamageBuff = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/TowerDamageBuffTalent"), new Vector2(965 * GameGlobals.scaleX, 825 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 6);
            towerDamageBuff.toolTip = new ToolTip("Spend a talent point to\ngrant the builder an area of effect\naura that increases the damage of\nnearby towers.");
            towerSpeedBuff = new TalentButton(Globals.content.Load<Texture2D>("2d/Talents/TowerSpeedBuffTalent"), new Vector2(965 * GameGlobals.scaleX, 600 * GameGlobals.scaleY), new Vector2(128 * GameGlobals.scaleX, 128 * GameGlobals.scaleY), new Vector2(512, 512), new PassObject(IncreaseTalent), font, "", Color.White, 5);
            towerSpeedBuff.toolTip = new ToolTip("Spend a talent point to\ngrant the builder an area of effect\naura that increases the speed of\nnearby towers.");

            //Respec Button
            respec = new TextButton(Globals.content.Load<Texture2D>("2d/Talents/RespecButton"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight - 60 * GameGlobals.scaleY), new Vector2(180 * GameGlobals.scaleX, 90 * GameGlobals.scaleY), new Vector2(256, 128), new ButtonClick(RespecTree), font, "", Color.Black);
            respec.toolTip = new ToolTip("Reset all of your talent points to\ntry out new talents!");

            //All Animated Textures

            bkg = new Animated2d(Globals.content.Load<Texture2D>("2d/Backgrounds/TalentTreeBKG"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(805 * GameGlobals.scaleX, 856 * GameGlobals.scaleY), new Vector2(805, 856), Color.White );
            comingSoon = new Animated2d(Globals.content.Load<Texture2D>("2d/Menus/LevelSelectMenu/ComingSoonOverlay"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight / 2), new Vector2(Globals.screenWidth, Globals.screenHeight), new Vector2(1920, 1080), Color.White);
            respecFrame = new Animated2d(Globals.content.Load<Texture2D>("2d/Talents/TalentPointsFrame"), new Vector2(Globals.screenWidth / 2, Globals.screenHeight - 65 * GameGlobals.scaleY), new Vector2(420 * GameGlobals.scaleX, 105 * GameGlobals.scaleY), new Vector2(512, 128), Color.White);
            // Sits near the top; Draw prints the "Available Points" label and the count over it.
            pointsFrame = new Animated2d(Globals.content.Load<Texture2D>("2d/Talents/TalentPointsFrame"), new Vector2(Globals.screenWidth / 2, 65 * GameGlobals.scaleY), new Vector2(420 * GameGlobals.scaleX, 105 * GameGlobals.scaleY), new Vector2(512, 128), Color.White);
            pointsFrame.toolTip = new ToolTip("Talent points you have to spend.\nGain more by defeating mobs and\nleveling up!");

            builderPortrait = new Animated2d(Globals.content.Load<Texture2D>("2d/Misc/BuilderPortrait"), new Vector2(105 * GameGlobals.scaleX, 200 * GameGlobals.scaleY), new Vector2(125 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), new Vector2(512, 128), Color.White);
        }

        /// <summary>
        /// No-op handler filling the builder's four PassObject slots in CreateBuilder, so those
        /// callbacks do nothing on this screen.
        /// </summary>
        public void Blank(Object obj)
        {
        }

        //Update and Draw Method
        public void Update()
        {
            // Edge-triggered, so it fires only on the frame Escape goes from up to down, and
            // holding the key leaves just once. The active tooltip is cleared first so it does not
            // stay on screen after this one closes.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
            {
                Globals.activeToolTip = null;
                GoBack();
            }
            // Uses exact equality with 25; the rounded total for heroLevel + 1 is computed only
            // when the level differs.
            if(GameGlobals.save.heroLevel == 25)
                expNeeded = "MAX LEVEL";
            else
                expNeeded = Math.Round(GameGlobals.save.calcTotalExpNeeded(GameGlobals.save.heroLevel + 1), 0) + " (Next Level)";

            //Buttons Updated
            backBtn.Update(Vector2.Zero);
            // TalentPoints is read again for each button rather than cached, so every button sees
            // the value as it stands at its own call.
            acidRain.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            bomb.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            grease.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            snipe.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            scrounge.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            selfDamageBuff.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            selfSpeedBuff.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            towerSpeedBuff.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            towerDamageBuff.Update(Vector2.Zero, GameGlobals.save.heroTalents.TalentPoints);
            
            //Builder's Talents Boosted
            builder.UpdateTalents();

            //Update Points Counter
            pointsFrame.Update(Vector2.Zero);
            respec.Update(Vector2.Zero);
        }

        /// <summary>
        /// Makes a builder at the origin with 0 as its second argument, the four Blank handlers and
        /// null. On this screen it is used only for UpdateTalents and for the stat values Draw
        /// reads.
        /// </summary>
        public void CreateBuilder()
        {
            builder = new Builder(new Vector3(), 0, new PassObject(this.Blank), new PassObject(this.Blank), new PassObject(this.Blank), new PassObject(this.Blank), null);
        }

        /// <summary>
        /// Both the back button and Escape lead here; state and talents are written in that order
        /// before control passes to the Back callback.
        /// </summary>
        public void GoBack()
        {
            GameGlobals.save.SaveState();
            GameGlobals.save.saveTalents();
            Back();
        }

        //Methods

        public void IncreaseTalent(Object id)
        {
            // The object is unboxed by a cast, so it must be a boxed int: any other type throws
            // InvalidCastException and null throws NullReferenceException.
            GameGlobals.save.heroTalents.IncreaseTalent((int)id);
        }

        public void RespecTree()
        {
            // The reset itself is left to heroTalents. Nothing is saved here; saving waits until
            // GoBack.
            GameGlobals.save.heroTalents.RespecTree();
        }

        /// <summary>
        /// Reads the builder's stats as the latest UpdateTalents call left them. No Begin or End is
        /// called here, so Globals.spriteBatch must already be begun or SpriteBatch throws
        /// InvalidOperationException.
        /// </summary>
        public void Draw()
        {
            // Shows the fraction as a percent; a manaTickPercent of 0.5 becomes "50%".
            String manaRegen = builder.manaTickPercent * 100 + "%";
            // Each range prints as "X - Y" with both ends rounded to two places, so (3.456, 7.1)
            // becomes "3.46 - 7.1".
            String builderDamageRange = Math.Round(builder.DamageRange.X, 2) + " - " + Math.Round(builder.DamageRange.Y, 2);
            String bombDamage = Math.Round(builder.PlaceBombDamageRange.X, 2) + " - " + Math.Round(builder.PlaceBombDamageRange.Y, 2);
            string rainDamage = Math.Round(builder.RainDamageRange.X, 2) + " - " + Math.Round(builder.RainDamageRange.Y, 2);
            string snipeDamage = Math.Round(builder.SnipeDamageRange.X, 2) + " - " + Math.Round(builder.SnipeDamageRange.Y, 2);
            // Each speed talent point cuts 2.5% from the interval. With speedLvl1 at 1 and 4
            // points, this gives 280 * 0.9 / 1000 = 0.252, shown as 0.25 seconds.
            string heroSpeed = Math.Round(280 * (builder.speedLvl1 * (1.0f - 0.025f * builder.heroSpeedTalent)) / 1000, 2).ToString();
            // Adds 0.25 seconds per point on top of 6.25, so no points give 6.25 and 3 points give
            // 7.
            string rainDuration = (6 + (1 + builder.acidRainTalent) * .25).ToString();
            // Grows 0.25 per point from 4, so 2 points give 4.5.
            string rainSize = (4 + (.25f * builder.acidRainTalent)).ToString();
            // Adds one second per point to a base of 6.
            string rainPoison = (6 + builder.acidRainTalent).ToString();


            bkg.Draw(Vector2.Zero);
            backBtn.Draw(Vector2.Zero);
            acidRain.Draw(Vector2.Zero);
            bomb.Draw(Vector2.Zero);
            snipe.Draw(Vector2.Zero);
            grease.Draw(Vector2.Zero);
            scrounge.Draw(Vector2.Zero);
            selfDamageBuff.Draw(Vector2.Zero);
            selfSpeedBuff.Draw(Vector2.Zero);
            towerSpeedBuff.Draw(Vector2.Zero);
            towerDamageBuff.Draw(Vector2.Zero);
            pointsFrame.Draw(Vector2.Zero);
            // The label sits 125 base units left of center and the count 145 right of it, both at
            // y 50 over the points frame. Text scale is 1.25 times GameGlobals.scale.
            Globals.spriteBatch.DrawString(font, "Available Points", new Vector2(Globals.screenWidth / 2 - 125 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, GameGlobals.save.heroTalents.TalentPoints.ToString(), new Vector2(Globals.screenWidth / 2 + 145 * GameGlobals.scaleX, 50 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            respec.Draw(Vector2.Zero);

            builderPortrait.Draw(Vector2.Zero);
            
            // The stat lines share x 40 and step down 50 base units each, from y 275 to 875.
            Globals.spriteBatch.DrawString(font, "Keeper Level " + (GameGlobals.save.heroLevel), new Vector2(40 * GameGlobals.scaleX, 275 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            // expNeeded holds either the rounded next-level total or MAX LEVEL, as Update last set
            // it.
            Globals.spriteBatch.DrawString(font, "EXP:  " + GameGlobals.save.exp + " / " + expNeeded, new Vector2(40 * GameGlobals.scaleX, 325 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Max Mana:  " + builder.TotalMana, new Vector2(40 * GameGlobals.scaleX, 375 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Mana Regen:  " + manaRegen + " per second", new Vector2(40 * GameGlobals.scaleX, 425 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Damage:  " + builderDamageRange, new Vector2(40 * GameGlobals.scaleX, 475 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Attack Speed:  " + heroSpeed + " seconds between attacks", new Vector2(40 * GameGlobals.scaleX, 525 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            // SpeedBase is printed without rounding, unlike the damage ranges and attack speed.
            Globals.spriteBatch.DrawString(font, "Movement Speed:  " + builder.SpeedBase + " feet/second", new Vector2(40 * GameGlobals.scaleX, 575 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Acid Rain Damage:  " + rainDamage + " damage/tic", new Vector2(40 * GameGlobals.scaleX, 625 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Acid Rain Cloud Duration:  " + rainDuration + " seconds", new Vector2(40 * GameGlobals.scaleX, 675 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Acid Rain Poison Duration:  " + rainPoison + " seconds", new Vector2(40 * GameGlobals.scaleX, 725 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Acid Rain Size:  " + rainSize + " feet", new Vector2(40 * GameGlobals.scaleX, 775 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Snipe Damage:  " + snipeDamage, new Vector2(40 * GameGlobals.scaleX, 825 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            Globals.spriteBatch.DrawString(font, "Bomb Damage:  " + bombDamage, new Vector2(40 * GameGlobals.scaleX, 875 * GameGlobals.scaleY), Color.White, 0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
        }
    }
}
