#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Object2d
{
    /// <summary>
    /// Keeps track of the mouse and scales mouse position for different
    /// screen resolutions
    /// </summary>
    public class McMouseControl
    {
        // Members ---------------------------
        public Vector2 newMousePos;
        public Vector2 oldMousePos;
        public Vector2 firstMousePos; // The inital touch while holding
        public MouseState newMouse;
        public MouseState oldMouse;
        public MouseState firstMouse; // The inital touch while holding
        // Members ---------------------------

        // Constructors ---------------------------
        public McMouseControl()
        {
            newMouse = Mouse.GetState();
            oldMouse = newMouse;
            firstMouse = newMouse;

            newMousePos = new Vector2(newMouse.X, newMouse.Y);
            oldMousePos = new Vector2(newMouse.X, newMouse.Y);
            firstMousePos = new Vector2(newMouse.X, newMouse.Y);        
        }
        // Constructors ---------------------------

        // Properties ---------------------------
        public MouseState First
        {
            get
            {
                return firstMouse;
            }
        }

        public MouseState New
        {
            get
            {
                return newMouse;
            }
        }

        public MouseState Old
        {
            get
            {
                return oldMouse;
            }
        }
        // Properties ---------------------------

        // Functions ---------------------------
        /// <summary>
        /// Updates all the mouse related information
        /// </summary>
        public void Update()
        {
            newMouse = Mouse.GetState();
            newMousePos = GetScreenPos(newMouse);


            if (newMouse.LeftButton == ButtonState.Pressed && oldMouse.LeftButton == ButtonState.Released)
            {
                firstMouse = newMouse;
                firstMousePos = newMousePos = GetScreenPos(firstMouse);
            }
        }

        /// <summary>
        /// Updates the oldMouse state
        /// </summary>
        public void UpdateOld()
        {
            oldMouse = newMouse;
            oldMousePos = GetScreenPos(oldMouse);
        }

        /// <summary>
        /// The mouse position according to the screen dimensions
        /// </summary>
        /// <returns>Vector2 in the coordinate system of screen location.</returns>
        public Vector2 GetScreenPos(MouseState MOUSE)
        {
            if (Globals.windowsRes.X < Globals.screenWidth || Globals.windowsRes.Y < Globals.screenHeight)
            {
                return new Vector2((int)(MOUSE.X * Globals.screenWidth / Globals.windowsRes.X), (int)(MOUSE.Y * Globals.screenHeight / Globals.windowsRes.Y));
            }
            else
                return new Vector2(MOUSE.X, MOUSE.Y);
        }

        public void SetFirst()
        {

        }
        // Functions ---------------------------
    }
}
