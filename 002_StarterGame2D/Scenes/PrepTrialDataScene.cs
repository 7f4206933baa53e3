/*
 * Shows a fixed trial-mode notice for at least five seconds while starting a read of the trial
 * save data, and reports an error until the profile read completes, using the profile's error
 * status or NoUser as the message.
 */
using Microsoft.Xna.Framework;
using StarterGame2D.Profile;
using GarageGames.Torque.GameUtil;

namespace StarterGame2D.Scenes
{
	public class PrepTrialDataScene : StandardMessageScene
    {
        public PrepTrialDataScene()
            :base()
		{
		}

        protected override string GetMessageText()
        {
            return "You are currently playing this game in Trial Mode.  Saving your game is disabled in Trial Mode.";
        }
        protected override bool DoInitialize()
        {
            // Starts the trial data read before base initialisation; IsInError then watches for it
            // to complete.
            CurrentProfileHandler.ReadTrialSaveData();
            return base.DoInitialize();
        }
        protected override bool IsDone()
        {
            return true;
        }
        protected override bool IsInError()
        {
            return !CurrentProfileHandler.GamerReadComplete;
        }
        protected override float GetMinimumDisplayTime()
        {
            return 5.0f;
        }
        protected override Vector2 GetWindowSize()
        {
            return new Vector2(400, 100);
        }
        protected override ErrorMessages GetErrorMessage()
        {
            // A specific profile error wins; with no status set, the remaining failure is reported
            // as NoUser.
            if (CurrentProfileHandler.ErrorStatus != GamerErrorStatus.None)
                return GetProfileErrorType(CurrentProfileHandler.ErrorStatus);

            return ErrorMessages.NoUser;
        }
    }
}
