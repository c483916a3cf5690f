/*
 * A talent-tree button that shows the points spent in one talent and a lock overlay. Its state is
 * read from GameGlobals.save.heroTalents by talent ID. A left click goes through ValueUpdated,
 * which forwards the ID to the caller's callback and then refreshes. A right-click release on an
 * unlocked, active, hovered button decreases the talent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Object2d;

namespace Hydraulic_Empire
{
    class TalentButton : ObjectTextButton
    {
        private int pointsStored;
        private int talentID;
        private SpriteFont font;
        private Vector2 pos;
        private Vector2 dim;
        private Color color;
        private string text;
        private Animated2d lockIndicator;
        /// <summary>
        /// Holds the caller's callback so that ValueUpdated can forward to it after buttonClick is
        /// replaced.
        /// </summary>
        private PassObject ValUpdated;
        private bool locked;

        public TalentButton(Texture2D model, Vector2 p, Vector2 d, Vector2 f, PassObject RETURNOBJECT, SpriteFont FONT, string TEXT, Color TEXTCOLOR, object OBJECTHOLDER, int POINTSSTORED = 0)
            :
            base(model, p, d, f, RETURNOBJECT, FONT, TEXT, TEXTCOLOR, OBJECTHOLDER)
        {
            ValUpdated = RETURNOBJECT;
            pointsStored = POINTSSTORED;
            font = FONT;
            pos = p;
            dim = d;
            color = TEXTCOLOR;
            text = TEXT;
            // OBJECTHOLDER must be a boxed int, or the unboxing cast throws InvalidCastException.
            talentID = (int)OBJECTHOLDER;
            locked =  GameGlobals.save.heroTalents.CheckLocked(talentID);
            // Talent IDs are 1-based while talents is 0-based, so ID 1 reads talents[0]; ID 0
            // would index -1.
            pointsStored = GameGlobals.save.heroTalents.talents[talentID - 1];
            // The lock overlay sits at the button's position with a base size of 110×110, scaled
            // by the global scale factors.
            lockIndicator = new Animated2d(Globals.content.Load<Texture2D>("2d\\Misc\\Locked"), p, new Vector2(110 * GameGlobals.scaleX, 110 * GameGlobals.scaleY), new Vector2(128, 128), Color.White);
            // This replaces the click handler the base received, so clicks go through ValueUpdated
            // instead of calling RETURNOBJECT directly.
            buttonClick = new PassObject(ValueUpdated);
        }



        public virtual void Update(Vector2 screenShift, int AVAILABLEPOINTS)
        {
            // Points and lock state are re-read from the save every frame, so changes made
            // elsewhere show up without any notification.
            pointsStored = GameGlobals.save.heroTalents.talents[talentID - 1];
            locked = GameGlobals.save.heroTalents.CheckLocked(talentID);
            if (locked)
            {
                color = new Color(55, 55, 55);
            }
            else
            {
                color = new Color(255, 255, 255);
            }

            // Released now while pressed in the previous frame detects the end of a right click,
            // so each click decrements only once.
            if (Globals.mouse.New.RightButton == ButtonState.Released && Globals.mouse.Old.RightButton == ButtonState.Pressed && Hover(screenShift) == true && active == true && locked == false)
            {
                GameGlobals.save.heroTalents.DecreaseTalent(talentID);
                pointsStored = GameGlobals.save.heroTalents.talents[talentID - 1];
            }
            base.Update(screenShift);
        }

        public void ValueUpdated(object id)
        {
            // The id argument is ignored and talentID is passed instead. The callback runs before
            // the refresh so that the re-read values reflect any change it makes to the save.
            ValUpdated.Invoke(talentID);
            pointsStored = GameGlobals.save.heroTalents.talents[talentID - 1];
            locked = GameGlobals.save.heroTalents.CheckLocked(talentID);
        }

        public override void Draw(Vector2 screenShift)
        {
            base.Draw(screenShift);
            // The count is offset (37, 30) from pos in scaled units, so with scale factors of 1 it
            // draws at pos + (37, 30), at 1.25 times the global scale.
            Globals.spriteBatch.DrawString(font, pointsStored.ToString(), new Vector2(pos.X + 37 * GameGlobals.scaleX, pos.Y + 30 * GameGlobals.scaleY),
                color,
                0, Vector2.Zero, 1.25f * GameGlobals.scale, SpriteEffects.None, 0);
            // The lock overlay is drawn after the base button and the count, so it appears on top
            // of both.
            if (locked == true)
            {
                lockIndicator.Draw(screenShift);
            }
        }
    }
}
