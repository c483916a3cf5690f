/*
 * Holds process-wide game state in static fields, together with stateless math and input helpers.
 * The fields cover screen size, volumes, input snapshots, content and drawing handles, timers, and
 * sound and storage helpers. Other classes read and write these fields directly, so content,
 * spriteBatch, gameTime and the mouse and keyboard snapshots must be assigned before code that
 * uses them runs. The click helpers compare the current and previous mouse snapshots. The geometry
 * helpers share one angle convention in screen coordinates: 0 points up toward smaller Y, π/2
 * right, π down and 1.5π left; RotateTowards produces these angles and MoveByAngle consumes them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Object2d
{
    public class Globals
    {
        /// <summary>
        /// Menu2d sets this when a main menu finishes sliding out, copying its held state here.
        /// </summary>
        public static int GameState = 0;

        public static int
            screenHeight,
            screenWidth,
            userId = 0,
            touchState,
            fpsCounter,
            fpsDrawCounter;

        public static float
            volumeSound = 1,
            volumeMusic = 1,
            graphicQuality = 1,
            shadowQuality = 1,
            scrollSpeed = 1,
            goalFPS,
            currentFPS,
            goalDrawFPS,
            currentDrawFPS;

        public static bool
            isTrial,
            uiTouched,
            accelActive;

        public static string
            username,
            password,
            liveId,
            email,
            touchType;

        public static Vector2 windowsRes;

        public static ContentManager content;
        public static CultureInfo culture = new CultureInfo("en-US");

        public static SpriteBatch spriteBatch;

        public static TouchCollection touch, oldTouch, firstTouch;

        public static McTimer fpsTimer, fpsDrawTimer, fpsDarwTimer;

        public static List<Message> msgList = new List<Message>();

        public static Random rand = new Random();

        public static string appDataFilePath;

        public static KeyboardState newKeyboard, oldKeyboard;

        public static MouseState newMouse, oldMouse, firstMouse;
        public static McMouseControl mouse;

        public static GameTime gameTime;

        public static GraphicsDeviceManager graphics;

        public static ToolTip activeToolTip;

        public static List<SoundEffect> systemSounds = new List<SoundEffect>();

        public static LoadScreen loadScreen;

        public static Vector2 screenShift = new Vector2(0, 0);

        public static Vector3 accelReading = new Vector3();

        public static SoundLimiter soundLimiter;
        public static BackgroundSoundControl backgroundMusic;

        public static XmlFileManagerPhone XMLStore = new XmlFileManagerPhone();

        public static JalteTecIO mcIo = new JalteTecIO();

        //Methods

        public static float GetDistance(Vector2 pos, Vector2 target)
        {
            // Straight-line distance; for example, (0,0) to (3,4) gives 5.
            return (float)Math.Sqrt(Math.Pow(pos.X - target.X, 2) + Math.Pow(pos.Y - target.Y, 2));
        }

        public static XDocument OpenFileAll(string FILE)
        {
            // Loads the whole XML document from the given path; XDocument.Load throws when the
            // file is missing or malformed.
            return XDocument.Load(FILE);
        }

        /// <summary>
        /// Runs n steps of a Fibonacci-style recurrence from the two seeds and returns the later
        /// value. With seeds 0 and 1, n = 0 gives 1, n = 2 gives 2 and n = 3 gives 3. A negative n
        /// behaves like 0.
        /// </summary>
        public static int Fibonacci(int n, int start1, int start2)
        {
            int n1 = start1;
            int n2 = start2;

            for (int c = 0; c < n; c++)
            {
                // Keeps the older value so the pair can shift forward and the new term can be
                // their sum.
                int next = n1;

                n1 = n2;
                n2 = next + n2;
            }

            return n2;
        }

        public static float GetAngleOppHyp(float OPPOSITE, float HYPOTNUSE)
        {
            // Returns the negated arcsine of opposite over hypotenuse, in radians. A ratio outside
            // -1 to 1 gives NaN.
            return -(float)Math.Asin(OPPOSITE / HYPOTNUSE);
        }

        public static bool LeftClick()
        {
            // True only on the frame the left button changes to pressed, which needs oldMouse to
            // hold the previous frame's state.
            if (newMouse.LeftButton == ButtonState.Pressed && oldMouse.LeftButton != ButtonState.Pressed)
                return true;

            return false;
        }

        public static bool LeftClickRelease()
        {
            // True only on the frame the left button is let go.
            if (newMouse.LeftButton == ButtonState.Released && oldMouse.LeftButton == ButtonState.Pressed)
                return true;

            return false;
        }

        public static bool RightClick()
        {
            // Right-button counterparts of the two left-button edge checks above.
            if (newMouse.RightButton == ButtonState.Pressed && oldMouse.RightButton != ButtonState.Pressed)
                return true;

            return false;
        }

        public static bool RightClickRelease()
        {
            if (newMouse.RightButton == ButtonState.Released && oldMouse.RightButton == ButtonState.Pressed)
                return true;

            return false;
        }

        /// <summary>
        /// Returns one step from pos toward focus. The axis with the larger gap moves by speed and
        /// the other moves by a proportional amount, and each is clamped so it never passes focus.
        /// From (0,0) toward (100,50) at speed 25 the step is (25,12.5); from (90,45) it becomes
        /// (10,5) and lands exactly on focus.
        /// </summary>
        public static Vector2 RadialMovement(Vector2 focus, Vector2 pos, float speed)
        {
            Vector2 temp = pos;
            float xdist = focus.X - temp.X;
            float ydist = focus.Y - temp.Y;
            float xVel = 0;
            float yVel = 0;

            if (Math.Abs(xdist) > Math.Abs(ydist))
            {
                xVel = (xdist / Math.Abs(xdist)) * speed;
                yVel = (ydist / Math.Abs(xdist)) * speed;
            }
            else if (Math.Abs(xdist) < Math.Abs(ydist))
            {
                yVel = (ydist / Math.Abs(ydist)) * speed;
                xVel = (xdist / Math.Abs(ydist)) * speed;
            }
            else
            {
                // When both gaps are equal, the step is diagonal. If both are zero the result
                // stays zero, so no division by zero happens.
                if (ydist != 0)
                {
                    yVel = (ydist / Math.Abs(ydist)) * speed;
                    xVel = (xdist / Math.Abs(ydist)) * speed;
                }
                else
                {
                    yVel = 0;
                    xVel = 0;
                }
            }

            // Clamping makes the final step land exactly on the target, which lets callers test
            // positions with ==.
            if (Math.Abs(xVel) > Math.Abs(xdist))
                xVel = xdist;

            if (Math.Abs(yVel) > Math.Abs(ydist))
                yVel = ydist;

            return new Vector2(xVel, yVel);
        }

        public static float RotateTowards(Basic2d item, Vector2 focus)
        {
            return RotateTowards(item.Pos, focus);
        }

        /// <summary>
        /// Gives the angle in radians from Pos to focus in the convention above: focus directly
        /// above Pos gives 0, and focus to its right gives π/2. When Pos equals focus no branch
        /// matches and the result is 0.
        /// </summary>
        public static float RotateTowards(Vector2 Pos, Vector2 focus)
        {
            float distance;
            float oppositeRatio;

            // A zero vertical gap skips the square root; the ratio is then 0, and the horizontal
            // cases below set the angle.
            if (Pos.Y - focus.Y != 0)
            {
                distance = (float)Math.Sqrt(Math.Pow(Pos.X - focus.X, 2) + Math.Pow(Pos.Y - focus.Y, 2));
                oppositeRatio = (float)(Math.Abs(Pos.Y - focus.Y) / distance);
            }
            else
            {
                distance = Pos.X - focus.X;
                oppositeRatio = 0;
            }

            // The arcsine is the angle off the horizontal, between 0 and π/2. The branches below
            // fold it into the full turn according to the signs of the gaps.
            float angle = (float)Math.Asin(oppositeRatio);

            if (Pos.X - focus.X > 0 && Pos.Y - focus.Y > 0)
                angle = (float)(Math.PI * 1.5f + angle);
            else if (Pos.X - focus.X > 0 && Pos.Y - focus.Y < 0)
                angle = (float)(Math.PI * 1.5f - angle);
            else if (Pos.X - focus.X < 0 && Pos.Y - focus.Y > 0)
                angle = (float)(Math.PI * 0.5f - angle);
            else if (Pos.X - focus.X < 0 && Pos.Y - focus.Y < 0)
                angle = (float)(Math.PI * 0.5f + angle);
            else if (Pos.X - focus.X > 0 && Pos.Y - focus.Y == 0)
                angle = (float)(Math.PI * 1.5f);
            else if (Pos.X - focus.X < 0 && Pos.Y - focus.Y == 0)
                angle = (float)(Math.PI * 0.5f);
            else if (Pos.X - focus.X == 0 && Pos.Y - focus.Y > 0)
                angle = 0;
            else if (Pos.X - focus.X == 0 && Pos.Y - focus.Y < 0)
                angle = (float)(Math.PI * 1);

            return angle;
        }

        /// <summary>
        /// Converts an angle in the same convention into an offset of the given length, with
        /// components rounded to four decimals. Angle 0 with distance 10 gives (0,-10), and π/2
        /// gives (10,0).
        /// </summary>
        public static Vector2 MoveByAngle(float distance, float angle)
        {
            Vector2 dest = new Vector2();

            float x2 = (((float)Math.Cos(angle % (2 * Math.PI))) * distance);
            // The square root loses the sign of the sine. The condition below therefore picks the
            // x sign from which half turn the angle falls in, and handles negative angles through
            // the sign-keeping % operator.
            float y2 = (float)Math.Sqrt(Math.Pow(distance, 2) - Math.Pow(x2, 2));

            if (angle <= 0 && angle % (2 * Math.PI) == angle % Math.PI || angle > 0 && angle % (2 * Math.PI) != angle % Math.PI)
                dest = new Vector2(-(float)Math.Round(y2, 4), -(float)Math.Round(x2, 4));
            else
                dest = new Vector2((float)Math.Round(y2, 4), -(float)Math.Round(x2, 4));

            return dest;
        }

        public static float Pythagorean(float A, float B)
        {
            // Hypotenuse length from the two other sides.
            return (float)Math.Sqrt(Math.Pow(A, 2) + Math.Pow(B, 2));
        }
    }
}
