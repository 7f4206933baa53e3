/*
 * Drives the game's profile and storage flow and its button guide through coroutines run by
 * GameHost, checking dialog state and dialog text. Each test hands an iterator to RunRestoring,
 * which runs it and then runs Restore in a finally block. That puts back trial mode, the storage
 * device's connection, the start device, a signed-in gamer and an absent save folder, even when an
 * assertion throws. SignIn, OpenTitleMenu, Shown and DialogText are internal so that SaveLoadTests
 * can reuse them. DialogText reads private dialog objects by reflection, and Shown counts a dialog
 * as visible only when it is open and not transitioning.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using ExtensionLib.GameScene;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using StarterGame2D.Profile;
using StarterGame2D.Scenes;
using StarterGame2D.Utility;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Profile and storage (sign-in, profile read, storage choice, sign-out and sign-in changes), the profile overlay
    /// and the button guide.
    /// </summary>
    public class ProfileTests
    {
        /// <summary>
        /// Save location under local application data; Restore deletes it after every test, and
        /// SaveLoadTests builds its file paths on it.
        /// </summary>
        internal static readonly string SaveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Legend of the Rune Lords");

        /// <summary>
        /// Each row gives the start device and the overlay text expected; device 1 is the only row
        /// with nobody signed in, which AssignProfile turns into signedIn being false.
        /// </summary>
        [Theory]
        [InlineData(-1, "Gamer Profile: Player1")]          // no start device: the first gamer signed in
        [InlineData(0, "Gamer Profile: Player1")]           // pad one started: the gamer signed in on it
        [InlineData(1, "NO GAMER PROFILE SIGNED IN")]       // pad two started: nobody signed in on it
        public void ShowingTheProfileAssignsTheGamerReadsTheProfileAndChoosesStorage(int startDevice, string overlay)
        {
            RunRestoring(AssignProfile(startDevice, overlay));
        }

        /// <summary>
        /// The start device is set before assignment is cleared and re-enabled, so Show assigns the
        /// gamer from that device.
        /// </summary>
        private IEnumerator AssignProfile(int startDevice, string overlay)
        {
            // For -1 and 0, Player1 is expected to be assigned; for 1 nothing is, and every later
            // check flips with this flag.
            bool signedIn = startDevice != 1;
            GUICanvas.DeviceNumber = startDevice;
            CurrentProfileHandler.ClearCurrentGamer();
            CurrentProfileHandler.EnableProfileAssignment();
            CurrentProfileUI.Show(); // as the title does on A or Start

            // The gamer is asserted right after Show, while the read is asserted unfinished, so
            // assignment happens inside Show and the profile read completes only on later frames.
            Assert.Equal(signedIn, CurrentProfileHandler.CurrentGamer != null);
            Assert.False(CurrentProfileHandler.GamerReadComplete);
            yield return GameHost.Frames(5);
            // After five frames, the read is complete and the device valid only when a gamer was
            // assigned; with none, both stay false.
            Assert.Equal(signedIn, CurrentProfileHandler.GamerReadComplete);
            Assert.Equal(signedIn, CurrentProfileHandler.IsDeviceValid());
            yield return GameHost.Until(() => Shown(DialogTypes.CurrentUser), 60, "profile overlay");
            Assert.Equal(overlay, DialogText(DialogTypes.CurrentUser));
        }

        [Fact]
        public void SignOutAndSignInDuringAMessageLeadToTheErrorSceneThenTheTitle()
        {
            RunRestoring(SignOutAndIn());
        }

        /// <summary>
        /// Opens the save message scene, then signs the gamer out. The handler drops CurrentGamer
        /// at once, and the error scene follows with both dialogs shown.
        /// </summary>
        private IEnumerator SignOutAndIn()
        {
            yield return SignIn();
            yield return GameHost.StartScene(new WriteSaveDataScene());
            yield return GameHost.Until(() => Shown(DialogTypes.CurrentUser), 120, "message");
            Assert.Equal("Gamer Profile: Player1", DialogText(DialogTypes.CurrentUser));

            // Kept so the very same instance can be signed in again, letting Assert.Same check
            // that the handler picks up that object.
            SignedInGamer player = CurrentProfileHandler.CurrentGamer;
            SignedInGamer.SignOut(player);
            Assert.Null(CurrentProfileHandler.CurrentGamer);
            yield return GameHost.Until(() => GameHost.Top is ErrorMessageScene && Shown(DialogTypes.StandardText) && Shown(DialogTypes.CurrentUser), 600, "error scene");
            Assert.Equal("Sign-in change detected. Returning to Title", DialogText(DialogTypes.StandardText));
            Assert.Equal("NO GAMER PROFILE SIGNED IN", DialogText(DialogTypes.CurrentUser));

            // a gamer signing in is a change too: the error scene gives way to another one
            GameScene first = GameHost.Top;
            // Signing in sets CurrentGamer immediately.
            SignedInGamer.SignIn(player);
            Assert.Same(player, CurrentProfileHandler.CurrentGamer);
            // The wait compares against the first scene because the new top is also an
            // ErrorMessageScene, so a type check alone would pass at once.
            yield return GameHost.Until(() => GameHost.Top != first && Shown(DialogTypes.CurrentUser), 600, "second error scene");
            Assert.IsType<ErrorMessageScene>(GameHost.Top);
            Assert.Equal("Gamer Profile: Player1", DialogText(DialogTypes.CurrentUser));
            yield return GameHost.Until(() => GameHost.Top is TitleScene, 600, "title");
        }

        [Fact]
        public void AFailedStorageChoiceStartsTheProfileReadOver()
        {
            RunRestoring(StorageChoiceFails());
        }

        private IEnumerator StorageChoiceFails()
        {
            yield return SignIn();
            // the selector's end call throws: it is handed a result that the selector did not give
            object handler = typeof(StarterGame2D.Game).GetField("m_ProfileHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameHost.Game);
            typeof(CurrentProfileHandler).GetMethod("StorageSelectionCompleted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new object[] { null });
            // Right after the failed call the read flag is false. Seeing it turn true within the
            // wait shows that the read and the storage choice restart on their own.
            Assert.False(CurrentProfileHandler.GamerReadComplete);
            yield return GameHost.Until(() => CurrentProfileHandler.GamerReadComplete, 10, "profile read and storage chosen again");
        }

        /// <summary>
        /// Rows give the guide, trial mode, signed-in state and expected text. The BUY GAME! part
        /// appears only in trial rows with a gamer signed in, and even then not on the status
        /// screen.
        /// </summary>
        [Theory]
        [InlineData(GuideStrings.UseLSToSelectPressAToDecide, true, true, "*: Choose  ': Decide  &: BUY GAME!")]
        [InlineData(GuideStrings.WorldMapControls, false, true, "*: Choose  ': Decide  ): Back")]
        [InlineData(GuideStrings.UseLSToMove, true, false, "*: Move  (: Status")]
        [InlineData(GuideStrings.StatusScreen, true, true, "$/%: Select Character  &: Change Rune  ): Close")]
        [InlineData(GuideStrings.PressAToAdvance, true, true, "': Advance Dialogs  &: BUY GAME!")]
        public void ButtonGuideShowsTheTextOfItsContext(GuideStrings guide, bool trial, bool signedIn, string text)
        {
            RunRestoring(ShowGuide(guide, trial, signedIn, text));
        }

        private IEnumerator ShowGuide(GuideStrings guide, bool trial, bool signedIn, string text)
        {
            yield return GameHost.StartScene(new TitleScene()); // leaves the guide alone; no gamer assigned
            // Trial mode is set before signing in and before the guide is shown, so the text is
            // built with it in place.
            Guide.IsTrialMode = trial;
            if (signedIn)
            {
                yield return SignIn();
            }
            // Hiding first and waiting for the close keeps the later Shown check from matching a
            // guide left open from earlier.
            ButtonGuideUI.Hide();
            yield return GameHost.Until(() => DialogSystem.IsDialogClosed(DialogTypes.ButtonGuide), 60, "guide hidden");
            ButtonGuideUI.Show(guide);
            yield return GameHost.Until(() => Shown(DialogTypes.ButtonGuide), 120, "guide");
            Assert.Equal(text, DialogText(DialogTypes.ButtonGuide));
        }

        [Fact]
        public void ButtonGuideFollowsTheTrialModeAndNewTexts()
        {
            RunRestoring(GuideChanges());
        }

        private IEnumerator GuideChanges()
        {
            // Starts from the trial text, which carries BUY GAME!.
            yield return ShowGuide(GuideStrings.UseLSToMove, true, true, "*: Move  (: Status  &: BUY GAME!");
            // Turning trial off must change the shown text without Show being called again.
            Guide.IsTrialMode = false;
            yield return GameHost.Until(() => Shown(DialogTypes.ButtonGuide) && DialogText(DialogTypes.ButtonGuide) == "*: Move  (: Status", 120, "guide of the full game");
            // SetGuideText changes the text of the guide already open; only the new prefix is
            // checked.
            ButtonGuideUI.SetGuideText(GuideStrings.StatusScreen);
            yield return GameHost.Until(() => Shown(DialogTypes.ButtonGuide) && DialogText(DialogTypes.ButtonGuide).StartsWith("$/%"), 120, "status guide");
        }

        #region Helpers

        /// <summary>
        /// Runs the test, then gives back what the tests change: trial mode, the storage device, the signed-in
        /// gamer, the start device and the save folder.
        /// </summary>
        internal static void RunRestoring(IEnumerator test)
        {
            try
            {
                // If the test throws, the finally block still runs Restore as its own GameHost run
                // before the exception propagates.
                GameHost.Run(test);
            }
            finally
            {
                GameHost.Run(Restore());
            }
        }

        private static IEnumerator Restore()
        {
            // Puts back trial on, device connected and no start device (-1).
            Guide.IsTrialMode = true;
            StorageDevice.Connected = true;
            GUICanvas.DeviceNumber = -1;
            // A fresh Player1 on pad one is signed in only when nobody is, such as when a test
            // stops between SignOut and SignIn.
            if (Gamer.SignedInGamers.Count == 0)
            {
                SignedInGamer.SignIn(new SignedInGamer("Player1", PlayerIndex.One));
            }
            if (Directory.Exists(SaveFolder))
            {
                // The delete is recursive because the blocked-file case leaves a directory named
                // like a save file.
                Directory.Delete(SaveFolder, true);
            }
            // One null step gives Run something to iterate.
            yield return null;
        }

        /// <summary>
        /// Assigns the signed-in gamer as the title does and waits for the profile read and the storage choice.
        /// </summary>
        internal static IEnumerator SignIn()
        {
            // Device -1 means no start device, so the first signed-in gamer is assigned, as in the
            // profile theory's first row; UpdateProfileAssignment is called directly instead of
            // showing the overlay.
            GUICanvas.DeviceNumber = -1;
            CurrentProfileHandler.ClearCurrentGamer();
            CurrentProfileHandler.EnableProfileAssignment();
            CurrentProfileHandler.UpdateProfileAssignment();
            yield return GameHost.Until(() => CurrentProfileHandler.GamerReadComplete, 10, "profile read");
        }

        /// <summary>
        /// Starts the title and opens its menu with Start; waits until the menu and the profile overlay are shown.
        /// </summary>
        internal static IEnumerator OpenTitleMenu()
        {
            TitleScene title = new TitleScene();
            yield return GameHost.StartScene(title);
            // m_SceneState is private on GameScene. The wait for Update makes the Enter press
            // reach a title that is already updating.
            FieldInfo state = typeof(GameScene).GetField("m_SceneState", BindingFlags.NonPublic | BindingFlags.Instance);
            yield return GameHost.Until(() => (GameSceneState)state.GetValue(title) == GameSceneState.Update, 600, "title");
            GameHost.Press(Keys.Enter);
            yield return GameHost.Until(() => Shown(DialogTypes.TextMenu) && Shown(DialogTypes.CurrentUser), 120, "title menu");
        }

        internal static bool Shown(DialogTypes type)
        {
            return DialogSystem.IsDialogOpen(type) && !DialogSystem.IsDialogTransitioning(type);
        }

        /// <summary>The text of the dialog of this type, as last opened.</summary>
        internal static string DialogText(DialogTypes type)
        {
            // The integer value of the DialogTypes enum indexes the private static _dialogs array,
            // so each type has one slot; TextComponent is a public field on each entry.
            object dialog = ((Array)typeof(DialogSystem).GetField("_dialogs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetValue((int)type);
            return ((SpriteFontComponent)dialog.GetType().GetField("TextComponent").GetValue(dialog)).Text;
        }

        #endregion
    }
}
