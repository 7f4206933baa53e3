// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.SignedInGamer, SignedInEventArgs and SignedOutEventArgs:
// a gamer signed in on a controller, whose profile read completes at once.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A gamer signed in on a controller
    /// </summary>
    public class SignedInGamer : Gamer
    {
        #region Fields

        private readonly PlayerIndex _playerIndex;

        #endregion

        #region Events

        /// <summary>
        /// Fired when a gamer signs in
        /// </summary>
        public static event EventHandler<SignedInEventArgs> SignedIn;

        /// <summary>
        /// Fired when a gamer signs out (only a test signs a gamer out)
        /// </summary>
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        #endregion

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            _playerIndex = playerIndex;
        }

        /// <summary>
        /// Adds a gamer to the signed in gamers and fires SignedIn
        /// </summary>
        internal static void SignIn(SignedInGamer gamer)
        {
            _signedInGamers.Add(gamer);
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }

        /// <summary>
        /// Removes a gamer from the signed in gamers and fires SignedOut
        /// </summary>
        internal static void SignOut(SignedInGamer gamer)
        {
            _signedInGamers.Remove(gamer);
            if (SignedOut != null)
                SignedOut(null, new SignedOutEventArgs(gamer));
        }

        /// <summary>
        /// The controller the gamer signed in on
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return _playerIndex; }
        }

        /// <summary>
        /// The stand-in gamer is always signed in to Live
        /// </summary>
        public bool IsSignedInToLive
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the gamer's profile: completes at once, calling the callback before returning
        /// </summary>
        public IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState)
        {
            return CompletedAsyncResult.Complete(new GamerProfile(), callback, asyncState);
        }

        /// <summary>
        /// The profile read by BeginGetProfile
        /// </summary>
        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return (GamerProfile)((CompletedAsyncResult)result).Result;
        }
    }

    /// <summary>
    /// The gamer who signed in
    /// </summary>
    public class SignedInEventArgs : EventArgs
    {
        private readonly SignedInGamer _gamer;

        public SignedInEventArgs(SignedInGamer gamer)
        {
            _gamer = gamer;
        }

        public SignedInGamer Gamer
        {
            get { return _gamer; }
        }
    }

    /// <summary>
    /// The gamer who signed out
    /// </summary>
    public class SignedOutEventArgs : EventArgs
    {
        private readonly SignedInGamer _gamer;

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            _gamer = gamer;
        }

        public SignedInGamer Gamer
        {
            get { return _gamer; }
        }
    }
}
