#region Using Statements

using StarterGame2D.Profile;
#if WINDOWS_PHONE
#else
    using StarterGame2D.Scenes;
#endif
#endregion

namespace StarterGame2D.Scenes
{
    public class ReadSaveDataScene : StandardMessageScene
    {
        public ReadSaveDataScene()
        { }

        protected override string GetMessageText()
        {
            return "Reading Save Data...";
        }

        protected override bool DoInitialize()
        {
            CurrentProfileHandler.ReadGamerSaveData();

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

        protected override ErrorMessages GetErrorMessage()
        {
            if (CurrentProfileHandler.ErrorStatus != GamerErrorStatus.None)
                return GetProfileErrorType(CurrentProfileHandler.ErrorStatus);
            else
                return ErrorMessages.NoUser;
        }
    }
}
