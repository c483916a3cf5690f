/*
 * Turns one wave XML element into a queue of WaveItems and releases them in order once a start
 * delay elapses. The constructor reads the element's id and delay, then sorts every nested "m"
 * element by its "i" value and builds one WaveItem from each, handing on position, wave,
 * difficulty and the four callbacks. Update ticks the timer each frame and, after it fires, drives
 * only the head item until it reports done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Linq;
using Object2d;

namespace Hydraulic_Empire
{
    class WaveStart
    {
        int id;
        int wave;
        int difficulty;
        public List<WaveItem> items = new List<WaveItem>();
        Vector3 startPos;

        public McTimer startTimer;

        public WaveStart(XElement WAVE, Vector3 POS, int WAVENUM, int DIFFICULTY, PassObject RETURNMOB, PassObject RETURNSCRAP, PassObject PASSEFFECT, PassObject PASSPROJECTILE)
        {
            wave = WAVENUM;

            startPos = POS;
            difficulty = DIFFICULTY;

            id = Convert.ToInt32(WAVE.Attribute("i").Value, Globals.culture);

            startTimer = new McTimer(Convert.ToInt32(WAVE.Attribute("t").Value, Globals.culture));
            // Descendants also finds nested m elements, and OrderBy is stable, so equal i values
            // keep document order; a missing attribute makes .Value throw.
            List<XElement> nodes = WAVE.Descendants("m").OrderBy(t => Convert.ToInt32(t.Attribute("i").Value, Globals.culture)).ToList();
            
            for (int i = 0; i < nodes.Count; i++)
            {
                items.Add(new WaveItem(Convert.ToInt32(nodes[i].Attribute("i").Value,
                    Globals.culture), startPos,
                    wave, Convert.ToInt32(nodes[i].Attribute("t").Value, Globals.culture), 
                    nodes[i].Attribute("b").Value, nodes[i].Value, DIFFICULTY, 
                    RETURNMOB, RETURNSCRAP, PASSEFFECT, PASSPROJECTILE));
            }
        }

        public void Update(HexGrid grid)
        {
            startTimer.UpdateTimer(Globals.gameTime);

            if (startTimer.Test())
            {
                if (items.Count > 0)
                {
                    items[0].Update(grid);
                    if (items[0].done)
                    {
                        items.RemoveAt(0);
                    }
                }
            }
        }

    }
}
