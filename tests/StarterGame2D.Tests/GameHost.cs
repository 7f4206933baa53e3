using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using ExtensionLib.GameScene;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Runs the game through Game.Main on a thread of its own, with the objects of the common levels registered as
    /// the levels would hold them. A test is a coroutine run inside the game's updates: `yield return null` waits
    /// one frame (1/60 s of game time), `yield return` of another IEnumerator runs it to its end.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// One frame of game time, about 0.0167 s; Tick passes it as dt, so one Tick advances the
        /// objects as much as one update does.
        /// </summary>
        public const float FrameTime = 1.0f / 60.0f;

        /// <summary>
        /// Serializes Run, so only one test coroutine is ever held in _current at a time.
        /// </summary>
        private static readonly object _lock = new object();
        private static Thread _thread;
        private static IEnumerator _current;
        private static ExceptionDispatchInfo _failure;
        private static ManualResetEventSlim _done;
        /// <summary>
        /// Created up front and set only once, by the driver's first tick, so every later Run finds
        /// it already set.
        /// </summary>
        private static ManualResetEventSlim _started = new ManualResetEventSlim();
        /// <summary>
        /// GameHost.Tick called from a test step ticks the process list again, and that reaches the
        /// driver inside its own MoveNext; this flag makes that nested call return without stepping
        /// the same enumerator twice.
        /// </summary>
        private static bool _inStep;

        /// <summary>The scene on top of the stack at the game's first update.</summary>
        public static GameScene FirstScene { get; private set; }

        public static StarterGame2D.Game Game
        {
            get { return StarterGame2D.Game.Instance; }
        }

        public static GameSceneStack Stack
        {
            // The game field is read on every access, so a stack replaced by the game is always
            // the one returned; before the game starts there is no instance to read it from.
            get { return (GameSceneStack)typeof(StarterGame2D.Game).GetField("m_SceneStack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game); }
        }

        public static List<GameScene> Scenes
        {
            get { return (List<GameScene>)typeof(GameSceneStack).GetField("m_SceneList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Stack); }
        }

        public static GameScene Top
        {
            // The last element of the list is the top of the stack; null when the stack is empty.
            get { return Scenes.Count > 0 ? Scenes[Scenes.Count - 1] : null; }
        }

        /// <summary>
        /// Runs the coroutine inside the game's updates and waits for its end; its failure fails the test.
        /// </summary>
        public static void Run(IEnumerator test, int timeoutSeconds = 120)
        {
            lock (_lock)
            {
                _Start();
                // _failure and _done are reset before _current is set, because the game thread
                // starts stepping as soon as it sees _current and then signals whatever _done
                // holds.
                _failure = null;
                _done = new ManualResetEventSlim();
                _current = _Flatten(test);
                if (!_done.Wait(TimeSpan.FromSeconds(timeoutSeconds)))
                {
                    // Clearing _current stops the driver from taking further steps, so the next
                    // Run starts from a free driver.
                    _current = null;
                    throw new TimeoutException("the test did not end within " + timeoutSeconds + " s");
                }
                if (_failure != null)
                {
                    // Rethrows on the test thread with the stack trace from inside the game.
                    _failure.Throw();
                }
            }
        }

        /// <summary>Waits until the condition holds, at most maxFrames frames.</summary>
        public static IEnumerator Until(Func<bool> condition, int maxFrames = 1200, string what = "condition")
        {
            // The condition is checked before each frame, so one that already holds costs no
            // frame; with maxFrames 10 it is checked up to 11 times and throws after 10 frames,
            // and the default 1200 is 20 s of game time.
            for (int i = 0; !condition(); i++)
            {
                if (i >= maxFrames)
                {
                    throw new TimeoutException(what + " not reached in " + maxFrames + " frames");
                }
                yield return null;
            }
        }

        public static IEnumerator Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Presses the keys now, as the keyboard would; the game's next update sees them released.
        /// </summary>
        public static void Press(params Keys[] keys)
        {
            // Only this one state is fed to the input manager; the game's own poll in its next
            // update replaces it.
            InputManager.Instance.ProcessInput(new KeyboardState(keys), new GamePadState());
        }

        /// <summary>
        /// Ticks the objects once with this move, as the engine does with the player's move.
        /// </summary>
        public static void Tick(Move move)
        {
            // Every tick object runs, the driver included; _inStep keeps the driver from stepping
            // the test again inside this call.
            ProcessList.Instance.Tick(move, FrameTime);
        }

        public static Move MoveOf(float stickX, float stickY, params int[] buttons)
        {
            Move move = new Move();
            move.Sticks[0].X = stickX;
            move.Sticks[0].Y = stickY;
            foreach (int button in buttons)
            {
                // A button index outside the move's buttons throws; the tests pass 0 for A.
                move.Buttons[button].Pushed = true;
            }
            return move;
        }

        /// <summary>
        /// Clears the scene stack (the active scenes exit, dropping their input, and are cleaned up), closes the
        /// dialogs and, once they are closed, pushes this scene; waits until it runs.
        /// </summary>
        public static IEnumerator StartScene(GameScene scene)
        {
            List<GameScene> exiting = (List<GameScene>)typeof(GameSceneStack).GetField("m_ExitingSceneList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Stack);
            // Copies are iterated because Exit and Cleanup may change the lists; only active
            // scenes are exited, so none is exited twice.
            foreach (GameScene old in Scenes.ToArray())
            {
                if (old.IsActive())
                {
                    old.Exit();
                    old.Cleanup();
                }
            }
            foreach (GameScene old in exiting.ToArray())
            {
                if (old.IsActive())
                {
                    old.Exit();
                    old.Cleanup();
                }
            }
            // Both lists are emptied so that no scene of the game stays on the stack, not even one
            // still exiting.
            Scenes.Clear();
            exiting.Clear();
            // close the dialogs, again each frame until all stay closed
            for (int frame = 0; !_AllDialogsClosed(); frame++)
            {
                // 120 frames is 2 s of game time; dialogs can take several frames to close, and
                // something may reopen them, so closing is repeated until a whole check finds them
                // all closed.
                if (frame >= 120)
                {
                    throw new TimeoutException("the dialogs did not close");
                }
                Profile.CurrentProfileUI.Hide();
                Utility.ButtonGuideUI.Hide();
                for (int type = 0; type < (int)DialogTypes.MAX; type++)
                {
                    DialogSystem.CloseDialog((DialogTypes)type, Vector2.Zero);
                }
                yield return null;
            }
            // The scene is pushed only once no dialog is left open from the scenes before.
            Stack.Push(scene);
            // The new scene must turn active within 10 frames.
            yield return Until(() => scene.IsActive(), 10, "scene start");
        }

        public static T2DStaticSprite Sprite(string name, Vector2 size)
        {
            T2DStaticSprite sprite = new T2DStaticSprite();
            sprite.Name = name;
            sprite.Size = size;
            return sprite;
        }

        private static bool _AllDialogsClosed()
        {
            for (int type = 0; type < (int)DialogTypes.MAX; type++)
            {
                if (!DialogSystem.IsDialogClosed((DialogTypes)type))
                {
                    return false;
                }
            }
            return true;
        }

        private static void _Start()
        {
            // The game thread is started at most once per process; later calls only wait on
            // _started, which is then already set.
            if (_thread != null)
            {
                if (!_started.Wait(TimeSpan.FromSeconds(60)))
                {
                    throw new TimeoutException("the game did not start");
                }
                return;
            }

            _thread = new Thread(() =>
            {
                // The objects are registered before Game.Main, so the game's code finds them by
                // name from its first lookup.
                _RegisterCommonLevelObjects();
                StarterGame2D.Game.Main();
            });
            // A background thread does not keep the test process alive while Game.Main is still
            // running.
            _thread.IsBackground = true;
            _thread.Start();
            if (!_started.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("the game did not start");
            }
        }

        /// <summary>
        /// What the levels GeneralResource and SceneTransition hold and the game's code finds by name: the camera,
        /// the screen transition sprites and the nine pieces of each dialog frame.
        /// </summary>
        private static void _RegisterCommonLevelObjects()
        {
            T2DSceneCamera camera = new T2DSceneCamera();
            camera.Name = "Camera";
            TorqueObjectDatabase.Instance.Register(camera);

            T2DStaticSprite fadeBG = Sprite("fadeBG", new Vector2(1280, 720));
            fadeBG.Components.AddComponent(new TransitionFadeComponent());
            TorqueObjectDatabase.Instance.Register(fadeBG);

            T2DStaticSprite stickIcon = Sprite("stickIcon", new Vector2(64, 64));
            stickIcon.Components.AddComponent(new TransitionSpinComponent());
            TorqueObjectDatabase.Instance.Register(stickIcon);

            T2DStaticSprite cursor = Sprite("menuCursor", new Vector2(16, 16));
            // A template only; FontMenuComponent receives it as CursorTemplate.
            cursor.IsTemplate = true;
            TorqueObjectDatabase.Instance.Register(cursor);

            foreach (string frame in new string[] { "frame", "menu", "buttonGuide" })
            {
                for (int part = 0; part < (int)DialogFrameParts.MAX; part++)
                {
                    // The name is the frame name followed by the part name, so CC of "menu"
                    // becomes "menuCC".
                    T2DStaticSprite piece = Sprite(frame + ((DialogFrameParts)part).ToString(), new Vector2(8, 8));
                    piece.IsTemplate = true;
                    // Only the CC piece of each frame carries the text; "menu" gets a
                    // FontMenuComponent with the cursor, the other two frames get plain text.
                    if (part == (int)DialogFrameParts.CC)
                    {
                        SpriteFontComponent text;
                        if (frame == "menu")
                        {
                            FontMenuComponent menu = new FontMenuComponent();
                            menu.CursorTemplate = cursor;
                            menu.CursorHeight = 28;
                            menu.TransitionTime = 0.1f;
                            text = menu;
                            piece.Components.AddComponent(menu);
                            piece.Components.AddComponent(new DialogCursorComponent());
                        }
                        else
                        {
                            text = new SpriteFontComponent();
                            piece.Components.AddComponent(text);
                        }
                        text.FontPath = "Fonts/TestFont";
                        text.Text = "";
                    }
                    TorqueObjectDatabase.Instance.Register(piece);
                }
            }

            // Registered last; its component adds itself to the tick callbacks when registered, so
            // the test steps once all the other objects exist.
            T2DSceneObject driver = new T2DSceneObject();
            driver.Name = "testDriver";
            driver.Components.AddComponent(new DriverComponent());
            TorqueObjectDatabase.Instance.Register(driver);
        }

        /// <summary>
        /// Runs the nested coroutines depth first as one sequence. Entering or finishing a child
        /// costs no frame, only a yield of something else does, so an empty child takes zero
        /// frames. Exceptions from any level come out of this MoveNext.
        /// </summary>
        private static IEnumerator _Flatten(IEnumerator root)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                }
                else if (top.Current is IEnumerator)
                {
                    stack.Push((IEnumerator)top.Current);
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Advances the running test by one step each tick of the game.
        /// </summary>
        private class DriverComponent : TorqueComponent, ITickObject
        {
            protected override bool _OnRegister(TorqueObject owner)
            {
                ProcessList.Instance.AddTickCallback(owner, this);
                return base._OnRegister(owner);
            }

            public void ProcessTick(Move move, float dt)
            {
                // The first tick records the top scene and tells Run that the game is ticking.
                if (FirstScene == null)
                {
                    FirstScene = Top;
                    _started.Set();
                }
                // _current is read only once here, because the test thread may clear it on a
                // timeout.
                IEnumerator test = _current;
                if (test == null || _inStep)
                {
                    return;
                }
                _inStep = true;
                try
                {
                    // One step per tick; the end of the coroutine releases Run.
                    if (!test.MoveNext())
                    {
                        _current = null;
                        _done.Set();
                    }
                }
                catch (Exception ex)
                {
                    // No step is taken after a failure; Run rethrows the captured exception.
                    _current = null;
                    _failure = ExceptionDispatchInfo.Capture(ex);
                    _done.Set();
                }
                finally
                {
                    _inStep = false;
                }
            }

            public void InterpolateTick(float k)
            {
            }
        }
    }

    /// <summary>
    /// A scene that does nothing: it holds the top of the stack so that no scene of the game runs.
    /// </summary>
    public class IdleScene : GameScene
    {
        protected override bool DoInitialize()
        {
            // Initializing always succeeds, so the scene becomes active without loading anything.
            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
        }

        protected override void DoCleanup()
        {
        }
    }
}
