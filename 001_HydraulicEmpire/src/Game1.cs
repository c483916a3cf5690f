/*
 * Sets up a 1600x900 window running at a fixed 48 frames per second, then loads one 2D image and
 * two Node models and places a camera looking at the origin. Every update rebuilds the camera
 * matrices, and every draw renders the image and both models inside one sprite batch. Escape or
 * the gamepad Back button quits.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Object3d;
using Object2d;

#endregion

namespace Hydraulic_Empire
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        Basic2d temp;

        Doodad one, two;

        /// <summary>
        /// The UI scale is the smaller of 1600/1920 and 900/1080, both 0.833 here. The frame step
        /// is 1/48 s times 10,000,000 ticks, truncated to 208333 ticks, about 20.8 ms. Update
        /// rebuilds the view with Z as up and a far plane of 1000, replacing the Y-up, far-10000
        /// matrices set in LoadContent, and reuses the frustum object by setting its Matrix.
        /// </summary>
        public Game1(){graphics = new GraphicsDeviceManager(this);Content.RootDirectory = "Content";graphics.PreferredBackBufferWidth = 1600;graphics.PreferredBackBufferHeight = 900;Globals3d.aspectRatio = (float)5 / (float)3;Globals.screenHeight = graphics.PreferredBackBufferHeight;Globals.screenWidth = graphics.PreferredBackBufferWidth;float width = 1920f;float height = 1080f;GameGlobals.scaleX = Globals.screenWidth / width;GameGlobals.scaleY = Globals.screenHeight / height;if (GameGlobals.scaleX > GameGlobals.scaleY){GameGlobals.scale = GameGlobals.scaleY;}else{GameGlobals.scale = GameGlobals.scaleX;}Globals.goalFPS = 48;Globals.currentFPS = Globals.goalFPS;TargetElapsedTime = TimeSpan.FromTicks((int)((1D / Globals.goalFPS) * 10000000));IsFixedTimeStep = true;}protected override void Initialize(){Window.Title = "Hydraulic Empire";base.Initialize();}protected override void LoadContent(){Globals.content = Content;Globals.spriteBatch = new SpriteBatch(GraphicsDevice);temp = new Basic2d(Globals.content.Load<Texture2D>("Images\\level1"), new Vector2(100), new Vector2(100));one = new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Node"), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1));two = new Doodad(Globals.content.Load<Model>("assets\\LevelAssets\\Node"), new Vector3(4), new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1));Globals.fpsTimer = new McTimer(1000);Globals3d.cameraPosition = new Vector3(0, -20, 30);Globals3d.viewPoint = new Vector3(0, 0, 0);Globals3d.viewMatrix = Matrix.CreateLookAt(Globals3d.cameraPosition, Globals3d.viewPoint, Vector3.Up);Globals3d.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Globals3d.aspectRatio, 1.0f, 10000.0f);Globals3d.ViewFrustum = new BoundingFrustum(Globals3d.viewMatrix * Globals3d.projectionMatrix);Globals3d.graphicsDevice = this.GraphicsDevice;}protected override void UnloadContent(){}protected override void Update(GameTime gameTime){Globals.gameTime = gameTime;Globals3d.viewMatrix = Matrix.CreateLookAt(Globals3d.cameraPosition, Globals3d.viewPoint, new Vector3(0f, 0f, 1f));Globals3d.projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), Globals3d.aspectRatio, 1.0f, 1000.0f);Globals3d.ViewFrustum.Matrix = Globals3d.viewMatrix * Globals3d.projectionMatrix;if ((GamePad.GetState(new PlayerIndex()).Buttons.Back == ButtonState.Pressed) || (Keyboard.GetState().IsKeyDown(Keys.Escape))){Exit();}base.Update(gameTime);}protected override void Draw(GameTime gameTime){Globals3d.graphicsDevice.Clear(Color.Black);Globals.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);Globals3d.graphicsDevice.BlendState = BlendState.AlphaBlend;Globals3d.graphicsDevice.DepthStencilState = DepthStencilState.Default;Globals3d.graphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;temp.Draw();one.Draw(null);two.Draw(null);Globals.spriteBatch.End();base.Draw(gameTime);}}}
