/*
 * Provides a chat-style input: a text box and a send button placed relative to a given position,
 * which pass typed text to a caller-supplied string callback. The text box's focus callback turns
 * messaging on, Escape turns it off, and a non-empty submit clears the box. Globals.content must
 * be loaded before construction. Update relies on Globals.newKeyboard and oldKeyboard holding
 * consecutive frames.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Object2d
{
    public class MessageUI
    {
        protected bool messaging;
        protected TextBox typeBox;
        protected Button2d send;
        protected Vector2 pos;
        protected StringDelegate submit;

        public MessageUI(Vector2 pos, StringDelegate Submit)
        {
            submit = Submit;

            // The box sits at (150,100) and the button at (150,175) from the passed position.
            // FocusChange is handed to the box as its focus callback.
            typeBox = new TextBox(Globals.content.Load<Texture2D>(@"2d\Misc\solid"), Globals.content.Load<SpriteFont>(@"Fonts\Arial16"),
                new Vector2(pos.X + 150, pos.Y + 100), new Vector2(200, 30), "", "text", "to be sent", new FocusClick(FocusChange), false);
            send = new Button2d(Globals.content.Load<Texture2D>(@"2d\Buttons\Submit"),
                Globals.content.Load<Texture2D>(@"2d\Buttons\Submit2"), new Vector2(pos.X + 150, pos.Y + 175), new Vector2(100, 40), new ButtonClick(SubmitText));
        }

        public void Update()
        {
            typeBox.Update(Vector2.Zero);
            send.Update(new Vector2(0, 0));

            // Edge check: only the frame on which Escape goes down ends messaging.
            if (Globals.newKeyboard.IsKeyDown(Keys.Escape) && !Globals.oldKeyboard.IsKeyDown(Keys.Escape))
                messaging = false;
        }

        public void FocusChange(TextBox item)
        {
            typeBox.Selected = true;
            messaging = true;
        }

        public void SubmitText()
        {
            // Empty text is ignored, so clicking send on a blank box calls nothing.
            if (typeBox.Text.Length > 0)
            {
                submit(typeBox.Text);
                typeBox.Text = "";
            }
        }

        public void Draw()
        {
            typeBox.Draw(pos);
            send.Draw(pos);
        }
    }
}
