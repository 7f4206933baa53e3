/*
 * Message scene that writes save data on startup when a storage device is valid and the game is
 * not in trial mode, and tells the player which of those cases applied. It moves on after the base
 * minimum display time unless the error check sends it to the error scene.
 */
using StarterGame2D.Profile;
using Microsoft.Xna.Framework.GamerServices;

namespace StarterGame2D.Scenes
{
    public class WriteSaveDataScene : StandardMessageScene
    {
        bool _bSaveDeviceExists;


        protected override string GetMessageText()
        {
            if (_bSaveDeviceExists == false)
            {
                return "No storage device selected. Saving is disabled.";
            }
            else if (Guide.IsTrialMode)
            {
                return "Saving is disabled in Trial Mode.";
            }
            else
            {
                return "Writing Save Data...";
            }
        }

        protected override bool DoInitialize()
        {
            _bSaveDeviceExists = CurrentProfileHandler.IsDeviceValid();
            if (_bSaveDeviceExists == true)
            {
                if (!Guide.IsTrialMode)
                {
                    CurrentProfileHandler.WriteGamerSaveData();
                }
            }
            return base.DoInitialize();
        }

        protected override bool IsDone()
        {
 	        return true;
        }

        protected override bool IsInError()
        {
            // With no device no error is raised, so the scene only shows the disabled notice; with
            // a device, an incomplete gamer read leads to the error scene.
            return ((_bSaveDeviceExists == true) && (CurrentProfileHandler.GamerReadComplete == false));
        }

        protected override ErrorMessages GetErrorMessage()
        {
            if (CurrentProfileHandler.ErrorStatus != GamerErrorStatus.None)
            {
                return GetProfileErrorType(CurrentProfileHandler.ErrorStatus);
            }
            else
            {
                // NoUser is reported when the handler holds no error status.
                return ErrorMessages.NoUser;
            }
        }
    }
}
