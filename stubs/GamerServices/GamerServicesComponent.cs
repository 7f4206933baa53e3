// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.GamerServicesComponent (the Xbox sign-in service):
// a MonoGame GameComponent that, when it initializes, signs in one gamer on PlayerIndex.One, signed in to Live.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The game component that runs the (stand-in) gamer services
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Signs in the stand-in gamer the first time any component initializes (SignedInGamer.SignedIn fires once)
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (Gamer.SignedInGamers.Count == 0)
                SignedInGamer.SignIn(new SignedInGamer("Player1", PlayerIndex.One));
        }
    }
}
