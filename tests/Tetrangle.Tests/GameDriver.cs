using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tetrangle.Tests
{
    /// <summary>
    /// Runs the real Game1 a frame at a time. MonoGame binds itself to the first thread that
    /// uses it, so every test runs on one thread of its own. Keys are held in MonoGame's own
    /// keyboard list, which Keyboard.GetState, and so InputManager, reads each frame.
    /// </summary>
    sealed class GameDriver : IDisposable
    {
        /// <summary>
        /// Test bodies waiting to run on the single MonoGame thread.
        /// </summary>
        static readonly BlockingCollection<Action> s_Work = new BlockingCollection<Action>();

        static GameDriver()
        {
            // One background thread runs every queued test in turn, so MonoGame always sees the
            // same thread; IsBackground lets the process end while it waits.
            new Thread(() => { foreach (Action work in s_Work.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Blocks the calling xUnit thread until the test has run on the game thread, then rethrows
        /// its failure there.
        /// </summary>
        public static void Play(Action<GameDriver> test)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                s_Work.Add(() =>
                {
                    try
                    {
                        using (var driver = new GameDriver()) test(driver);
                    }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                // done is set in finally, so a failing test still releases this wait.
                done.Wait();
            }
            // Capture keeps the test's own stack trace when rethrowing.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public readonly Game1 Game;
        public bool Exited;
        readonly List<Keys> m_Keys;

        GameDriver()
        {
            Game = new Game1();
            Game.Exiting += (sender, args) => Exited = true;
            // The test keeps the list MonoGame reads keys from, so adding or removing a key is
            // what the game sees as held or released.
            m_Keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Clearing here stops keys held when an earlier test stopped from leaking into this
            // one.
            m_Keys.Clear();
            // One frame lets the first screen set itself up before the test looks at it.
            Game.RunOneFrame();
        }

        public void Dispose()
        {
            // No key stays held into the next test.
            m_Keys.Clear();
            Game.Dispose();
            // MonoGame closes OpenAL with its game but still takes it for open: let the next game open it again
            FieldInfo soundState = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            // Writes the enum's zero value back into the sound state.
            soundState.SetValue(null, Enum.ToObject(soundState.FieldType, 0));
        }

        public GameStateManager Manager
        {
            get { return (GameStateManager)Game.Services.GetService(typeof(GameStateManager)); }
        }

        public GameStates State
        {
            get { return Manager.m_CurrentState; }
        }

        public T Screen<T>(GameStates state) where T : GameState
        {
            return (T)Manager.GetState(state);
        }

        public void Frames(int count)
        {
            // Stops early once the game has exited, since there are no more frames to run.
            for (int i = 0; i < count && !Exited; i++) Game.RunOneFrame();
        }

        public void Press(params Keys[] keys)
        {
            // Each key is down one frame and up one frame, so a repeated key still counts as
            // separate presses.
            foreach (Keys key in keys)
            {
                m_Keys.Add(key);
                Frames(1);
                m_Keys.Remove(key);
                Frames(1);
            }
        }

        /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
        public void RunUntil(Func<bool> condition, int maxFrames = 1200)
        {
            // The condition is tested before each frame, so one already true costs no frames.
            for (int i = 0; !condition(); i++)
            {
                if (i >= maxFrames || Exited) throw new TimeoutException("condition not reached in " + maxFrames + " frames");
                Game.RunOneFrame();
            }
        }

        /// <summary>Holds a key down until the condition holds, then lets it go.</summary>
        public void Hold(Keys key, Func<bool> until, int maxFrames = 600)
        {
            m_Keys.Add(key);
            // The key is released even when RunUntil times out.
            try { RunUntil(until, maxFrames); }
            finally { m_Keys.Remove(key); }
            Frames(1);
        }

        public void Hold(Keys key, int frames)
        {
            m_Keys.Add(key);
            Frames(frames);
            m_Keys.Remove(key);
            Frames(1);
        }

        /// <summary>A field of the game's own objects, found up the class chain.</summary>
        public static T Get<T>(object owner, string name)
        {
            return (T)Field(owner, name).GetValue(owner);
        }

        public static void Set(object owner, string name, object value)
        {
            Field(owner, name).SetValue(owner, value);
        }

        static FieldInfo Field(object owner, string name)
        {
            // GetField on a type does not return private fields declared in its base classes, so
            // each base type is searched in turn.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null) return field;
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>From the title: Play Game, the given players, CPUs and time row, then Enter on the join screen.</summary>
        public PlayState StartMatch(int humans, int cpus, int timeColumn = 0)
        {
            // Enter twice leaves the title and opens Play Game. The human count starts at one, so
            // Right is pressed humans - 1 times.
            Press(Keys.Enter, Keys.Enter);
            for (int i = 1; i < humans; i++) Press(Keys.Right);
            Press(Keys.Enter);
            for (int i = 0; i < cpus; i++) Press(Keys.Right);
            Press(Keys.Enter);
            for (int i = 0; i < timeColumn; i++) Press(Keys.Right);
            Press(Keys.Enter, Keys.Enter);
            PlayState play = Screen<PlayState>(GameStates.Play);
            if (State != GameStates.Play) throw new InvalidOperationException("the match did not start");
            // The match counts as started only once the countdown is over.
            RunUntil(() => !Get<bool>(play, "m_CountDown"));
            return play;
        }
    }
}
