// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.Gamer: a gamer's tag and the gamers signed in.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A gamer
    /// </summary>
    public abstract class Gamer
    {
        #region Fields

        internal static readonly List<SignedInGamer> _signedInGamers = new List<SignedInGamer>();
        private static readonly ReadOnlyCollection<SignedInGamer> _signedInGamersView =
            new ReadOnlyCollection<SignedInGamer>(_signedInGamers);

        private readonly string _gamertag;

        #endregion

        protected Gamer(string gamertag)
        {
            _gamertag = gamertag;
        }

        /// <summary>
        /// The gamers signed in right now
        /// </summary>
        public static ReadOnlyCollection<SignedInGamer> SignedInGamers
        {
            get { return _signedInGamersView; }
        }

        /// <summary>
        /// The gamer's name
        /// </summary>
        public string Gamertag
        {
            get { return _gamertag; }
        }
    }
}
