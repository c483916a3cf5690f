/*
 * Implements a vertical scrollbar: a track and a draggable grip, each a TiledMiddleBkgVert2.
 * height is the content height, and the grip's length is the visible share of it. Update moves the
 * grip by the mouse's vertical movement, clamps it inside the track, recomputes percent, and
 * raises loadMore at the bottom. GetVerticalOffset turns percent into a content scroll amount.
 * ResizeBar has to be called whenever the content height changes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class ScrollBar
    {
        /// <summary>
        /// dragging keeps the drag alive across frames; while noMoreToLoad is true, EndReached
        /// never reports the end.
        /// </summary>
        public bool dragging, loadMore, noMoreToLoad;
        /// <summary>
        /// percent is the grip's position along its travel, 0 at the top and 1 at the bottom;
        /// height is never less than dims.Y.
        /// </summary>
        public float percent, height;
        /// <summary>
        /// pos is the track's top-left corner; the panels themselves are placed by their centre,
        /// pos + dims / 2.
        /// </summary>
        public Vector2 pos, dims;

        public TiledMiddleBkgVert2 bar, grip;

        public ScrollBar(string BARTOP, string BARBOT, string BARMID, 
            string GRIPTOP, string GRIPBOT, string GRIPMID, Vector2 POS, Vector2 DIMS)
        {
            pos = POS; dims = DIMS;
            dragging = false;

            height = dims.Y; percent = 0.0f;

            bar = new TiledMiddleBkgVert2(
                Globals.content.Load<Texture2D>(BARTOP), 
                Globals.content.Load<Texture2D>(BARBOT),
                Globals.content.Load<Texture2D>(BARMID), 
                new Vector2(pos.X, pos.Y) + dims / 2, new Vector2(dims.X, dims.Y));

            // The grip starts at 1×1 in the track centre; the ResizeBar call below gives it its
            // real size and place.
            grip = new TiledMiddleBkgVert2(
                Globals.content.Load<Texture2D>(GRIPTOP), 
                Globals.content.Load<Texture2D>(GRIPBOT),
                Globals.content.Load<Texture2D>(GRIPMID),
                    new Vector2(pos.X, pos.Y) + dims / 2, new Vector2(1, 1));

            ResizeBar(height, true);
        }

        public void Update(Vector2 OFFSET)
        {
            // A drag starts on a click whose first position lies on the grip, and it continues
            // while the button stays down, even if the cursor leaves the grip.
            if ((Globals.LeftClick() &&
                grip.Picking2d(new Vector2(Globals.mouse.firstMousePos.X,
                    Globals.mouse.firstMousePos.Y), OFFSET)) ||
                (dragging && Globals.mouse.New.LeftButton == ButtonState.Pressed))
            {
                dragging = true;

                // The grip follows the mouse's vertical movement between frames pixel for pixel.
                grip.BkgPos += new Vector2(0,
                    Globals.mouse.New.Position.Y - Globals.mouse.Old.Position.Y);

                // Clamping comes first so that percent is computed from a position inside the
                // track.
                CheckConstaints();
                CalculatePercent();

                loadMore = EndReached();
            }
            else
            {
                dragging = false;
            }
        }

        public void CalculatePercent()
        {
            // The travel is the track height minus the grip height; for example, a 400 track with
            // a 100 grip gives 300, and a grip top 150 below the track top gives percent 0.5.
            float barTopLeftY = bar.GetTopLeft().Y + bar.bkgDims.Y - grip.bkgDims.Y;

            barTopLeftY -= bar.GetTopLeft().Y;

            // When the grip fills the track there is no travel, and percent is set to 0 instead of
            // dividing by zero.
            if (barTopLeftY != 0)
            {
                percent = (grip.GetTopLeft().Y -
                    bar.GetTopLeft().Y) / barTopLeftY;
            }
            else { percent = 0.0f; }
        }

        public void CheckConstaints()
        {
            // Positions are set through BkgPos, which takes the centre, so half the grip size is
            // added to the clamped top-left corner.
            if (grip.GetTopLeft().Y < bar.GetTopLeft().Y)
            {
                grip.BkgPos = new Vector2(grip.GetTopLeft().X, bar.GetTopLeft().Y) +
                    grip.bkgDims / 2;
            }
            else if (grip.GetTopLeft().Y + grip.bkgDims.Y >
                bar.GetTopLeft().Y + bar.bkgDims.Y)
            {
                grip.BkgPos = new Vector2(grip.GetTopLeft().X,
                        bar.GetTopLeft().Y + bar.bkgDims.Y - grip.bkgDims.Y) +
                        grip.bkgDims / 2;
            }
        }

        /// <summary>
        /// Reports true when the truncated grip bottom reaches the track bottom, or lies exactly
        /// one pixel short of it, unless noMoreToLoad is set.
        /// </summary>
        public bool EndReached()
        {
            //By rounding we have to check the rounded values cause the first one
            //doesn't work 100% of the time.

            if ((int)(grip.GetTopLeft().Y + grip.bkgDims.Y) >=
                (int)(bar.GetTopLeft().Y + bar.bkgDims.Y) &&
                !noMoreToLoad)
            {
                return true;
            }//If one off double check they are the same.
            else if ((int)(grip.GetTopLeft().Y + grip.bkgDims.Y) + 1 ==
                (int)(bar.GetTopLeft().Y + bar.bkgDims.Y) &&
                !noMoreToLoad)
            {
                return true;
            }
            else { return false; }
        }

        public float GetVerticalOffset()
        {
            // The scroll range is the hidden content plus 10, rounded up: height 1000, dims.Y 400
            // and percent 0.5 give 305.
            return (float)Math.Ceiling((height - dims.Y + 10) * percent);
        }

        public void ResizeBar(float HEIGHT, bool FIRSTLOAD)
        {
            // Raising height to at least dims.Y keeps the grip no longer than the track.
            if (HEIGHT > dims.Y) { height = HEIGHT; }
            else { height = dims.Y; }

            //Get Orignal position percentage.
            CalculatePercent();

            // The grip length is dims.Y² / height, so a 400 track over content 1600 tall gives
            // 100; content 8000 tall gives 20, which the check below raises to 30. The grip is 4
            // narrower than the track.
            Vector2 tempDims = new Vector2(dims.X - 4, dims.Y / height * dims.Y);

            //Set a miniumum size.
            if (tempDims.Y < 30)
            {
                tempDims.Y = 30;
            }

            // Resize keeps the grip's centre, so its length changes around the old middle.
            grip.Resize(new Vector2(grip.bkgPos.X, grip.bkgPos.Y), tempDims);

            //Scrollbar at top if first load.
            if (FIRSTLOAD)
            {
                grip.BkgPos = new Vector2(grip.GetTopLeft().X, bar.GetTopLeft().Y) +
                    grip.bkgDims / 2;
            }//Keep scrollbar centered relative to the middle of the screen.
            else
            {
                // Places the grip's bottom edge at the track's midpoint.
                grip.BkgPos = new Vector2(grip.GetTopLeft().X,
                        bar.GetTopLeft().Y + bar.bkgDims.Y / 2 - grip.bkgDims.Y) +
                        grip.bkgDims / 2;
            }

            // Clamping and then recomputing percent makes percent match the new grip geometry.
            CheckConstaints();

            CalculatePercent();
        }

        /// <summary>
        /// Works like the overload above but places the grip's bottom edge at OLDCOUNT / NEWCOUNT
        /// of the track; for example, 20 of 40 puts it at the middle.
        /// </summary>
        public void ResizeBar(float HEIGHT, bool FIRSTLOAD,
            float OLDCOUNT, float NEWCOUNT)
        {
            if (HEIGHT > dims.Y) { height = HEIGHT; }
            else { height = dims.Y; }

            //Get Orignal position percentage.
            CalculatePercent();

            Vector2 tempDims = new Vector2(dims.X - 4, dims.Y / height * dims.Y);

            //Set a miniumum size.
            if (tempDims.Y < 30)
            {
                tempDims.Y = 30;
            }

            grip.Resize(new Vector2(grip.bkgPos.X, grip.bkgPos.Y), tempDims);

            //Scrollbar at top if first load.
            if (FIRSTLOAD)
            {
                grip.BkgPos = new Vector2(grip.GetTopLeft().X, bar.GetTopLeft().Y) +
                    grip.bkgDims / 2;
            }
            else
            {
                grip.BkgPos = new Vector2(grip.GetTopLeft().X,
                        bar.GetTopLeft().Y + (bar.bkgDims.Y * 
                        (OLDCOUNT / NEWCOUNT)) - grip.bkgDims.Y) +
                        grip.bkgDims / 2;
            }

            CheckConstaints();

            CalculatePercent();
        }

        public void Draw(Vector2 OFFSET)
        {
            // The track is drawn first so the grip appears on top of it.
            bar.Draw(OFFSET);
            grip.Draw(OFFSET);
        }
    }
}
