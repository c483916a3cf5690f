/*
 * Groups RadioButtons so that one at a time is selected. Every button added through AddRadio gets
 * CharFocus as its callback. When a button invokes it, CharFocus clears every button, marks the
 * calling one, stores it in selected and passes its Value to OnChange. Both SelectRadio overloads
 * select from code without raising OnChange. Update and Draw hand each button the group position
 * plus the caller's offset, so button positions are relative to the group.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Object2d
{
    public class RadioButtonControl
    {
        public List<RadioButton> radioList = new List<RadioButton>();
        public RadioButton selected;
        protected SpriteFont font;
        protected Vector2 pos;
        protected string title;
        public Color color;

        public PassObject OnChange;

        public RadioButtonControl(SpriteFont f, string t, Vector2 p, Color COLOR, PassObject ONCHANGE)
        {
            title = t;
            font = f;
            pos = p;
            color = COLOR;
            OnChange = ONCHANGE;
        }

        public virtual void Update(Vector2 offset)
        {
            for(int c = 0; c < radioList.Count; c++)
            {
                radioList[c].Update(pos + offset);
            }
        }

        public void AddRadio(Texture2D model, Vector2 p, Vector2 d, Vector2 f, Color c, Color HIGHTLIGHT, string v)
        {
            radioList.Add(new RadioButton(model, p, d, f, c, HIGHTLIGHT, v, CharFocus));
        }

        public void CharFocus(RadioButton focus)
        {
            for (int c = 0; c < radioList.Count; c++)
            {
                radioList[c].Selected = false;
            }

            focus.Selected = true;
            selected = focus;

            // OnChange is optional. Without it, selection still changes and simply isn't reported.
            if(OnChange != null)
            {
                OnChange(selected.Value);
            }
        }

        public void SelectRadio(int POS)
        {
            for (int c = 0; c < radioList.Count; c++)
            {
                radioList[c].Selected = false;
            }

            // An index out of range leaves every button cleared but does not reset selected. In
            // that case selected still points at a button that is no longer marked.
            if(radioList.Count > POS)
            {
                radioList[POS].Selected = true;
                selected = radioList[POS];
            }
        }

        public void SelectRadio(string INFO)
        {
            // Every button whose Value matches is marked. With duplicate values, all of them end
            // up selected and selected holds the last match. If none match, all are cleared and
            // selected keeps its previous button.
            for (int c = 0; c < radioList.Count; c++)
            {
                if (radioList[c].Value != INFO)
                {
                    radioList[c].Selected = false;
                }
                else
                {
                    radioList[c].Selected = true;
                    selected = radioList[c];
                }
            }
        }

        public void SetToHighlight()
        {
            for (int c = 0; c < radioList.Count; c++)
            {
                radioList[c].highLight = true;
            }
        }

        public virtual void Draw(Vector2 offset, float FONTSCALE)
        {
            // A null or empty title is skipped. Otherwise it is drawn 10 pixels right and down
            // from the group origin, at 0.8 of the font scale.
            if(title != null && title.Length > 0)
            {
                Globals.spriteBatch.DrawString(font, title, pos + offset + new Vector2(10, 10), Color.White, 0, Vector2.Zero, .8f * FONTSCALE, SpriteEffects.None, 0);
            }

            for (int c = 0; c < radioList.Count; c++)
            {
                radioList[c].Draw(pos + offset);
            }
        }
    }
}
