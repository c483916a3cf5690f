/*
 * Tutorial is one tutorial step read from XML: a target grid position, a rotation and size for the
 * arrow, a numeric threshold, a requirement string and the message text, shown in a framed box.
 * Each Update calls DetermineIfActive until the step is active, then calls RunLogic every frame;
 * subclasses decide when a step starts and ends. PlaceTower starts at once, highlights a hex, pans
 * the camera to it and finishes when something occupies that hex. PlaceTowerWhenScrap waits until
 * scrap exceeds the threshold.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Object2d;
using Object3d;
using Steamworks;
using System.Xml.Linq;
using System;

namespace Hydraulic_Empire
{
    public class Tutorial
    {
        public bool active;
        public bool done;
        public bool controlDisplay;
        public bool changedCamera;
        public int tutorialState;

        public float indicatorValue;
        public float alpha;
        public float rot;
        public string requirement;
        public string id;
        public Color originalColor;
        public Vector2 pos;
        public Vector2? gridLoc;
        public object type;
        
        protected Basic2d textBkg;
        public Animated2d arrow;
        protected SpriteFont mainFont;
        protected TutorialBit textBit;
        public TiledMiddleBkgVert2 bkg;

        public Tutorial(XElement DATA)
        {
            // The arrow is drawn at the XML position scaled to the screen; a missing element or a
            // non-integer value throws here.
            arrow = new Animated2d(Globals.content.Load <Texture2D> ("2d\\Misc\\TutorialArrow"), new Vector2(Convert.ToInt32(DATA.Element("Pos").Element("x").Value, Globals.culture) * GameGlobals.scaleX,
                                   Convert.ToInt32(DATA.Element("Pos").Element("y").Value, Globals.culture) * GameGlobals.scaleY), new Vector2(192 * GameGlobals.scaleX, 192 * GameGlobals.scaleY), new Vector2(192, 192), Color.White);
            id = DATA.Attribute("id").Value;
            // `gridLoc` keeps the unscaled position, which PlaceTower uses as grid coordinates.
            gridLoc = new Vector2(Convert.ToInt32(DATA.Element("Pos").Element("x").Value, Globals.culture), Convert.ToInt32(DATA.Element("Pos").Element("y").Value, Globals.culture));
            // `type` and `requirement` both hold the same requirement text.
            type = DATA.Element("requirement").Value;
            active = false;
            controlDisplay = false;
            done = false;
            changedCamera = false;
            tutorialState = 0;
            originalColor = new Color((int)arrow.color.R, (int)arrow.color.G, (int)arrow.color.B, (int)arrow.color.A);

            indicatorValue = (float)Convert.ToDecimal(DATA.Element("indicatorValue").Value, Globals.culture);
            rot = (float)Convert.ToDecimal(DATA.Element("rot").Value, Globals.culture);
            requirement = DATA.Element("requirement").Value;

            mainFont = Globals.content.Load<SpriteFont>("Fonts\\Arial16");
            textBkg = new Basic2d(Globals.content.Load<Texture2D>("2d\\Misc\\solid"), new Vector2(Globals.screenWidth / 2, 250 * GameGlobals.scaleY),
                                  new Vector2(570 * GameGlobals.scaleX, 200 * GameGlobals.scaleY));
            
            // The text area is inset 10 from the box's top-left corner and is 30 smaller in width
            // and height.
            textBit = new TutorialBit(mainFont, DATA.Element("textBit").Value, new Rectangle((int)textBkg.Pos.X - (int)textBkg.Dims.X / 2 + 10, (int)textBkg.Pos.Y - (int)textBkg.Dims.Y / 2 + 10,
                                      (int)textBkg.Dims.X - 30, (int)textBkg.Dims.Y - 30), false, Color.White);
         
            // Must run after `textBit` is built, because it sizes the box from the measured text.
            ResizeBackground();
        }

        public virtual void Update(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            if (!active)
            {
                DetermineIfActive(grid, mobs, towers, builder, SCRAP);
            }
            else
            {
                RunLogic(grid, mobs, towers, builder, SCRAP);                
            }

            if (arrow != null)
            {
                arrow.Rot = rot;
            }
        }

        public virtual void DetermineIfActive(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {

        }

        public virtual void FinishTutorial()
        {

        }

        public virtual void ResizeBackground()
        {
            // The box becomes the text size plus a 70×60 margin, scaled to the screen.
            Vector2 newDims = textBit.GetDims() + new Vector2(70 * GameGlobals.scaleX, 60 * GameGlobals.scaleY);
            Vector2 difference = newDims - textBkg.Dims;
            textBkg.Dims = newDims;
            // Moving the centre by half the growth keeps the top-left corner fixed; growing from
            // 570×200 to 600×260 moves the centre by (15, 30).
            textBkg.Pos += difference / 2;
            pos = new Vector2(textBkg.Pos.X, textBkg.Pos.Y);
            // Centres the text horizontally on the screen and keeps its Y and size.
            textBit.pos = new Rectangle((int)(Globals.screenWidth / 2 - textBit.GetDims().X / 2), textBit.pos.Y, textBit.pos.Width, textBit.pos.Height);

            // The middle strip is as wide as the box and one eighth as tall, rounded down: a width
            // of 600 gives 75.
            Vector2 midDims = new Vector2(textBkg.Dims.X * 512f / 512f, (float)Math.Floor(textBkg.Dims.X * 64f / 512f));
            Vector2 tpDims = new Vector2(midDims.X, textBkg.Dims.Y - midDims.Y * 2);
            int modifier = 0;
            if (tpDims.Y / 2f != (int)tpDims.Y / 2)
            {
                modifier = 0;
            }
            bkg = new TiledMiddleBkgVert2(Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"), Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"), pos, textBkg.Dims);

        }

        virtual public void RunLogic(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            // Clears the flag each frame, so it stays true only in frames where a subclass moves
            // the camera.
            changedCamera = false;
        }

        public virtual void Draw()
        {
            bkg.Draw(Vector2.Zero);
            textBit.Draw(Vector2.Zero);
        }
    }

    public class PlaceTower : Tutorial
    {
        bool moveToLoc;
        private HexGridLocation targetLoc;

        public PlaceTower(XElement DATA)
            : base(DATA)
        {
            moveToLoc = true;
        }

        public override void DetermineIfActive(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            // Starts at once, with no condition.
            active = true;
        }

        override public void RunLogic(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            base.RunLogic(grid, mobs, towers, builder, SCRAP);
            // State 0 runs a single time: it finds the target hex, swaps in the raised hex model,
            // adds a highlight texture and selects it.
            if (tutorialState == 0)
            {
                targetLoc = grid.GetGridLocation(new Vector2(gridLoc.Value.X, gridLoc.Value.Y));
                targetLoc.asset.MyModel = Globals.content.Load<Model>("assets\\Misc\\HexHigh");
                targetLoc.asset.AddonTextures.Add(new AddonTexture("sourceimages\\Misc\\Hex_highlight", "highLight"));
                // Count - 1 is the texture that was just added.
                targetLoc.SetTex(targetLoc.asset.AddonTextures.Count - 1);
                tutorialState = 1;
            }
            else if (tutorialState == 1)
            {
                //Move Camera
                Vector3 newVP = Vector3.Zero;
                if (moveToLoc)
                {
                    newVP = Globals3d.RadialMovement3D(targetLoc.asset.Pos, Globals3d.viewPoint, 0.3f);
                    // A zero step is taken to mean the camera has arrived, and panning stops.
                    if (newVP == Vector3.Zero)
                    {
                        moveToLoc = false;
                    }
                }
                // Moving the view point and the camera by the same step pans the view without
                // turning it.
                Globals3d.viewPoint += newVP;
                Globals3d.cameraPosition += newVP;
                changedCamera = true;

                targetLoc.SetTex("highLight");
                // The step ends when anything occupies the hex, and the hex goes back to its
                // "base" texture.
                if (targetLoc.occupiedBy != null)
                {
                    active = false;
                    done = true;
                    targetLoc.SetTex("base");
                }
            }
        }
    }

    public class PlaceTowerWhenScrap : PlaceTower
    {

        public PlaceTowerWhenScrap(XElement DATA)
            : base(DATA)
        {

        }

        public override void DetermineIfActive(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            // The test is strict: with a threshold of 50, scrap of 50 does not start the step but
            // 51 does.
            if (SCRAP > indicatorValue)
            {
                active = true;
            }
        }

        override public void RunLogic(HexGrid grid, List<Mob> mobs, List<GridObject> towers, Builder builder, float SCRAP)
        {
            base.RunLogic(grid, mobs, towers, builder, SCRAP);
        }



    }
}
