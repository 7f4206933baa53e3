// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.Guide: the system guide never shows, the storage device
// selector answers at once with the local storage device, and billing leaves the game unpaid (in trial mode).
using System;

using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The system guide
    /// </summary>
    public static class Guide
    {
        #region Fields

        private static bool _isTrialMode = true;

        #endregion

        /// <summary>
        /// The guide is never shown
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// True while the game is unpaid. Only the tests set it (internal, visible to StarterGame2D.Tests).
        /// </summary>
        public static bool IsTrialMode
        {
            get { return _isTrialMode; }
            internal set { _isTrialMode = value; }
        }

        /// <summary>
        /// Chooses the storage device: completes at once, calling the callback before returning
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Complete(new StorageDevice(), callback, state);
        }

        /// <summary>
        /// The storage device chosen by BeginShowStorageDeviceSelector
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedAsyncResult)result).Result;
        }

        /// <summary>
        /// Buys nothing: the game stays in trial mode
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
