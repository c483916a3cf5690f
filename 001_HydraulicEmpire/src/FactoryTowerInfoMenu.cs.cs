/*
 * A slide-in side menu shows a portrait for a chosen factory improvement and a single button.
 * LoadOptions sets the target and swaps in the matching portrait. Update stores the current
 * currency for the button. Pressing the button calls ReturnObject, which hands the target back
 * through the RETURNIMPROVEMENT callback and closes the menu. Close clears the target, so Draw
 * shows nothing until LoadOptions runs again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
	class FactoryTowerInfoMenu : SlideMenu
	{
		/// <summary>
		/// Latest amount passed to Update; OptionListUpdate hands it to each button.
		/// </summary>
		float currency;

		public SpriteFont font;

		List<PurchaseButton> optionList = new List<PurchaseButton>();

		public PurchaseButton selected;

		public ImprovementObject target;

		PassObject ReturnImprovement;

		PassObject ReturnCosts;

		PassObject PassUpgrade;

		TiledMiddleBkgVert2 realBkg;

        Animated2d towerPortrait;

		public FactoryTowerInfoMenu(PassObject RETURNIMPROVEMENT, PassObject RETURNCOST)
		{
			ReturnImprovement = RETURNIMPROVEMENT;
			ReturnCosts = RETURNCOST;
			currency = 0;

			Vector2 mySize = new Vector2(280, 300);

			// The menu slides between start, which is 0.6 of its 280 width past the right edge,
			// and moveTo, the same distance inside the edge. At scaleX 1 on a 1280-wide screen,
			// these are x 1448 and x 1112.
			start = new Vector2((mySize.X*.6f) * GameGlobals.scaleX + Globals.screenWidth, (mySize.Y) * GameGlobals.scaleY);
			moveTo = new Vector2((-mySize.X*.6f) * GameGlobals.scaleX + Globals.screenWidth, (mySize.Y) * GameGlobals.scaleY);

			pos = new Vector2(start.X, start.Y);

			bkg.Pos = new Vector2(pos.X, pos.Y);
			bkg.Dims = new Vector2((mySize.X) * GameGlobals.scaleX, (float)400 * GameGlobals.scaleY);

			Vector2 topSize = new Vector2(bkg.Dims.X, (float)35 * GameGlobals.scaleY);
			Vector2 middleSize = new Vector2(bkg.Dims.X, (float)(bkg.Dims.Y - (topSize.Y * 2)));

			realBkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
				Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
				new Vector2(Globals.screenWidth - 165 * GameGlobals.scaleX, (300) * GameGlobals.scaleY), new Vector2((250) * GameGlobals.scaleX, (float)(400) * GameGlobals.scaleY));

			font = Globals.content.Load<SpriteFont>("Fonts\\Moolboran");

            towerPortrait = new Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\GatlingGunPortrait"), new Vector2(bkg.Pos.X + 5 * GameGlobals.scaleX, bkg.Pos.Y - 75 * GameGlobals.scaleY), new Vector2(125 * GameGlobals.scaleX, 125 * GameGlobals.scaleY), new Vector2(512, 128), Color.White);

			// The button position is relative: it is updated and drawn at offset plus the
			// background's top-left corner. Pressing it calls ReturnObject.
			optionList.Add(new PurchaseButton(Globals.content.Load<Texture2D>("2d\\Buttons\\UI\\Towers\\FactoryUpgrades\\SellButton"),
				new Vector2(180 * GameGlobals.scaleX, 325 * GameGlobals.scaleY), new Vector2((float)64 * GameGlobals.scaleX, (float)64 * GameGlobals.scaleY), new Vector2(128,128),  new PassObject(ReturnObject), null, "",
				Color.White, null, 0, RETURNCOST));
		}

		public virtual void Update(float CURRENCY)
		{
			currency = CURRENCY;
			base.Update();
		}

		public override void Close()
		{
			target = null;
			base.Close();
		}

		public void LoadOptions(ImprovementObject UPGRADE)
		{
			target = UPGRADE;

            string s = target.improvement.objectClass.ToString();
            // Cuts the class text at "Improvement" to form the portrait name. For example,
            // FactoryRangeImprovement loads FactoryRangePortrait. If the word is absent, IndexOf
            // gives -1 and Substring throws.
            int lenny = s.IndexOf("Improvement");

            s = s.Substring(0, lenny);

            towerPortrait.MyModel = Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\" + s + "Portrait");
		}

		public override void OptionListUpdate()
		{
			for (int i = 0; i < optionList.Count; i++)
			{
				// Buttons take input only once pos has reached tempTarget, and only when active is
				// 1 or the button is already pressed.
				if ((active == 1 || optionList[i].IsPressed) && pos == tempTarget)
				{
					optionList[i].Update(offset + bkg.Pos - bkg.Dims / 2, currency);
				}
			}
		}

		/// <summary>
		/// Hands the current target back to the owner before Close sets target to null.
		/// </summary>
		public virtual void ReturnObject(object ITEM)
		{
			ReturnImprovement(target);
			Close();
		}

		public override void DrawOptionList()
		{
			for (int i = 0; i < optionList.Count; i++)
			{
				// Buttons stay hidden while the menu rests at its start position, unless one is
				// still pressed.
				if (pos != start || optionList[i].IsPressed)
				{
					optionList[i].Draw(offset + bkg.Pos - bkg.Dims / 2);
				}
			}
		}

		public void UpgradeItem(object INFO)
		{
			PassUpgrade(target);
			target.level++;
		}

		public override void Draw()
		{
			// realBkg is drawn at zero offset, so it stays at its fixed screen spot while the
			// options and portrait move with offset.
			if (target != null)
			{
				realBkg.Draw(Vector2.Zero);
				DrawOptionList();
				ActivateButtonDraw();

                towerPortrait.Draw(offset);
			}
		}
	}
}
