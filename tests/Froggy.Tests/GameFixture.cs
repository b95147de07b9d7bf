using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Froggy.Android;
using Froggy.Android.Entities;
using Froggy.Android.Entities.Components;
using Froggy.Android.Screens;
using Froggy.Android.Screens.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.Screens;
using Xunit;

namespace Froggy.Tests
{
    /// <summary>FroggyGame whose frames the tests step with a fixed time (the window and GL context are real).</summary>
    public class TestGame : FroggyGame
    {
        /// <summary>
        /// Sum of every elapsed passed to Frame, so TotalGameTime grows by exactly FrameTime per
        /// stepped frame.
        /// </summary>
        private TimeSpan _total;

        public void Frame(TimeSpan elapsed, bool draw)
        {
            _total += elapsed;
            var gameTime = new GameTime(_total, elapsed);
            Update(gameTime);
            if (draw)
                Draw(gameTime);
        }
    }

    /// <summary>One game for all tests, run on a thread of its own (the GL context belongs to it).</summary>
    public sealed class GameFixture : IDisposable
    {
        /// <summary>
        /// 1/60 s: Step(seconds) runs about seconds × 60 frames.
        /// </summary>
        public static readonly TimeSpan FrameTime = TimeSpan.FromSeconds(1 / 60.0);

        /// <summary>
        /// Every call that touches Game is queued here and run in order on the game thread.
        /// </summary>
        private readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public GameFixture()
        {
            // A fresh folder for the saved settings and scores, before FroggyGame's UserData is made.
            DataHome = Path.Combine(Path.GetTempPath(), "froggy-tests-" + Guid.NewGuid().ToString("N"));
            // Set before the game thread starts, so the TestGame built there already sees it.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            _thread = new Thread(() =>
            {
                // Ends only when Dispose calls CompleteAdding.
                foreach (var action in _work.GetConsumingEnumerable())
                    action();
            });
            _thread.Start();
            Run(() =>
            {
                Game = new TestGame();
                // One frame here initializes the game and loads its content before any test runs.
                Game.RunOneFrame();
            });
        }

        public string DataHome { get; }

        public TestGame Game { get; private set; }

        public T Run<T>(Func<T> func)
        {
            // A nested call already on the game thread runs inline. Queuing it would deadlock,
            // since only this thread can run the queued work.
            if (Thread.CurrentThread == _thread)
                return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        public void Run(Action action) => Run(() => { action(); return 0; });

        public T Screen<T>() where T : Screen => Run(() => Game.ScreenComponent.FindScreen<T>());

        /// <summary>Draw holds no game logic and takes 20-120 ms a frame under software GL: every tenth frame is drawn.</summary>
        public const int DrawEvery = 10;

        private int _frames;

        /// <summary>
        /// _frames counts across all tests sharing the fixture. Frames 10, 20, 30… are drawn, so
        /// Step(1) draws about six times.
        /// </summary>
        private void Frame() => Game.Frame(FrameTime, ++_frames % DrawEvery == 0);

        /// <summary>Runs the game for the given time, frame by frame.</summary>
        public void Step(double seconds) => StepUntil(() => false, seconds);

        /// <summary>Runs frames until the condition holds (checked on the game thread after each frame); false if time ran out.</summary>
        public bool StepUntil(Func<bool> done, double maxSeconds) => Run(() =>
        {
            // A maxSeconds of zero or less runs no frame and returns false without checking done.
            for (var t = 0.0; t < maxSeconds; t += FrameTime.TotalSeconds)
            {
                Frame();
                // Checked only after a frame, so even a condition that already holds costs one
                // frame.
                if (done())
                    return true;
            }
            return false;
        });

        /// <summary>Shows one screen, as the game's transitions do (reset, show), with the others hidden.</summary>
        public T Open<T>(double seconds = 2) where T : ExtendedScreen
        {
            var screen = Run(() =>
            {
                HideAll();
                var target = Game.ScreenComponent.FindScreen<T>();
                target.Reset();
                target.Show();
                target.EnableUserInput = true;
                return target;
            });
            // The screen is stepped (2 s by default) so its showing has run before the test acts
            // on it.
            Step(seconds);
            return screen;
        }

        /// <summary>
        /// The screens are listed by hand. One missing here stays shown under whatever Open shows.
        /// </summary>
        public void HideAll() => Run(() =>
        {
            Game.ScreenComponent.FindScreen<MainMenuScreen>().Hide();
            Game.ScreenComponent.FindScreen<LevelPickerScreen>().Hide();
            Game.ScreenComponent.FindScreen<SettingsScreen>().Hide();
            Game.ScreenComponent.FindScreen<InGameScreen>().Hide();
            Game.ScreenComponent.FindScreen<PuzzlePickerScreen>().Hide();
            Game.ScreenComponent.FindScreen<PuzzleGame>().Hide();
        });

        /// <summary>A click as MouseSystem runs it: the listener asks for its action, the next frame runs it.</summary>
        public void Click(Entity entity)
        {
            Run(() => entity.GetFirstComponent<MouseListenerComponent>().RequestRunAction = true);
            // One frame, in which MouseSystem runs the requested action.
            Step(FrameTime.TotalSeconds);
        }

        /// <summary>Holds the left button over the entity's sprite, then lets go: the mouse state UserInputComponent hands MouseSystem.</summary>
        public void Press(Entity entity, double seconds) => Run(() =>
        {
            var center = entity.GetFirstComponent<SpriteComponent>().BoundingBox.Center;
            var input = Game.UserInputComponent;
            // 0.5 s gives 30 pressed frames and then one released frame, 31 in all.
            var frames = (int)Math.Round(seconds / FrameTime.TotalSeconds);
            for (var i = 0; i <= frames; i++)
            {
                var button = i < frames ? ButtonState.Pressed : ButtonState.Released;
                input.MouseState = new MouseState((int)center.X, (int)center.Y, 0, button, ButtonState.Released,
                    ButtonState.Released, ButtonState.Released, ButtonState.Released);
                Frame();
            }
        });

        /// <summary>Holds a finger on the entity's sprite, then lifts it: the touches UserInputComponent hands TouchSystem (window pixels).</summary>
        public void Touch(Entity entity, double seconds) => Run(() =>
        {
            var box = Game.GraphicsDevice.Viewport.Bounds;
            // BoundingBox is in the 1280-wide virtual space. It is scaled by viewport width / 1280
            // and offset to window pixels. With a viewport 640 wide at the origin, (640, 400)
            // becomes (320, 200).
            var center = box.Location.ToVector2() + entity.GetFirstComponent<SpriteComponent>().BoundingBox.Center * box.Width / 1280f;
            var frames = (int)Math.Round(seconds / FrameTime.TotalSeconds);
            // For 0.5 s that is 30 frames: Pressed at 0, Moved at 1–29, Released at 30, and an
            // empty collection at 31 so no touch lingers. With 0 frames no Released is ever sent.
            for (var i = 0; i <= frames + 1; i++)
            {
                var state = i == 0 ? TouchLocationState.Pressed : i < frames ? TouchLocationState.Moved : TouchLocationState.Released;
                Game.UserInputComponent.TouchState = i > frames ? new TouchCollection() : new TouchCollection(new[] { new TouchLocation(1, state, center) });
                Frame();
            }
        });

        /// <summary>What the draw call puts on a 1280x800 target, the virtual screen's size.</summary>
        public Color[] Render(Action<GameTime> draw) => Run(() =>
        {
            var device = Game.GraphicsDevice;
            var viewport = device.Viewport;
            using var target = new RenderTarget2D(device, 1280, 800);
            device.SetRenderTarget(target);
            // Cleared to transparent, so counting pixels with A > 0 counts only what draw put
            // there.
            device.Clear(Color.Transparent);
            draw(new GameTime(TimeSpan.FromSeconds(1), FrameTime));
            // Going back to the back buffer resets the viewport, so the game's own viewport is put
            // back.
            device.SetRenderTarget(null);
            device.Viewport = viewport;
            var pixels = new Color[1280 * 800];
            target.GetData(pixels);
            return pixels;
        });

        public void Dispose()
        {
            // Disposed on the thread that owns the GL context, before the queue is closed and the
            // thread joined.
            Run(() => Game.Dispose());
            _work.CompleteAdding();
            _thread.Join();
        }
    }

    /// <summary>
    /// xUnit runs the classes of one collection one after another, all sharing this one
    /// GameFixture.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
