/*
 * Shows rows of strings in a box with a vertical scroll bar and draws only the rows inside the
 * visible window. A row's first column is centered near the left edge, its second starts at a
 * fixed left offset, and any later columns are right-aligned against the right side. After
 * changing Entries the caller runs ResizeList, which gives the scroll bar the content height of
 * lineHeight times the row count. Update and Draw both pass the bar the box's top-left corner,
 * because pos is the center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;

namespace Object2d
{
    public class ScrollBox
    {
        #region <<VARIABLES>>
        //********************//
        //*****VARIABLES*****//
        //******************//

        private List<List<string>> entries = new List<List<string>>();
        public ScrollBar scrollBar;

        public float fontScale;

        public TiledMiddleBkgVert2 bkg;
        public float lineHeight; //spatial height of specific line
        public Vector2 pos;
        public Vector2 dims;
        public Vector2 borderDims;//compensates for size of top and bot

        public SpriteFont font;
        #endregion

        public ScrollBox(string BKGTOP, string BKGBOT, string BKGMID, string BARTOP, string BARBOT, string BARMID, string GRIPTOP, string GRIPBOT, string GRIPMID,  Vector2 POS, Vector2 DIMS)
        {
            pos = POS;
            dims = DIMS;

            // This combined top and bottom border height is taken off the visible window in Draw.
            borderDims = new Vector2(20, 20);

            //*********************
            fontScale = (0.7f * Globals.screenWidth)/1920; //convert screen to text size
            // For example, a 720-high screen gives 30 * 720 / 1080 = 20.
            lineHeight = (30 * Globals.screenHeight)/1080; //convert screen to height per line
            //*********************

            scrollBar = new ScrollBar(BARTOP, BARBOT, BARMID, GRIPTOP, GRIPBOT, GRIPMID, new Vector2(dims.X - 25, 0), new Vector2(25, dims.Y));
            bkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>(BKGTOP), Globals.content.Load<Texture2D>(BKGBOT), Globals.content.Load<Texture2D>(BKGMID), new Vector2(pos.X, pos.Y), new Vector2(dims.X, dims.Y));
            font = Globals.content.Load<SpriteFont>("Fonts\\System");
        }

        public List<List<string>> Entries
        {
            get { return entries; }
            set { entries = value; }
        }

        public void Update(Vector2 OFFSET)
        {
            // Subtracting half of dims from the center pos gives the top-left corner that the bar
            // is positioned from.
            scrollBar.Update(OFFSET + pos - dims/2);
        }

        public void ResizeList(bool FIRSTLOAD)
        {
            float entrySpace = 0;
            if (entries.Count > 0)
            {
                // For example, 12 rows at lineHeight 30 give a content height of 360.
                entrySpace = (lineHeight * entries.Count);
            }

            scrollBar.ResizeBar(entrySpace, FIRSTLOAD);
        }

        public void ResizeList(bool FIRSTLOAD, float OLDCOUNT, float NEWCOUNT)
        {
            float entrySpace = 0;
            if (entries.Count > 0)
            {
                entrySpace = (lineHeight * entries.Count);
            }
            scrollBar.ResizeBar(entrySpace, FIRSTLOAD, OLDCOUNT, NEWCOUNT);
        }

        public void Draw(Vector2 OFFSET)
        {
            if (bkg != null)
            {
                bkg.Draw(OFFSET);
            }

            scrollBar.Draw(OFFSET + pos - dims/2);
            Vector2 tPos;

            for (int i = 0; i < entries.Count; i++)
            {
                for (int j = 0; j < entries[i].Count; j++)
                {
                    if (j == 0)
                    {
                        // The first column is centered on x 39 in 1920-wide units. Row y is 10
                        // plus 30 per row in 1080-high units, so at 1080 high row 2 sits at y 70.
                        tPos = new Vector2((39 * Globals.screenWidth / 1920) - (font.MeasureString(entries[i][j]).X * fontScale / 2), (10 + (i * 30)) * Globals.screenHeight / 1080);
                    }
                    else if (j == 1)
                    {
                        tPos = new Vector2(50 * Globals.screenWidth / 1920, (10 + (i * 30)) * Globals.screenHeight / 1080);
                    }
                    else
                    {
                        // The scaled text width is subtracted so the text ends 40 scaled units (10
                        // minus 50) inside the right edge.
                        tPos = new Vector2((10 * Globals.screenWidth / 1920) + dims.X - (font.MeasureString(entries[i][j]).X * fontScale) - (50 * Globals.screenWidth) / 1920, (10 + (i * 30)) * Globals.screenHeight / 1080);
                    }
                    // A string is drawn only when its y lies strictly between the scroll offset
                    // and the offset plus the box height less the borders. For example, offset 100
                    // with dims.Y 300 shows y between 100 and 380.
                    if (tPos.Y > scrollBar.GetVerticalOffset() && tPos.Y < scrollBar.GetVerticalOffset() + dims.Y - borderDims.Y)
                    {
                        // Strings of 25 characters or more are cut to their first 25 characters
                        // and given "...".
                        if (entries[i][j].Length < 25)
                        {
                            // Subtracting the scroll offset moves the visible rows up so they
                            // start at the box's top-left corner plus OFFSET.
                            Globals.spriteBatch.DrawString(font, entries[i][j], tPos + OFFSET + pos - dims/2 - new Vector2(0, scrollBar.GetVerticalOffset()), Color.Orange, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);
                        }
                        else
                        {
                            string temp = entries[i][j].Remove(25);
                            temp += "...";
                            Globals.spriteBatch.DrawString(font, temp, tPos + OFFSET + pos - dims/2 - new Vector2(0, scrollBar.GetVerticalOffset()), Color.Orange, 0f, Vector2.Zero, fontScale, SpriteEffects.None, 0f);
                        }
                    }

                }
            }
        }
    }
}
