/*
 * Builds one wave from an XML element and runs it for a set time. The constructor reads the id,
 * timer length and bonus from the i, t and b attributes. It turns every S element, sorted by its
 * own i attribute, into a WaveStart that shares the spawn position, difficulty and callbacks.
 * Update advances the timer and updates every start until the timer tests true. After that it only
 * sets done.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Xml.Linq;

using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Wave
    {
        public List<WaveStart> starts = new List<WaveStart>();
        public bool done;
        public int waveId;

        public int difficulty;
        public int bonus;

        public McTimer waveTimer;

        Vector3 startPos;

        public Wave(XElement XELE, Vector3 POS, int DIFFICULTY, PassObject RETURNMOB, PassObject RETURNSCRAP, PassObject PASSEFFECT, PassObject PASSPROJECTILE)
        {
            startPos = POS;
            difficulty = DIFFICULTY;
            done = false;
            // Attribute returns null when an attribute is absent, so a missing i, t or b makes
            // .Value throw here.
            waveId = Convert.ToInt32(XELE.Attribute("i").Value, Globals.culture);
            waveTimer = new McTimer(Convert.ToInt32(XELE.Attribute("t").Value, Globals.culture));
            bonus = Convert.ToInt32(XELE.Attribute("b").Value, Globals.culture);

            // Descendants finds S elements at any depth, and OrderBy puts them in numeric order of
            // i rather than document order.
            List<XElement> Starts = XELE.Descendants("S").OrderBy(t => Convert.ToInt32(t.Attribute("i").Value, Globals.culture)).ToList();

            for (int i = 0; i < Starts.Count; i++)
            {
                starts.Add(new WaveStart(Starts[i], startPos, waveId, difficulty, RETURNMOB, RETURNSCRAP, PASSEFFECT, PASSPROJECTILE));
            }
        }

        public void Update(HexGrid grid)
        {
            waveTimer.UpdateTimer(Globals.gameTime);

            if (!waveTimer.Test())
            {
                for (int i = 0; i < starts.Count; i++)
                {
                    starts[i].Update(grid);
                }
            }
            else
            {
                // Once done is set, the starts are no longer updated, even if Update keeps being
                // called.
                done = true;
            }
        }
    }
}
