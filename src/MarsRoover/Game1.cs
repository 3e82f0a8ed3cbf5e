/*
 * Builds and runs a small 3D scene in which a six-wheeled rover drives over flat ground among
 * hills and a distant ring of mountains. LoadContent creates the rover, five placed hills and the
 * mountains. Update reads the keyboard once per frame. It turns the body and its child wheels,
 * places the wheels around the body, steers the corner wheels, and moves the rover. Draw clears
 * the screen and draws every object recursively with its own world matrix. The camera stays at a
 * fixed point and keeps aiming at the rover's current position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MarsRoover
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// This count sets the size of the mountain array and also appears in the angle formula, so
        /// changing it moves every mountain as well as adding or removing some.
        /// </summary>
        private const int nrOfMountains = 100;
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        private Roover player;
        private Hill[] hills;
        private Hill[] mountains;

        private Matrix cameraProjectionMatrix;
        private Matrix cameraViewMatrix;
        /// <summary>
        /// The camera never moves from this point; only the point it looks at follows the rover.
        /// </summary>
        Vector3 cameraPosition = new Vector3(25, 10, 25);

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            player = new Roover(this.graphics.GraphicsDevice);
            // Raising the body to Y = 3 puts the wheels, which MoveWheels places 1.5 below it, at
            // Y = 1.5 above the hills' base plane at Y = 0.
            player.position.Y = 3;
            // Five hills are placed by hand, each with its own scale, yaw and position on the Y =
            // 0 plane.
            hills = new Hill[5];

            hills[0] = new Hill(this.graphics.GraphicsDevice);
            hills[0].scale = 1.6f;
            hills[0].rotation.Y = (float)Math.PI / 4;
            hills[0].position = new Vector3(-30, 0, 0);

            hills[1] = new Hill(this.graphics.GraphicsDevice);
            hills[1].scale = 1.0f;
            hills[1].position = new Vector3(30, 0, 45);

            hills[2] = new Hill(this.graphics.GraphicsDevice);
            hills[2].scale = 2.0f;
            hills[2].rotation.Y = (float)Math.PI / -4;
            hills[2].position = new Vector3(-60, 0, -60);

            hills[3] = new Hill(this.graphics.GraphicsDevice);
            hills[3].scale = 4.0f;
            hills[3].position = new Vector3(-115, 0, -100);

            hills[4] = new Hill(this.graphics.GraphicsDevice);
            hills[4].scale = 3.0f;
            hills[4].position = new Vector3(-20, 0, 100);
            hills[4].rotation.Y = (float)Math.PI / -4;


            mountains = new Hill[nrOfMountains];
            Random random = new Random();
            for (int i = 0; i < nrOfMountains; i++)
            {
                mountains[i] = new Hill(this.graphics.GraphicsDevice);
                // NextDouble is in [0, 1), so each mountain's scale falls in [10, 30).
                mountains[i].scale = (float)random.NextDouble() * 20 + 10;
                // The integer expression gives i * 10 degrees (i = 3 gives 30°), so angles run
                // from 0 to 990° and wrap every 36 mountains. Mountains 0, 36 and 72 share a
                // position and differ only in scale.
                Matrix rotate = Matrix.CreateRotationY(MathHelper.ToRadians(i * nrOfMountains / 10));
                // Rotating the point (500, 0, 0) about Y puts every mountain on a circle of radius
                // 500 around the origin.
                mountains[i].position = Vector3.Transform(new Vector3(500, 0, 0), rotate);
            }

            cameraViewMatrix = Matrix.CreateLookAt(cameraPosition, player.position, Vector3.Up);
            // A 45° field of view, with a far plane at 10000, keeps the radius-500 mountain ring
            // well inside the view volume.
            cameraProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), graphics.GraphicsDevice.Viewport.AspectRatio, 1.0f, 10000.0f);

            // Disabling culling draws triangles whatever their winding, so the index order in Hill
            // does not have to face outward.
            graphics.GraphicsDevice.RasterizerState = RasterizerState.CullNone;
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Exit();
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                Exit();
            }
            // Right+Up or Left+Down lowers the yaw, and Left+Up or Right+Down raises it, so
            // turning reverses when driving backwards, as a car does. The wheels get the same
            // change so their steering offset from the body is kept.
            if (Keyboard.GetState().IsKeyDown(Keys.Right) && Keyboard.GetState().IsKeyDown(Keys.Up)
                || Keyboard.GetState().IsKeyDown(Keys.Left) && Keyboard.GetState().IsKeyDown(Keys.Down))
            {
                player.rotation.Y -= 0.03f;
                foreach (GameObject child in player.children)
                {
                    child.rotation.Y -= 0.03f;
                }
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Left) && Keyboard.GetState().IsKeyDown(Keys.Up)
                || Keyboard.GetState().IsKeyDown(Keys.Right) && Keyboard.GetState().IsKeyDown(Keys.Down))
            {
                player.rotation.Y += 0.03f;
                foreach (GameObject child in player.children)
                {
                    
                    child.rotation.Y += 0.03f;
                }
            }


            // The wheels are re-anchored to the body's current position and yaw every frame,
            // before steering and movement. Each wheel therefore trails the body by one frame's
            // movement when drawn.
            MoveWheels(player.children);
            if (Keyboard.GetState().IsKeyDown(Keys.Right))
            {
                // Forward is −Z, so wheels 0 and 3 (z = −5) are the front pair and 2 and 5 (z = 5)
                // are the rear pair. The two pairs turn in opposite directions; the middle wheels
                // 1 and 4 never steer.
                player.children[0].rotation.Y -= 0.1f;
                player.children[2].rotation.Y += 0.1f;
                player.children[3].rotation.Y -= 0.1f;
                player.children[5].rotation.Y += 0.1f;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Left))
            {
                player.children[0].rotation.Y += 0.1f;
                player.children[2].rotation.Y -= 0.1f;
                player.children[3].rotation.Y += 0.1f;
                player.children[5].rotation.Y -= 0.1f;
            }
            else
            {
                // With no steering key held, each corner wheel moves back toward the body's yaw by
                // 0.1 per frame.
                RotateWheelToCenter(player.children[0]);
                RotateWheelToCenter(player.children[2]);
                RotateWheelToCenter(player.children[3]);
                RotateWheelToCenter(player.children[5]);
            }
            // Steering is limited to 30° (π/6) either side of the body's yaw, applied after both
            // steering and re-centering.
            CheckRotateWheel(player.children[0]);
            CheckRotateWheel(player.children[2]);
            CheckRotateWheel(player.children[3]);
            CheckRotateWheel(player.children[5]);

            if (Keyboard.GetState().IsKeyDown(Keys.Up))
            {
                // The rover moves 0.3 units per frame along its facing. Every child is spun about
                // X so the wheels appear to roll, and the direction of spin follows the direction
                // of travel.
                player.position += MoveForward();
                foreach (Wheel wheel in player.children)
                {
                    wheel.rotation.X -= 0.1f;
                }

            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Down))
            {
                player.position -= MoveForward();
                foreach (Wheel wheel in player.children)
                {
                    wheel.rotation.X += 0.1f;
                }

            }
            base.Update(gameTime);
        }

        /// <summary>
        /// The wheel steps 0.1 toward the body's yaw and snaps to it once within 0.1. With yaw 0, a
        /// wheel at 0.25 goes to 0.15, then to 0.05, then to 0.
        /// </summary>
        private void RotateWheelToCenter(GameObject wheel)
        {
            if (wheel.rotation.Y > player.rotation.Y + 0.1f)
            {
                wheel.rotation.Y -= 0.1f;
            }
            else if (wheel.rotation.Y < player.rotation.Y - 0.1f)
            {
                wheel.rotation.Y += 0.1f;
            }
            else
            {
                wheel.rotation.Y = player.rotation.Y;
            }
        }

        private void CheckRotateWheel(GameObject wheel)
        {
            wheel.rotation.Y = MathHelper.Clamp(wheel.rotation.Y, player.rotation.Y - MathHelper.Pi / 6, player.rotation.Y + MathHelper.Pi / 6);
        }

        /// <summary>
        /// The six offsets are in body space: x = −5 and x = 5 for the two sides, and z = −5, 0 and
        /// 5 along the body. They are rotated by the body's yaw and added to its position. The
        /// array must hold at least six children.
        /// </summary>
        private void MoveWheels(GameObject[] wheels)
        {
            Vector3[] positions = new Vector3[6];
            positions[0] = new Vector3(-5, -1.5f, -5);
            positions[1] = new Vector3(-5, -1.5f, 0);
            positions[2] = new Vector3(-5, -1.5f, 5);
            positions[3] = new Vector3(5, -1.5f, -5);
            positions[4] = new Vector3(5, -1.5f, 0);
            positions[5] = new Vector3(5, -1.5f, 5);

            Matrix rotate = Matrix.CreateFromYawPitchRoll(player.rotation.Y, 0, 0);
            for (int i = 0; i < 6; i++)
            {
                wheels[i].position = player.position + Vector3.Transform(positions[i], rotate);
            }
        }

        private Vector3 MoveForward()
        {
            Matrix rotate = Matrix.CreateFromYawPitchRoll(player.rotation.Y, 0, 0);
            // For yaw 0 this returns (0, 0, −0.3). For yaw π/2, Forward rotates to (−1, 0, 0),
            // giving (−0.3, 0, 0).
            return Vector3.Normalize(Vector3.Transform(Vector3.Forward, rotate)) * 0.3f;
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // The clear color matches the hills' base color, so the hill bases blend into the
            // background.
            GraphicsDevice.Clear(Color.OrangeRed);
            DrawGameObject(player);
            foreach (Hill hill in hills)
            {
                DrawGameObject(hill);
            }
            foreach (Hill hill in mountains)
            {
                DrawGameObject(hill);
            }
            base.Draw(gameTime);
        }

        private void DrawGameObject(GameObject gameObject)
        {
            BasicEffect effect = gameObject.effect;
            effect.VertexColorEnabled = true;
            // Scaling is uniform, so rotating before or after scaling gives the same result.
            // Translation comes last so that objects move in world space.
            effect.World = Matrix.CreateFromYawPitchRoll(gameObject.rotation.Y, gameObject.rotation.X, gameObject.rotation.Z)
                 * Matrix.CreateScale(gameObject.scale) * Matrix.CreateTranslation(gameObject.position);
            effect.Projection = cameraProjectionMatrix;
            // The view is rebuilt on every draw so that it aims at wherever the rover is now.
            effect.View = Matrix.CreateLookAt(cameraPosition, player.position, Vector3.Up);
            gameObject.Draw();
            // Children are drawn with their own absolute transforms, not combined with the
            // parent's. This is why MoveWheels sets the wheel positions in world space.
            if (gameObject.children != null)
            {
                foreach (GameObject child in gameObject.children)
                {

                    DrawGameObject(child);
                }
            }
        }
    }
}
