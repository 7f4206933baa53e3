namespace StarterGame2D.Profile
{
   /// <summary>
   /// Enumeratons representing the various possible states of the storage sub-system.
   /// </summary>
   public enum GamerErrorStatus
   {
      /// <summary>
      /// None is 0, the value an unassigned status field holds.
      /// </summary>
      None,
      NoDevice,
      NotEnoughSpace,
      ReadError,
      WriteError
   }
}
