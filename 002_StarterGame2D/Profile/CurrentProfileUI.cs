/*
 * Static controller for the dialog in the lower-right corner that names the signed-in gamer
 * profile. It tracks three states: Hidden, Shown and Refreshing. Show refreshes the profile
 * assignment before building the text. Reshow, only when the dialog is shown, starts closing it
 * and enters Refreshing. Update must then run each frame so that, once the close transition ends,
 * the dialog reopens with current text.
 */
using StarterGame2D.Dialog;
using StarterGame2D.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D.Profile
{
    public class CurrentProfileUI
    {
        #region Variables

        private static ProfileUIState _UIState = ProfileUIState.Hidden;

        #endregion


        #region Methods

        public static void Show()
        {
            CurrentProfileHandler.UpdateProfileAssignment();
            DialogSystem.OpenDialog(
                DialogTypes.CurrentUser, SpiceHelper.LowerRightCorner,
                new Vector2(350f, 220f),
                new Vector2(400f, 30f),
                CurrentProfileHandler.CurrentGamer != null ? "Gamer Profile: " + CurrentProfileHandler.CurrentGamer.Gamertag : "NO GAMER PROFILE SIGNED IN");

            _UIState = ProfileUIState.Shown;
        }

        public static void Hide()
        {
            DialogSystem.CloseDialog(DialogTypes.CurrentUser, SpiceHelper.LowerRightCorner);
            _UIState = ProfileUIState.Hidden;
        }

        public static void Reshow()
        {
            if (_UIState == ProfileUIState.Shown)
            {
                Hide();
                // Set after Hide, because Hide itself sets the state to Hidden.
                _UIState = ProfileUIState.Refreshing;
            }
        }

        public static void Update()
        {
            if (_UIState == ProfileUIState.Refreshing && !DialogSystem.IsDialogTransitioning(DialogTypes.CurrentUser))
            {
                // Reset before Show, which then marks the dialog as Shown.
                _UIState = ProfileUIState.Hidden;
                Show();
            }
        }

        public static bool IsTransitioning()
        {
            return DialogSystem.IsDialogTransitioning(DialogTypes.CurrentUser);
        }

        #endregion
    }
}
