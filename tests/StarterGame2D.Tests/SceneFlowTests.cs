/*
 * Runs the game's scenes through GameHost and checks the flow between them. ProbeScene records its
 * states, initializations, cleanups and A presses. One test covers pushing and popping over it and
 * which scene gets keys; another checks that logos advance by their timer or a key, and another
 * that each test-menu entry reaches its scene. Each test goes through RunThenIdle: Guarded steps
 * the test and the coroutines it yields and captures the first exception, Idle then leaves a
 * do-nothing scene with dialogs closed and global flags reset, and the failure is rethrown once
 * GameHost.Run returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExtensionLib.GameScene;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using StarterGame2D.Profile;
using StarterGame2D.Scenes;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// The scene stack, GameScene's states and input, the logos and the test menu.
    /// </summary>
    public class SceneFlowTests
    {
        [Fact]
        public void CoveredSceneIsCleanedUpAndComesBackAndOnlyTheTopSceneGetsKeys()
        {
            RunThenIdle(CoverAndUncover());
        }

        private IEnumerator CoverAndUncover()
        {
            ProbeScene a = new ProbeScene();
            yield return GameHost.StartScene(a);
            yield return UntilState(a, GameSceneState.Update);
            // A fresh scene goes through FadeIn to Update.
            Assert.Equal(new[] { GameSceneState.FadeIn, GameSceneState.Update }, a.States);
            // Z is the key that reaches OnAButton, so one press counts one A press.
            GameHost.Press(Keys.Z);
            Assert.Equal(1, a.APresses);
            yield return null;

            ProbeScene b = new ProbeScene();
            // Pushing b puts a into FadeOut at once.
            GameHost.Stack.Push(b);
            Assert.Equal(GameSceneState.FadeOut, State(a));
            GameHost.Press(Keys.Z);                                   // a is fading out: nobody gets it
            // Waits up to 10 frames for b to become active.
            yield return GameHost.Until(() => b.IsActive(), 10, "b starts");
            // Covered, a runs DoCleanup once and goes to Inactive, but stays on the stack below b.
            Assert.Equal(new[] { GameSceneState.FadeIn, GameSceneState.Update, GameSceneState.FadeOut, GameSceneState.Disposable, GameSceneState.Inactive }, a.States);
            Assert.Equal(1, a.Cleanups);
            Assert.Equal(new GameScene[] { a, b }, GameHost.Scenes);
            GameHost.Press(Keys.Z);                                   // b is fading in: nobody gets it
            yield return UntilState(b, GameSceneState.Update);
            // Only the top scene in Update gets the key: b's count rises and a's stays at 1.
            GameHost.Press(Keys.Z);
            Assert.Equal(1, b.APresses);
            Assert.Equal(1, a.APresses);
            yield return null;

            // Popping fades b out and brings a back.
            GameHost.Stack.Pop();
            Assert.Equal(GameSceneState.FadeOut, State(b));
            GameHost.Press(Keys.Z);                                   // b is fading out: nobody gets it
            yield return GameHost.Until(() => a.IsActive(), 10, "a starts again");
            Assert.Equal(GameSceneState.Inactive, State(b));
            Assert.Equal(1, b.Cleanups);
            // Coming back runs a's DoInitialize a second time.
            Assert.Equal(2, a.Initializes);
            yield return UntilState(a, GameSceneState.Update);
            GameHost.Press(Keys.Z);
            Assert.Equal(2, a.APresses);
            Assert.Equal(1, b.APresses);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LogosGoOnToTheTitleByTimerOrByAAndStart(bool press)
        {
            RunThenIdle(Logos(press));
        }

        private IEnumerator Logos(bool press)
        {
            yield return GameHost.StartScene(new InitialScene());
            yield return GameHost.Until(() => GameHost.Top is CompanyLogoScene, 600, "company logo");
            GameScene company = GameHost.Top;
            // Z advances the company logo and Enter the Torque logo when keys are pressed.
            yield return LogoShown(company, @"data\levels\CompanyLogo.txscene", press ? Keys.Z : Keys.None);
            Assert.IsType<TorqueLogoScene>(GameHost.Top);
            GameScene torque = GameHost.Top;
            yield return UntilState(torque, GameSceneState.Update, 600);
            // The company logo's level is unloaded by the time the Torque logo is in Update.
            Assert.DoesNotContain(@"data\levels\CompanyLogo.txscene", GameHost.Game.SceneLoader.LoadedScenes);
            yield return LogoShown(torque, @"data\levels\TorqueLogo.txscene", press ? Keys.Enter : Keys.None);
            Assert.IsType<TitleScene>(GameHost.Top);
            yield return GameHost.Until(() => GameHost.Top.IsActive(), 600, "title");
        }

        /// <summary>
        /// Waits until the logo shows, then presses the key (the logo goes on at once) or waits for its 4 s timer.
        /// </summary>
        private IEnumerator LogoShown(GameScene logo, string level, Keys key)
        {
            // Up to 600 frames for the logo to reach Update, and its level must be loaded by then.
            yield return UntilState(logo, GameSceneState.Update, 600);
            Assert.Contains(level, GameHost.Game.SceneLoader.LoadedScenes);
            if (key != Keys.None)
            {
                GameHost.Press(key);
                // A key moves past the logo in the same call, before any frame passes.
                Assert.NotSame(logo, GameHost.Top);
                yield break;
            }
            int frames = 0;
            // Without a key, counts the frames the logo stays on top.
            for (; GameHost.Top == logo; frames++)
            {
                yield return null;
            }
            // A window around 240 frames covers the 4 s timer.
            Assert.InRange(frames, 238, 243);
        }

        /// <summary>
        /// Each key sequence on the test menu leads to one scene type; Up then Enter goes to
        /// InitialScene.
        /// </summary>
        [Theory]
        [InlineData("Enter", typeof(ScenarioScene))]
        [InlineData("Left,Down,Z", typeof(BattleScene))]
        [InlineData("Down,Down,Z", typeof(TitleScene))]
        [InlineData("Right,Up,Z", typeof(WorldMapScene))]
        [InlineData("Up,Enter", typeof(InitialScene))]
        public void TestMenuEntryReachesItsScene(string keys, Type scene)
        {
            RunThenIdle(TestMenu(keys.Split(','), scene));
        }

        private IEnumerator TestMenu(string[] keys, Type scene)
        {
            TestSelectionScene menu = new TestSelectionScene();
            yield return GameHost.StartScene(menu);
            foreach (string key in keys)
            {
                // Key names are parsed into Keys, with one frame between presses.
                GameHost.Press((Keys)Enum.Parse(typeof(Keys), key));
                yield return null;
            }
            // the scenario and battle scenes need the objects of their levels: checked when pushed, not started
            yield return GameHost.Until(() => !(GameHost.Top == menu || GameHost.Top is ScenarioTestScene || GameHost.Top is BattleTestScene), 10, "a scene");
            Assert.IsType(scene, GameHost.Top);
            // InitialScene replaces the whole stack; every other entry is pushed over the menu.
            if (scene == typeof(InitialScene))
            {
                Assert.Single(GameHost.Scenes);
            }
            else
            {
                Assert.Equal(new GameScene[] { menu, GameHost.Top }, GameHost.Scenes);
            }
            if (scene != typeof(ScenarioScene) && scene != typeof(BattleScene))
            {
                yield return GameHost.Until(() => GameHost.Top.IsActive(), 10, "start of " + scene.Name);
            }
            // Once covered, the menu is no longer active.
            Assert.False(menu.IsActive());
        }

        #region Helpers

        /// <summary>
        /// A scene that records its states, initializations, cleanups and A presses; fades take 3 frames.
        /// </summary>
        internal class ProbeScene : GameScene
        {
            public List<GameSceneState> States = new List<GameSceneState>();
            public int Initializes;
            public int Cleanups;
            public int APresses;
            private int _fadeFrames;

            public ProbeScene()
            {
                m_FadeInFunction = Fade;
                m_FadeOutFunction = Fade;
            }

            private bool Fade(GameTime gameTime)
            {
                return ++_fadeFrames % 3 == 0;
            }

            protected override bool DoInitialize()
            {
                // Counted on every initialize, including the one when the scene is uncovered.
                Initializes++;
                return true;
            }

            protected override void DoUpdate(GameTime gameTime)
            {
            }

            protected override void DoCleanup()
            {
                Cleanups++;
            }

            protected override void DoStateChange(GameSceneState newState, GameSceneState oldState)
            {
                // Records only the new state of each change, in order.
                States.Add(newState);
            }

            protected override void OnAButton(float val)
            {
                // Only values above zero count, so a release is not counted as a press.
                if (val > 0)
                {
                    APresses++;
                }
            }
        }

        /// <summary>
        /// Runs the test, then (in the same frame, even when the test fails, before a scene it pushed can start)
        /// leaves the game on a scene that does nothing, with no dialog open and the global flags as at start.
        /// </summary>
        internal static void RunThenIdle(IEnumerator test)
        {
            // The test and Idle share one GameHost.Run, so Idle runs even after a failure.
            // ExceptionDispatchInfo rethrows the failure afterwards with its original stack trace.
            ExceptionDispatchInfo failure = null;
            GameHost.Run(Then(Guarded(test, ex => failure = ExceptionDispatchInfo.Capture(ex)), Idle()));
            if (failure != null)
            {
                failure.Throw();
            }
        }

        /// <summary>
        /// Yields the two coroutines in order as single items, leaving their stepping to what runs
        /// Then.
        /// </summary>
        private static IEnumerator Then(IEnumerator first, IEnumerator second)
        {
            yield return first;
            yield return second;
        }

        /// <summary>
        /// Runs the coroutine (and those it yields) to its end or its first exception, which goes to failed.
        /// </summary>
        private static IEnumerator Guarded(IEnumerator test, Action<Exception> failed)
        {
            // An explicit stack of nested coroutines. A yielded IEnumerator is pushed and stepped
            // next, without a frame passing, and a finished one is popped so its parent resumes.
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(test);
            while (stack.Count > 0)
            {
                bool more;
                try
                {
                    more = stack.Peek().MoveNext();
                }
                catch (Exception ex)
                {
                    // On an exception the whole chain stops without yielding, so Idle follows in
                    // the same frame.
                    failed(ex);
                    yield break;
                }
                if (!more)
                {
                    stack.Pop();
                }
                else if (stack.Peek().Current is IEnumerator)
                {
                    stack.Push((IEnumerator)stack.Peek().Current);
                }
                else
                {
                    // Any other yielded value, null or not, becomes one yield null: one frame.
                    yield return null;
                }
            }
        }

        private static IEnumerator Idle()
        {
            foreach (GameScene scene in GameHost.Scenes)
            {
                if (scene.IsActive())
                {
                    scene.Exit(); // takes its input map away
                }
            }
            // Starts a fresh ProbeScene only after the active scenes have exited.
            yield return GameHost.StartScene(new ProbeScene());
            // Closes every dialog type from 0 up to MAX.
            for (DialogTypes type = 0; type < DialogTypes.MAX; type++)
            {
                DialogSystem.CloseDialog(type, Vector2.Zero);
            }
            // Puts trial mode, the GUI device number and the current gamer back to their starting
            // values.
            Guide.IsTrialMode = true;
            GUICanvas.DeviceNumber = -1;
            CurrentProfileHandler.ClearCurrentGamer();
            // Twenty frames let the new scene and the closing dialogs settle.
            yield return GameHost.Frames(20);
        }

        internal static GameSceneState State(GameScene scene)
        {
            // Reads GameScene's private m_SceneState field.
            return (GameSceneState)typeof(GameScene).GetField("m_SceneState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene);
        }

        internal static IEnumerator UntilState(GameScene scene, GameSceneState state, int maxFrames = 60)
        {
            // Waits up to 60 frames by default; the scene type and state name the wait in its
            // timeout message.
            return GameHost.Until(() => State(scene) == state, maxFrames, scene.GetType().Name + " " + state);
        }

        /// <summary>The text of the dialog of this type, as last opened.</summary>
        internal static string DialogText(DialogTypes type)
        {
            object dialog = ((Array)typeof(DialogSystem).GetField("_dialogs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetValue((int)type);
            // Unlike Field.DialogText it does not check whether the dialog is closed, so it
            // returns the last text opened.
            return dialog == null ? null : ((SpriteFontComponent)dialog.GetType().GetField("TextComponent").GetValue(dialog)).Text;
        }

        internal static bool Shown(DialogTypes type)
        {
            // Shown means open and no longer transitioning.
            return DialogSystem.IsDialogOpen(type) && !DialogSystem.IsDialogTransitioning(type);
        }

        #endregion
    }
}
