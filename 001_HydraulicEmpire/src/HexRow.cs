/*
 * Builds one row of a hex grid as a list of HexGridLocation slots and passes Update and Draw on to
 * each slot. Even rows (ROW 0, 2, …) hold NUM - 1 slots shifted half a hex right, and odd rows
 * hold NUM slots. Rows step down by 0.866 of the width, which is the height between hex rows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using System.Collections.Generic;

namespace Hydraulic_Empire
{
    public class HexRow
    {
        public int rowOffset;
        public int row;
        public List<HexGridLocation> slots = new List<HexGridLocation>();

        public HexRow(int NUM, int ROW, float hexWidth)
        {
            row = ROW;
            float hexRadius = hexWidth;

            for (int i = 0; i < NUM - (ROW + 1) % 2; i++)
            {
                // For NUM 10 and ROW 0 this places 9 slots at x = 0.5w, 1.5w, … 8.5w, all with y =
                // 0.
                slots.Add(new HexGridLocation(new Vector3(i * hexRadius + (hexRadius / 2.0f) * ((ROW + 1) % 2), -ROW * .866f * (hexRadius), 0.1f), hexRadius));
            }
        }

        public void Update(List<AStarNode> HIGHLIGHTS)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].Update();
            }
        }

        public void Draw(Texture2D SHADOWMAP)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                slots[i].Draw(SHADOWMAP);
            }
        }
    }
}
