// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.GamerProfile: the game reads no profile data.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A gamer's profile (holds nothing in the stand-in)
    /// </summary>
    public class GamerProfile
    {
        internal GamerProfile()
        {
        }
    }
}
