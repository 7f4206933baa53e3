using System.Text;

using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;

using StarterGame2D.Dialog;
using StarterGame2D.Profile;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using ExtensionLib.Utilities;

namespace StarterGame2D.Utility
    {
    /// <summary>
    /// Small utility class for controlling the simple button guide dialog.
    /// This is a static library. (<code>ButtonGuideUI.Show(...)</code>)
    /// </summary>
    public class ButtonGuideUI
        {
        static bool _bIsAbleToBuy = false;
        static bool _bIsTrialMode;
        /// <summary>
        /// Kept so a refresh can rebuild the text after the trial or buy status changes.
        /// </summary>
        static GuideStrings _currentGuideString;
        static string _guideText;
        static float _showTimer = 0;
        /// <summary>
        /// Hidden becomes Shown in _Show. Shown becomes Refreshing in Reshow. Refreshing becomes
        /// Hidden once the fade-out ends, and Show runs again.
        /// </summary>
        static ButtonGuideUIState _UIState = ButtonGuideUIState.Hidden;

        /// <summary>
        /// Sets the guide string and shows the UI.
        /// </summary>
        /// <param name="guideString">The button guide string to show.</param>
        public static void Show (GuideStrings guideString)
            {
            // Update counts this down and opens the dialog at zero. A value of 0 means no show is
            // pending.
            _showTimer = 0.5f; // delay showing for aesthetic purposes

            // trial mode
            _bIsTrialMode = Guide.IsTrialMode;
            // Both flags are captured before the text is built, because the buy suffix depends on
            // them.
            _bIsAbleToBuy = CurrentProfileHandler.IsAbleToBuy();

            _SetGuideText(guideString);
            }

        /// <summary>
        /// Opens the dialog with the text already built by _SetGuideText.
        /// </summary>
        static void _Show (GuideStrings guideString)
            {
            // display it
            DialogSystem.OpenDialog(DialogTypes.ButtonGuide, SpiceHelper.LowerRightCorner,
                new Vector2(275, 280), new Vector2(550, 30), _guideText);

            _UIState = ButtonGuideUIState.Shown;
            }

        /// <summary>
        /// Hides the UI.
        /// </summary>
        public static void Hide ()
            {
            DialogSystem.CloseDialog(DialogTypes.ButtonGuide, SpiceHelper.LowerRightCorner);
            _UIState = ButtonGuideUIState.Hidden;
            _showTimer = 0;
            }

        /// <summary>
        /// Hides the button guide if it is shwon, and schedules it to be shown
        /// with the curret string.
        /// </summary>
        public static void Reshow ()
            {
            // Only a visible guide is refreshed. A hidden or pending one picks up the new text
            // when its timer fires.
            if (_UIState == ButtonGuideUIState.Shown)
                {
                Hide();
                // Set after Hide, which resets the state to Hidden, so Update waits for the
                // fade-out before reopening.
                _UIState = ButtonGuideUIState.Refreshing;
                }
            }


        /// <summary>
        /// hhandle the delay showing timer (see Show()) and check for trial mode change
        /// </summary>
        public static void Update (GameTime gameTime)
            {
            // check for trial mode change, to update UI accordingly
            if (_bIsTrialMode != Guide.IsTrialMode || _bIsAbleToBuy != CurrentProfileHandler.IsAbleToBuy())
                {
                _bIsTrialMode = Guide.IsTrialMode;
                _bIsAbleToBuy = CurrentProfileHandler.IsAbleToBuy();
                Reshow();
                }

            // check if we're refreshing and waiting for a dialog fadeout
            if (_UIState == ButtonGuideUIState.Refreshing)
                {
                // Reopening before the close transition ends would overlap the fade-out.
                if (!DialogSystem.IsDialogTransitioning(DialogTypes.ButtonGuide))
                    {
                    _UIState = ButtonGuideUIState.Hidden;
                    // Show re-reads the trial and buy flags, rebuilds the text and restarts the
                    // 0.5 s delay.
                    ButtonGuideUI.Show(_currentGuideString);
                    }
                }
            // The timer is non-zero only while a show is pending. Hide zeroes it, which cancels a
            // pending show.
            if (_showTimer != 0)
                {
                _showTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (_showTimer <= 0)
                    {
                    _Show(_currentGuideString);
                    _showTimer = 0;
                    }
                }
            }

        /// <summary>
        /// Gets a value indicating whether the button guide is still transitioning
        /// onto or off of the screen or not.
        /// </summary>
        /// <returns></returns>
        public static bool IsTransitioning()
            {
            return DialogSystem.IsDialogTransitioning(DialogTypes.ButtonGuide);
            }

        /// <summary>
        /// Sets the new string and reshows the UI
        /// </summary>
        public static void SetGuideText(GuideStrings guideString)
            {
            // The text uses the flags from the last Show or Update check.
            _SetGuideText(guideString);
            Reshow();
            }

        static void _SetGuideText (GuideStrings guideString)
            {
            _currentGuideString = guideString;

            // A value not listed here leaves the previous _guideText in place. The buy suffix is
            // added only in trial mode when the profile may buy, and the status screen never gets
            // it.
            switch (guideString)
                {
                case GuideStrings.UseLSToSelectPressAToDecide:
                    _guideText = "*: Choose  ': Decide";
                    if(_bIsTrialMode && _bIsAbleToBuy)
                        {
                        _guideText +="  &: BUY GAME!";
                        }
                    break;

                case GuideStrings.WorldMapControls:
                    _guideText = "*: Choose  ': Decide  ): Back";
                    if (_bIsTrialMode && _bIsAbleToBuy)
                        {
                        _guideText += "  &: BUY GAME!";
                        }
                    break;

                case GuideStrings.UseLSToMove:
                    _guideText = "*: Move  (: Status";
                    if (_bIsTrialMode && _bIsAbleToBuy)
                        {
                        _guideText += "  &: BUY GAME!";
                        }
                    break;

                case GuideStrings.StatusScreen:
                    _guideText = "$/%: Select Character  &: Change Rune  ): Close";
                    break;

                case GuideStrings.PressAToAdvance:
                    _guideText = "': Advance Dialogs";
                    if (_bIsTrialMode && _bIsAbleToBuy)
                        {
                        _guideText += "  &: BUY GAME!";
                        }
                    break;
                }
            }
        }
    }
