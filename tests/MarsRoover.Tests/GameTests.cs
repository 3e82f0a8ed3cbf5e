/*
 * Runs each test against a real Game1 on one background thread, driving it frame by frame,
 * pressing keys by writing into MonoGame's private held-key list, and reading Game1's private
 * fields by reflection. WithGame queues a test onto that thread, blocks until it finishes and
 * rethrows any failure on the calling thread. Start runs the first frame and returns the player.
 * Hold presses keys for a number of frames and then releases them. The tests check the built
 * scene, the drawn pixels, and how driving and steering move the rover body and its six wheels.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MarsRoover.Tests
{
    public class GameTests
    {
        // MonoGame binds its graphics to the first thread that uses them, so every game runs on this one.
        static readonly BlockingCollection<Action> gameThreadWork = new BlockingCollection<Action>();

        static GameTests()
        {
            // Work runs one item at a time in queue order, and the loop never ends; IsBackground
            // stops this thread from keeping the test process alive after the tests finish.
            new Thread(() => { foreach (Action work in gameThreadWork.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Gives the test a fresh Game1 and MonoGame's static held-key list, and blocks the caller
        /// until the game is disposed.
        /// </summary>
        static void WithGame(Action<Game1, List<Keys>> test)
        {
            ExceptionDispatchInfo failure = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            gameThreadWork.Add(() =>
            {
                try
                {
                    using (Game1 game = new Game1())
                    {
                        // The keys that MonoGame's SDL platform holds from key events, read by Keyboard.GetState().
                        List<Keys> heldKeys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                        test(game, heldKeys);
                    }
                }
                catch (Exception e)
                {
                    // The exception is captured rather than rethrown so the cleanup and done.Set()
                    // still run, and Capture keeps the original stack trace for the rethrow in the
                    // caller.
                    failure = ExceptionDispatchInfo.Capture(e);
                }
                // MonoGame leaves the game's GL context for the next game's loop to delete, after SDL has closed it.
                ((List<IntPtr>)typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
                // Signalled only after the context list is cleared, so the next test queues its
                // game after that cleanup.
                done.Set();
            });
            // A game that never ends fails this assertion after a minute instead of hanging the
            // run.
            Assert.True(done.Wait(TimeSpan.FromMinutes(1)), "the game did not end");
            // Read only after done is signalled, so the failure written on the game thread is set
            // by now.
            failure?.Throw();
        }

        static T Field<T>(Game1 game, string name)
        {
            // GetField returns null for an unknown or renamed field, which makes this throw a
            // NullReferenceException rather than return a default.
            return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        static Roover Start(Game1 game)
        {
            // The player field is read only after the first frame, which builds the scene.
            game.RunOneFrame();
            return Field<Roover>(game, "player");
        }

        static void Hold(Game1 game, List<Keys> heldKeys, int frames, params Keys[] keys)
        {
            // The keys stay held for every frame of the loop; with no keys the frames simply run
            // with nothing pressed.
            heldKeys.AddRange(keys);
            for (int i = 0; i < frames; i++)
            {
                game.RunOneFrame();
            }
            // Clears every held key, including any added before the call, so each Hold starts from
            // an empty keyboard.
            heldKeys.Clear();
        }

        class BackBufferReader : DrawableGameComponent
        {
            public Color[] pixels;

            public BackBufferReader(Game game) : base(game) { }

            public override void Draw(GameTime gameTime)
            {
                PresentationParameters parameters = GraphicsDevice.PresentationParameters;
                // One Color per back-buffer pixel, e.g. an 800×480 buffer gives 384,000 entries;
                // each draw replaces the array, so it holds the latest frame.
                pixels = new Color[parameters.BackBufferWidth * parameters.BackBufferHeight];
                GraphicsDevice.GetBackBufferData(pixels);
            }
        }

        [Fact]
        public void StartBuildsAndDrawsTheRoverHillsAndMountains()
        {
            WithGame((game, keys) =>
            {
                BackBufferReader backBuffer = new BackBufferReader(game);
                game.Components.Add(backBuffer);
                Roover player = Start(game);

                Assert.Equal(6, player.children.OfType<Wheel>().Count());
                Assert.Equal(5, Field<Hill[]>(game, "hills").Length);
                Assert.Equal(100, Field<Hill[]>(game, "mountains").Length);
                // The meshes wind their faces both ways, so they are drawn without back-face culling.
                Assert.Equal(CullMode.None, game.GraphicsDevice.RasterizerState.CullMode);
                // Exact OrangeRed must appear somewhere in the first frame.
                Assert.Contains(Color.OrangeRed, backBuffer.pixels);
                // The rover is grey; the hills and mountains shade from orange-red to maroon.
                Assert.Contains(backBuffer.pixels, pixel => pixel.R == pixel.G && pixel.G == pixel.B);
                Assert.Contains(backBuffer.pixels, pixel => pixel.R > pixel.G && pixel != Color.OrangeRed);
            });
        }

        [Fact]
        public void UpDrivesForwardAndRollsTheWheelsDownDrivesBack()
        {
            WithGame((game, keys) =>
            {
                Roover player = Start(game);
                // Offsets are measured from the body, so they stay valid as the rover moves; six
                // distinct offsets averaging zero in X and Z, to three places, means the wheels
                // sit centred around the body.
                Vector3[] wheelOffsets = player.children.Select(wheel => wheel.position - player.position).ToArray();
                Vector3 start = player.position;
                Assert.Equal(6, wheelOffsets.Distinct().Count());
                Assert.Equal(0, wheelOffsets.Average(offset => offset.X), 3);
                Assert.Equal(0, wheelOffsets.Average(offset => offset.Z), 3);

                Hold(game, keys, 5, Keys.Up);
                // Up with no steering moves toward negative Z and leaves X exactly unchanged.
                Assert.True(player.position.Z < start.Z);
                Assert.Equal(start.X, player.position.X);
                Assert.All(player.children, wheel => Assert.True(wheel.rotation.X < 0));
                // The wheels follow the body a frame late: one step of 0.3 at most.
                for (int i = 0; i < 6; i++)
                {
                    // The 0.31 bound leaves a little slack over the 0.3 step.
                    Assert.InRange(Vector3.Distance(wheelOffsets[i], player.children[i].position - player.position), 0, 0.31f);
                }

                Vector3 forward = player.position;
                float[] rolled = player.children.Select(wheel => wheel.rotation.X).ToArray();
                Hold(game, keys, 5, Keys.Down);
                Assert.True(player.position.Z > forward.Z);
                // Each wheel's X rotation must grow from where forward driving left it, so
                // reversing rolls the wheels back.
                Assert.All(Enumerable.Range(0, 6), i => Assert.True(player.children[i].rotation.X > rolled[i]));
            });
        }

        [Theory]
        [InlineData(Keys.Right, -1)]
        [InlineData(Keys.Left, 1)]
        public void SteeringTurnsFrontAndRearWheelsOppositeWaysUpToThirtyDegreesAndBack(Keys key, int side)
        {
            WithGame((game, keys) =>
            {
                Roover player = Start(game);

                Hold(game, keys, 20, key);
                // Steering without driving turns only the wheels, never the body.
                Assert.Equal(0, player.rotation.Y);
                foreach (int front in new[] { 0, 3 })
                {
                    // Front wheels 0 and 3 reach side·π/6 (30°); Right, with side −1, gives −π/6
                    // and the rear wheels +π/6.
                    Assert.Equal(side * MathHelper.Pi / 6, player.children[front].rotation.Y, 5);
                }
                foreach (int rear in new[] { 2, 5 })
                {
                    Assert.Equal(-side * MathHelper.Pi / 6, player.children[rear].rotation.Y, 5);
                }

                // Twenty frames with no keys bring every wheel back to the body's heading.
                Hold(game, keys, 20);
                Assert.All(player.children, wheel => Assert.Equal(player.rotation.Y, wheel.rotation.Y));
            });
        }

        [Theory]
        [InlineData(Keys.Up, Keys.Right, -1)]
        [InlineData(Keys.Up, Keys.Left, 1)]
        [InlineData(Keys.Down, Keys.Left, -1)]
        [InlineData(Keys.Down, Keys.Right, 1)]
        public void DrivingWhileSteeringTurnsTheBodyAndTheWheels(Keys drive, Keys steer, int turn)
        {
            WithGame((game, keys) =>
            {
                Roover player = Start(game);

                Hold(game, keys, 20, drive, steer);
                // Reversing flips the turn, so Down with Left turns the same way as Up with Right.
                Assert.Equal(turn, Math.Sign(player.rotation.Y));
                // Middle wheels 1 and 4 follow the body's heading exactly.
                Assert.Equal(player.rotation.Y, player.children[1].rotation.Y);
                Assert.Equal(player.rotation.Y, player.children[4].rotation.Y);
            });
        }

        [Fact]
        public void EscapeEndsTheGame()
        {
            WithGame((game, keys) =>
            {
                keys.Add(Keys.Escape);
                // Run returns only once the game exits, so the test passes by returning; a game
                // that ignores Escape trips WithGame's one-minute wait.
                game.Run();
            });
        }
    }
}
