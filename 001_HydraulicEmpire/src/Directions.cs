/*
 * A tutorial step that reports itself active whenever it is checked and stays up until its
 * continue button is pressed. RunLogic updates that button and pulses the arrow each tick. The
 * button's callback, Confirm, ends the step.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System.Xml.Serialization;
using System.Xml.Linq;

using Object2d;
using Object3d;

namespace Hydraulic_Empire
{
    class Directions : Tutorial
    {
        public ObjectTextButton confirmButton;

        public Directions(XElement DATA)
            : base(DATA)
        {
            // The button is centred on textBkg horizontally and sits 30 pixels below its bottom
            // edge (Pos plus half its height). The 225x50 draw size is scaled by the screen scale
            // factors.
            confirmButton = new ObjectTextButton(Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ContinueButton"),
                                          textBkg.Pos + new Vector2(0, textBkg.Dims.Y / 2 + 30),
                                          new Vector2(225 * GameGlobals.scaleX, 50 * GameGlobals.scaleY),
                                          new Vector2(256, 47),
                                          new PassObject(Confirm),
                                          Globals.content.Load<SpriteFont>("Fonts\\Arial16"),
                                          "", Color.Blue, "");
        }

        public override void DetermineIfActive( HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            active = true;
        }

        public override void RunLogic( HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            confirmButton.Update( Vector2.Zero);

            alpha += 0.08f;

            // The brightness factor sin(alpha)*0.25+0.75 swings between 0.5 and 1.0 of
            // originalColor. At 0.08 per tick, one full cycle takes about 79 ticks.
            arrow.color = originalColor * ((float)Math.Sin(alpha) * .25f + .75f);
        }

        public void Confirm(Object INFO)
        {
            done = true;
            active = false;
            Globals.uiTouched = true;
        }

        public override void Draw()
        {
            base.Draw();
            if (arrow != null)
                arrow.Draw( Vector2.Zero);
            confirmButton.Draw( Vector2.Zero);
        }

    }
}
