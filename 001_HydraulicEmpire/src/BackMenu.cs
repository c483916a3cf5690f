/*
 * Builds a centred pause-style menu panel with a tiled frame and four stacked image buttons:
 * continue, replay, controls and exit. The constructor takes the caller's callbacks and passes
 * them to the buttons. The exception is replay, which goes through ReloadLevel so that the stored
 * level info can be handed to the reload delegate. Draw shows the frame only after the panel's
 * position has left its start point, then draws the inherited option list and the active button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Object2d;

namespace Hydraulic_Empire
{
    public class BackMenu : SlideMenu
    {
        /// <summary>
        /// Kept so ReloadLevel can pass it back to the reload delegate when replay is pressed.
        /// </summary>
        private LevelStartInfo levelInfo;
        private Animated2d damageIcon;
        private Animated2d rangeIcon;
        private Animated2d speedIcon;

        private SpriteFont mainFont;

        private TiledMiddleBkgVert2 realBkg;

        private ButtonClick ExitClick;
        private PassObject Reload;

        public BackMenu(LevelStartInfo LEVELINFO, ButtonClick EXITCLICK,
           PassObject RELOAD, ButtonClick CONTROLS, ButtonClick CONTINUE)
        {
            levelInfo = LEVELINFO;
            ExitClick = EXITCLICK;
            Reload = RELOAD;

            Vector2 localDims = new Vector2(380, 500);

            start = new Vector2(Globals.screenWidth/2, Globals.screenHeight/2);
            // moveTo sits one pixel right of and below start, so the target differs from the
            // starting point; Draw compares pos with start to decide whether the frame is drawn.
            moveTo = new Vector2(Globals.screenWidth / 2+1, Globals.screenHeight / 2 +1);
            pos = new Vector2(start.X, start.Y);
            bkg.Pos = new Vector2(pos.X, pos.Y);
            // The width comes from localDims.X; the height is a separate fixed 600, and both are
            // scaled, so at scale 1 the panel is 380 by 600.
            bkg.Dims = new Vector2(localDims.X * GameGlobals.scaleX, 600 * GameGlobals.scaleY);

            mainFont = Globals.content.Load<SpriteFont>("Fonts\\MV Boli");

            Vector2 topDims = new Vector2(bkg.Dims.X, 35 * GameGlobals.scaleY);
            // The middle band is the full height minus a top and a bottom strip, for example 600 -
            // 2 * 35 = 530 at scale 1.
            Vector2 middleDims = new Vector2(bkg.Dims.X, bkg.Dims.Y - (topDims.Y * 2));

            realBkg = new TiledMiddleBkgVert2(
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameTop"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameBottom"),
                Globals.content.Load<Texture2D>("2d\\Backgrounds\\BaseMenu\\MenuFrameMiddle"),
                bkg.Pos,
                bkg.Dims);

            // The four buttons sit at -120, -40, +40 and +120 scaled units from the screen centre,
            // each 80 units apart, and share one size, font and colour.
            optionList.Add(new TextButton(
                Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ContinueButton"),
                new Vector2((Globals.screenWidth / 2) + (0 * GameGlobals.scaleX), (Globals.screenHeight / 2) - (120 * GameGlobals.scaleY)),
                new Vector2(300 * GameGlobals.scaleX, 54 * GameGlobals.scaleY),
                new Vector2(256, 47),
                CONTINUE,
                Globals.content.Load<SpriteFont>("Fonts\\Arial24"),
                "",
                new Color(100, 100, 100)));

            // Replay is wired to ReloadLevel rather than directly to Reload, because Reload needs
            // the level info argument.
            optionList.Add(new TextButton(
                Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ReplayButton"),
                new Vector2((Globals.screenWidth / 2) + (0 * GameGlobals.scaleX), (Globals.screenHeight / 2) - (40 * GameGlobals.scaleY)),
                new Vector2(300 * GameGlobals.scaleX, 54 * GameGlobals.scaleY),
                new Vector2(256, 47),
                ReloadLevel,
                Globals.content.Load<SpriteFont>("Fonts\\Arial24"),
                "",
                new Color(100, 100, 100)));

            optionList.Add(new TextButton(
                Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ControlsButton"),
                new Vector2((Globals.screenWidth / 2) + (0 * GameGlobals.scaleX), (Globals.screenHeight / 2) + (40 * GameGlobals.scaleY)),
                new Vector2(300 * GameGlobals.scaleX, 54 * GameGlobals.scaleY),
                new Vector2(700, 130),
                CONTROLS,
                Globals.content.Load<SpriteFont>("Fonts\\Arial24"),
                "",
                new Color(100, 100, 100)));

            optionList.Add(new TextButton(
                Globals.content.Load<Texture2D>("2d\\Buttons\\Menus\\ExitButton"),
                new Vector2((Globals.screenWidth / 2) + (0 * GameGlobals.scaleX), (Globals.screenHeight / 2) + (120 * GameGlobals.scaleY)),
                new Vector2(300 * GameGlobals.scaleX, 54 * GameGlobals.scaleY),
                new Vector2(256, 47),
                ExitClick,
                Globals.content.Load<SpriteFont>("Fonts\\Arial24"),
                "",
                new Color(100, 100, 100)));
        }
        public override void Update()
        {
            base.Update();
        }
        /// <summary>
        /// Forwards the level info captured in the constructor to the reload delegate; virtual so
        /// subclasses can change the replay behaviour.
        /// </summary>
        public virtual void ReloadLevel()
        {
            Reload(levelInfo);
        }
        public override void Draw()
        {
            // The frame is skipped while the panel is still exactly at its start position; the
            // buttons are drawn either way.
            if (pos != start)
            {
                realBkg.Draw(offset);
            }
            DrawOptionList();
            ActivateButtonDraw();
        }
    }
}
