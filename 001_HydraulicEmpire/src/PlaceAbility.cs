/*
 * A tutorial step that prompts the player to use an ability when too many mobs are present.
 * DetermineIfActive runs the 400-unit delayTimer while more than indicatorValue mobs exist and the
 * builder has over 50 mana, and turns the step on when the timer fires. RunLogic then completes
 * the step when the builder's first queued action matches requirement. Otherwise it clears all of
 * the builder's actions, so no other action can proceed until the required one is chosen.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Object2d;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.Xna.Framework.Input.Touch;
using Steamworks;
#endregion

namespace Hydraulic_Empire
{
    class PlaceAbility : Tutorial
    {
        public Object2d.McTimer delayTimer = new Object2d.McTimer(400);

        #region Constructor
        public PlaceAbility(XElement DATA)
            : base(DATA)
        {
        }
        #endregion

        #region Core Class Methods
        public override void DetermineIfActive(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            //Determine if there are too many mobs on the screen. The amount of mobs is the indicator value
            if (mobs.Count > indicatorValue && builder.currentMana > 50)
            {
                delayTimer.UpdateTimer(Globals.gameTime);
                if (delayTimer.Test() == true)
                {
                    active = true;
                }
            }
        }

        public override void RunLogic(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            //Check whether the builder's current action is the required one
            if (builder.actions.Count > 0 && builder.actions[0].func == requirement)
            {
                done = true;
                active = false;
            }
            else
            {
                builder.RemoveAllActions();
            }
            alpha += 0.08f;
            // Pulses the arrow between 0.8 and 1.0 of its original colour as alpha advances by
            // 0.08 per call.
            arrow.color = originalColor * ((float)Math.Sin(alpha) * 0.1f + 0.9f);
        }

        public override void Draw()
        {
            base.Draw();
            // The arrow is hidden for the MoveToLocation step.
            if(requirement != "MoveToLocation")
            {
                arrow.Draw(Vector2.Zero);
            }
        }
        #endregion
    }
}
