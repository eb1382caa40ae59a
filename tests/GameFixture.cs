using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using AlembicTest;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alembic.Tests
{
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    // One AlembicGame for the whole run, as Program makes it (MonoGame allows one Game per process).
    // It lives on a thread of its own: MonoGame's graphics calls must come from the thread that made the game.
    public class GameFixture : IDisposable
    {
        /// <summary>
        /// 1/60 s in whole ticks: 10,000,000 / 60 = 166,666.
        /// </summary>
        private static readonly TimeSpan Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        /// <summary>
        /// Every game call goes through this queue and runs in order on the single worker thread.
        /// </summary>
        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private TimeSpan total;
        internal AlembicGame Game;
        internal List<DrawableGameComponent> FirstShown;
        internal ScriptedDevice Pad = new ScriptedDevice();

        public GameFixture()
        {
            // the game writes highscores.alc and its log into the working directory
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("alembic").FullName);
            // A background thread, so it does not keep the test process alive after the run.
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            Run(() =>
            {
                Game = new AlembicGame();
                // One frame lets the game build its opening screens; FirstShown records which were
                // live.
                Game.RunOneFrame();
                FirstShown = Game.Components.OfType<DrawableGameComponent>().Where(c => c.Visible && c.Enabled).ToList();
                // the player's hands: every screen made from now on reads the scripted device
                Set(Game, "controllingControlDevice", Pad);
            });
        }

        /// <summary>
        /// Blocks until the action has run on the game thread. Any exception is rethrown here with
        /// its original stack trace.
        /// </summary>
        public void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    // Everything is caught so one failing test does not kill the worker thread for
                    // the rest.
                    try { action(); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        // Hides and stops every screen a test left behind, with its fade, and lets go of every button.
        internal void Reset()
        {
            foreach (DrawableGameComponent c in Game.Components.OfType<DrawableGameComponent>())
            {
                c.Enabled = false;
                c.Visible = false;
            }
            // Clearing the fader keeps a fade started by one test from finishing in the next.
            Set(Game, "fader", null);
            Pad.Release();
        }

        // Runs the game's own frame update (fader, jukebox, every enabled component) for this much game time.
        internal void Step(double seconds = 0, double frame = 0)
        {
            // DoUpdate is non-public. If it is renamed, GetMethod returns null and Invoke throws.
            MethodInfo update = typeof(Game).GetMethod("DoUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
            Frames(t => update.Invoke(Game, new object[] { t }), seconds, frame);
        }

        // Calls one screen's or part's own Update, frame by frame, for this much game time.
        internal void Frames(Action<GameTime> update, double seconds = 0, double frame = 0)
        {
            // A frame of 0 means the 1/60 s step.
            TimeSpan step = frame > 0 ? TimeSpan.FromSeconds(frame) : Frame;
            // Always runs at least one frame, so 0 seconds gives one. 0.1 s at 166,666 ticks per
            // frame leaves 0.0000004 s after six frames, so it runs seven.
            do
            {
                // Game time only grows, across all tests, never going back to zero.
                total += step;
                update(new GameTime(total, step));
                seconds -= step.TotalSeconds;
            } while (seconds > 0);
        }

        // Holds a button for one frame, then lets go and waits a little over the control delay.
        internal void Press(Action<ScriptedDevice> button, ScriptedDevice device = null)
        {
            device = device ?? Pad;
            button(device);
            Step();
            device.Release();
            // 0.15 s is longer than this device's 120 ms control delay.
            Step(0.15);
        }

        internal T Shown<T>() where T : DrawableGameComponent
        {
            // Throws unless exactly one screen of this type is both visible and enabled.
            return Game.Components.OfType<T>().Single(c => c.Visible && c.Enabled);
        }

        internal SpriteBatch Batch { get { return Game.spriteBatch; } }

        internal static T Get<T>(object o, string field)
        {
            return (T)Find(o.GetType(), field).GetValue(o);
        }

        internal static void Set(object o, string field, object value)
        {
            Find(o.GetType(), field).SetValue(o, value);
        }

        /// <summary>
        /// Walks up through base types, because GetField on a derived type does not return private
        /// fields of its bases. Returns null if no class has the field.
        /// </summary>
        private static FieldInfo Find(Type t, string field)
        {
            FieldInfo f = null;
            for (; f == null && t != null; t = t.BaseType)
                f = t.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            return f;
        }

        public void Dispose()
        {
            // The game is disposed on its own thread. CompleteAdding then ends the worker's loop.
            Run(() => Game.Dispose());
            work.CompleteAdding();
        }
    }

    // The test's stand-in for the player's hands: the buttons a test holds down.
    public class ScriptedDevice : IControlDevice
    {
        /// <summary>
        /// Each button stays down until Release or until a test sets it false.
        /// </summary>
        public bool Select, Pause, Restock, Up, Down, Left, Right;

        public void Release() { Select = Pause = Restock = Up = Down = Left = Right = false; }
        public override bool IsPauseButtonUp() { return !Pause; }
        public override bool IsPauseButtonDown() { return Pause; }
        public override bool IsSelectButtonUp() { return !Select; }
        public override bool IsSelectButtonDown() { return Select; }
        public override bool IsRestockButtonUp() { return !Restock; }
        public override bool IsRestockButtonDown() { return Restock; }
        public override bool IsRightButtonDown() { return Right; }
        public override bool IsLeftButtonDown() { return Left; }
        public override bool IsDownButtonDown() { return Down; }
        public override bool IsUpButtonDown() { return Up; }
        public override void DrawPause(SpriteBatch spriteBatch, Vector2 position) { }
        public override void DrawSelect(SpriteBatch spriteBatch, Vector2 position) { }
        public override void DrawRestock(SpriteBatch spriteBatch, Vector2 position) { }
        public override void DrawDirections(SpriteBatch spriteBatch, Vector2 position) { }
        /// <summary>
        /// Zero widths lay out hint rows as though there were no button icons.
        /// </summary>
        public override int PauseWidth() { return 0; }
        public override int SelectWidth() { return 0; }
        public override int RestockWidth() { return 0; }
        public override int DirectionsWidth() { return 0; }
        public override int DirectionsHeight() { return 0; }
        public override string ControlDeviceName() { return "Scripted"; }
        public override int getControlDelay() { return 120; }
    }
}
