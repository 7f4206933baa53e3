/*
 * Tests the title scene as the player drives it. The static trial flag and controller number are
 * set, and the save file under local application data is deleted or written. OpenMenu then starts
 * the title, presses a key and waits for the expected menu text. Moves are ticked through GameHost
 * one at a time while the title must stay on top, and the test checks which scene follows. Other
 * tests check that X and Buy leave the game in trial, that a menu whose template has no transition
 * time moves its cursor at once, and that saving in trial shows a refusal and writes no file.
 * Private state is read by reflection.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using ExtensionLib.GameScene;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;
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
    /// The title and its menu, driven as the player does; the trial (unpaid) game and its purchase offers.
    /// </summary>
    public class TitleTests
    {
        /// <summary>
        /// The tests delete this file before and after they use it, so a file written by one test
        /// does not change the menu another test sees.
        /// </summary>
        private static readonly string SaveFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Legend of the Rune Lords", "worldData.xml");

        /// <param name="device">The controller that started the game: 1 is a pad where nobody is signed in</param>
        /// <param name="enabled">T or F for each option</param>
        /// <param name="moves">Stick down (v) or up (^), button A (A)</param>
        [Theory]
        [InlineData(true, false, -1, "Play Trial\nBuy (It's Cheap!)\nQuit", "TTT", "A", typeof(PrepTrialDataScene))]
        [InlineData(true, false, 1, "Play Trial\nBuy [NOT ONLINE]\nQuit", "TFT", "vA^A", typeof(PrepTrialDataScene))]
        [InlineData(false, true, -1, "Continue\nNew Game\nQuit", "TTT", "A", typeof(ReadSaveDataScene))]
        [InlineData(false, false, -1, "Continue [NO DATA]\nNew Game\nQuit", "FTT", "AvA", typeof(LongAgoScene))]
        public void TitleMenuOffersWhatCanBeTakenAndGoesWhereChosen(bool trial, bool saveData, int device, string menu, string enabled, string moves, Type next)
        {
            try
            {
                SceneFlowTests.RunThenIdle(TitleMenu(trial, saveData, device, menu, enabled, moves, next));
            }
            finally
            {
                // In finally, so a save file written for a row is removed even when an assert in
                // that row fails.
                DeleteSaveFile();
            }
        }

        private IEnumerator TitleMenu(bool trial, bool saveData, int device, string menu, string enabled, string moves, Type next)
        {
            // Both are static and stay as set after this row ends.
            Guide.IsTrialMode = trial;
            GUICanvas.DeviceNumber = device;
            // Deleting first means rows with saveData false find no file, so Continue shows [NO
            // DATA] and is disabled.
            DeleteSaveFile();
            if (saveData)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
                // A minimal save document; with it present Continue is offered unmarked and
                // enabled.
                File.WriteAllText(SaveFile, "<WorldSaveData />");
            }

            TitleScene title = new TitleScene();
            yield return OpenMenu(title, trial ? Keys.Z : Keys.Enter, menu);
            // One character per option, in menu order. For example, the second row expects "TFT",
            // because device 1 has nobody signed in and Buy is disabled.
            Assert.Equal(enabled, Enabled());

            // Trace of the second row, "vA^A": down to Buy, A does nothing because Buy is
            // disabled, up to Play Trial, then A starts PrepTrialDataScene.
            foreach (char move in moves)
            {
                // Checking before every move proves that an A on a disabled option, such as Buy
                // offline or Continue with no data, left the title in place.
                Assert.Same(title, GameHost.Top);
                if (move == 'A')
                {
                    // Button 0 is A; the yielded frame lets the chosen scene start before the next
                    // check.
                    GameHost.Tick(GameHost.MoveOf(0, 0, 0));
                    yield return null;
                }
                else
                {
                    // '^' gives a stick value of 1 and 'v' gives -1. The wait of up to 30 for
                    // dialog input lets the cursor finish its move before the next one.
                    GameHost.Tick(GameHost.MoveOf(0, move == '^' ? 1 : -1));
                    yield return null;
                    yield return GameHost.Until(() => DialogSystem.DialogInputEnabled, 30, "cursor");
                }
            }
            // IsType needs the exact scene type, not a subclass.
            Assert.IsType(next, GameHost.Top);
        }

        [Fact]
        public void BuyAndXOfferThePurchaseAndTheGameStaysInTrial()
        {
            SceneFlowTests.RunThenIdle(Buy());
        }

        private IEnumerator Buy()
        {
            TitleScene title = new TitleScene();
            yield return OpenMenu(title, Keys.Z, "Play Trial\nBuy (It's Cheap!)\nQuit");
            yield return GameHost.Until(() => SceneFlowTests.Shown(DialogTypes.ButtonGuide), 120, "button guide");
            // The expected guide text, symbol characters included, as the dialog shows it.
            Assert.Equal("*: Choose  ': Decide  &: BUY GAME!", SceneFlowTests.DialogText(DialogTypes.ButtonGuide));

            // Button 2 is X. One frame later the game is still in trial.
            GameHost.Tick(GameHost.MoveOf(0, 0, 2));
            yield return null;
            Assert.True(Guide.IsTrialMode);

            // Down moves the cursor to Buy, and A then chooses it.
            GameHost.Tick(GameHost.MoveOf(0, -1));
            yield return null;
            yield return GameHost.Until(() => DialogSystem.DialogInputEnabled, 30, "cursor");
            GameHost.Tick(GameHost.MoveOf(0, 0, 0));
            yield return GameHost.Frames(2);
            // Two frames after choosing Buy, the game is still in trial, the title is on top, no
            // choice is recorded and the menu is still shown.
            Assert.True(Guide.IsTrialMode);
            Assert.Same(title, GameHost.Top);
            Assert.False(DialogSystem.ChoiceMade());
            Assert.True(SceneFlowTests.Shown(DialogTypes.TextMenu));
        }

        [Fact]
        public void MenuWithNoTransitionTimeMovesItsCursorAtOnce()
        {
            SceneFlowTests.RunThenIdle(NoTransitionTime());
        }

        private IEnumerator NoTransitionTime()
        {
            // The menu the title opens takes its settings from the "menuCC" template, so a
            // TransitionTime of 0 here applies to it.
            FontMenuComponent template = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("menuCC").Components.FindComponent<FontMenuComponent>();
            template.TransitionTime = 0.0f;
            try
            {
                yield return OpenMenu(new TitleScene(), Keys.Z, "Play Trial\nBuy (It's Cheap!)\nQuit");
                GameHost.Tick(GameHost.MoveOf(0, -1));
                yield return GameHost.Frames(2);
                // With no transition, two frames after the down move the cursor index is already 1
                // and input is enabled again.
                Assert.Equal(1, DialogSystem.GetCursorIndex());
                Assert.True(DialogSystem.DialogInputEnabled);
                // FindLast over non-template objects takes the newest object with a
                // FontMenuComponent, which is the title's menu rather than the template.
                T2DSceneObject menu = TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>().FindLast(o => !o.IsTemplate && o.Components.FindComponent<FontMenuComponent>() != null);
                FontMenuComponent options = menu.Components.FindComponent<FontMenuComponent>();
                // _CursorInstance is private, so it is read by reflection.
                T2DSceneObject cursor = (T2DSceneObject)typeof(FontMenuComponent).GetField("_CursorInstance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(options);
                // At index 1 the cursor sits one and a half cursor heights from the menu's Y,
                // compared to three decimal places to allow for float rounding.
                Assert.Equal(menu.Position.Y + options.CursorHeight * 1.5f, cursor.Position.Y, 3);
            }
            finally
            {
                // Puts 0.1 back on the shared template so later menus animate again.
                template.TransitionTime = 0.1f;
            }
        }

        [Fact]
        public void SavingIsRefusedInTrial()
        {
            SceneFlowTests.RunThenIdle(SaveInTrial());
        }

        private IEnumerator SaveInTrial()
        {
            DeleteSaveFile();
            // A signed-in gamer whose profile has been read (up to 10) and a valid device rule out
            // a missing storage device as the reason nothing is written.
            CurrentProfileHandler.SetCurrentGamer(Gamer.SignedInGamers[0]);
            yield return GameHost.Until(() => CurrentProfileHandler.GamerReadComplete, 10, "profile read");
            Assert.True(CurrentProfileHandler.IsDeviceValid());

            GameScene after = new SceneFlowTests.ProbeScene();
            // The message scene moves on to this probe, so the test can see where the refusal
            // leads.
            StandardMessageScene.NextScene = after;
            WriteSaveDataScene save = new WriteSaveDataScene();
            yield return GameHost.StartScene(save);
            // The refusal text is shown once the save scene reaches its Update state.
            yield return SceneFlowTests.UntilState(save, GameSceneState.Update, 120);
            Assert.Equal("Saving is disabled in Trial Mode.", SceneFlowTests.DialogText(DialogTypes.StandardText));
            yield return GameHost.Until(() => GameHost.Top == after, 300, "next scene");
            // The refusal is the whole effect: no file is written.
            Assert.False(File.Exists(SaveFile));
        }

        #region Helpers

        /// <summary>
        /// Starts the title, checks its prompt, presses the key and waits until the menu shows these options.
        /// </summary>
        private static IEnumerator OpenMenu(TitleScene title, Keys key, string menu)
        {
            yield return GameHost.StartScene(title);
            // Waits up to 600 for the title to reach its Update state, where the prompt is shown.
            yield return SceneFlowTests.UntilState(title, GameSceneState.Update, 600);
            Assert.Equal("Press A or Start Button", SceneFlowTests.DialogText(DialogTypes.StandardText));
            Assert.False(DialogSystem.IsDialogOpen(DialogTypes.TextMenu));
            GameHost.Press(key);
            // The whole menu text must match, which tells the trial menu from the full game's menu
            // and shows each option's mark.
            yield return GameHost.Until(() => SceneFlowTests.Shown(DialogTypes.TextMenu) && SceneFlowTests.DialogText(DialogTypes.TextMenu) == menu, 240, "menu " + menu);
            yield return null; // the options' availability follows the contents one frame later
        }

        private static void DeleteSaveFile()
        {
            if (File.Exists(SaveFile))
            {
                File.Delete(SaveFile);
            }
        }

        private static string Enabled()
        {
            string enabled = "";
            // _optionEnabled is a private static array with one flag per option in menu order; for
            // example {true, false, true} gives "TFT".
            foreach (bool option in (bool[])typeof(DialogSystem).GetField("_optionEnabled", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            {
                enabled += option ? "T" : "F";
            }
            return enabled;
        }

        #endregion
    }
}
