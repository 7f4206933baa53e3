/*
 * Message scene that shows the last error recorded through the static SetLastErrorMessage, in a
 * fixed 400 by 50 window, without waiting for input.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace StarterGame2D.Scenes
{
    public class ErrorMessageScene : StandardMessageScene
    {
        public ErrorMessageScene()
        {
        }

        /// <summary>
        /// Static, so the message is set before this scene is shown and stays until replaced.
        /// </summary>
        static string _lastErrorMessage = "Dummy Dummy";

        public static void SetLastErrorMessage(ErrorMessages errorType)
        {
            // Each listed ErrorMessages value maps to a message ending in a note about returning
            // to the title. Any value not listed leaves the previous message in place.
            switch (errorType)
            {
                case ErrorMessages.NoUser:
                    _lastErrorMessage = "No Gamer Profile signed in. Returning to Title";
                    break;
                case ErrorMessages.NoDevice:
                    _lastErrorMessage = "Unabled to locate device for read/write. Returning to Title";
                    break;
                case ErrorMessages.NotEnoughSpace:
                    _lastErrorMessage = "Not enough space on device. Returning to Title";
                    break;
                case ErrorMessages.ReadError:
                    _lastErrorMessage = "Error reading data. Returning to Title";
                    break;
                case ErrorMessages.WriteError:
                    _lastErrorMessage = "Error writing data. Returning to Title";
                    break;
                case ErrorMessages.ProfileChange:
                    _lastErrorMessage = "Sign-in change detected. Returning to Title";
                    break;
            }
        }

        protected override string GetMessageText()
        {
            return _lastErrorMessage;
        }

        protected override Vector2 GetWindowSize()
        {
            return new Vector2(400, 50);
        }

        protected override bool IsDone()
        {
            return true;  // Return true do disable input because we are not interactive
        }
    }
}
