/*
 * Names six error conditions; MAX, as the last member, holds the value 6.
 */
namespace StarterGame2D.Scenes
{
   public enum ErrorMessages
   {
      NoUser,
      NoDevice,
      NotEnoughSpace,
      ReadError,
      WriteError,
      ProfileChange,
      MAX
   }
}
