/*
 * A purchase button that goes inactive while the player's gold is below its price, and fires its
 * delegate only when the price is affordable.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    public class TowerButton : ObjectTextButton
    {
        private int price;
        private int gold;

        #region constructor
        public TowerButton(Texture2D MODEL, Vector2 p, Vector2 d, Vector2 f, PassObject action, SpriteFont FONT, string TEXT, Color TEXTCOLOR, object OBJECTHOLDER, int PRICE)
            : base(MODEL, p, d, f, action, FONT, TEXT, TEXTCOLOR, OBJECTHOLDER)
        {
            price = PRICE;
            gold = 0;
        }
        #endregion

        public void Update(Vector2 screenShift, float currentGold)
        {
            base.Update(screenShift);
            // Truncates, so 99.9 gold against a price of 100 leaves the button inactive.
            gold = (int)currentGold;
            active = true;
            if (gold < price)
            {
                active = false;
            }
        }

        /// <summary>
        /// Calls the function in delegate and passes itself. the delegate controls what kind of tower/object will be added.
        /// </summary>
        public override void CallDelegate()
        {
            // Uses the gold from the last Update, and before any Update gold is 0, so only a price
            // of 0 or less passes. The delegate receives objectHolder.
            if (!(gold < price))
            {
                buttonClick(objectHolder);
            }
        }
    }
}
