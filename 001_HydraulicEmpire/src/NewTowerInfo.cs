/*
 * An info entry tied to a tower type. It becomes active once a placed tower's runtime type name
 * matches the requirement and its delay timer has elapsed. The timer only advances while a
 * matching tower exists, so the delay counts only time spent with that tower present. LoadInfo
 * loads the tower's portrait and falls back to a NoPortrait texture if the named one fails to
 * load.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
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
    class NewTowerInfo : NewItemInfo
    {
        public NewTowerInfo(XElement DATA)
            : base(DATA)
        {
        }
        /*
         * For the tower info we are checking the GridObject list to see if one matches the type name provided in the requirement
         */
        public override void DetermineIfActive(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            for(int i = 0; i < towers.Count; i++)
            {
                // Type.ToString gives the namespace-qualified name, so a requirement of "X" is
                // compared against "Hydraulic_Empire.X".
                if(towers[i].GetType().ToString() == ("Hydraulic_Empire." + requirement))
                {
                    delayTimer.UpdateTimer(Globals.gameTime);
                    if (delayTimer.Test() == true)
                    {
                        active = true;
                    }
                    // Stopping at the first match means the timer advances at most once per call.
                    break;
                }
            }
        }

        public override void LoadInfo()
        {
            XDocument towerDoc = GameGlobals.save.GetFile("XML/Towers.xml");
            // The portrait is only created when Towers.xml has a Tower whose id attribute equals
            // indicatorValue; otherwise the portrait keeps its previous value.
            List<XElement> xmlTower = towerDoc.Descendants("Tower").Where(t => t.Attribute("id").Value == Convert.ToString(indicatorValue)).ToList();

            if (xmlTower.Count > 0)
            {
                try
                {
                    portrait = new Object2d.Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\" + requirement + "Portrait"),
                                                       pos + new Vector2(0, -textBkg.Dims.Y / 2 + 30 * GameGlobals.scaleY+75*GameGlobals.scaleY), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(256, 246), Color.White);
                }
                catch
                {
                    portrait = new Object2d.Animated2d(Globals.content.Load<Texture2D>("2d\\Towers\\Portraits\\" + "NoPortrait"),
                                                      pos + new Vector2(0, -textBkg.Dims.Y / 2 + 30 * GameGlobals.scaleY + 75 * GameGlobals.scaleY), new Vector2(150 * GameGlobals.scaleX, 150 * GameGlobals.scaleY), new Vector2(256, 246), Color.White);
                }
            }
        }

    }
}
