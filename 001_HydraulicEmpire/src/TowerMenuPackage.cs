/*
 * Builds a tower's upgrade list from XML. It finds the Tower entry whose id equals the type
 * string, then looks up each upgrade id it lists in TowerUpgrades.xml. The class named there is
 * created by reflection. The constructor calls Load once, so upgrades is filled before the package
 * is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;
using Object2d;

namespace Hydraulic_Empire
{
    public class TowerMenuPackage
    {
        string type;
        public Tower target;

        string toolTip;
        public List<TowerUpgrade> upgrades = new List<TowerUpgrade>();
        public TowerMenuPackage(Tower TARGET, string TYPE, string toolTip)
        {
            target = TARGET;
            type = TYPE;
            Load();
        }

        public void Update()
        {
        }


        public void Load()//called when menu is first created
        {
            XDocument xmlDocument = Globals.OpenFileAll("XML/Towers.xml");
            // Every Tower element needs an id attribute, or Value throws on it. An unknown type
            // yields no upgrades.
            List<XElement> contents = xmlDocument.Descendants("Tower").Where(t => t.Attribute("id").Value == type).ToList();
            if (contents.Count > 0)
            {
                //get upgrades
                List<XElement> upgradeListXML = contents.Descendants("upgrade").Select(t => t).ToList();
                for (int i = 0; i < upgradeListXML.Count; i++)
                {
                    XDocument upgradesDocument = Globals.OpenFileAll("XML/TowerUpgrades.xml");//could work better! load twice, once for type, once for all
                    List<XElement> upgradeContents = upgradesDocument.Descendants("Upgrade").Where(t => t.Attribute("id").Value == upgradeListXML[i].Attribute("id").Value).ToList();
                    // Ids with no matching Upgrade entry are skipped. When several entries match,
                    // only the first is used.
                    if (upgradeContents.Count > 0)
                    {
                        // With throwOnError true, an unresolvable class name throws. The class
                        // must have a parameterless constructor and derive from TowerUpgrade, or
                        // the instance creation or the cast fails.
                        Type myType = Type.GetType("Hydraulic_Empire." + upgradeContents[0].Element("class").Value, true);
                        upgrades.Add((TowerUpgrade)Activator.CreateInstance(myType));
                    }
                }
            }
        }
        public void Draw()
        {
        }


    }
}
