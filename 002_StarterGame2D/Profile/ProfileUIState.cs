namespace StarterGame2D.Profile
{
   /// <summary>
   /// Possible states for the Status User Interface
   /// </summary>
   public enum ProfileUIState
   {
      /// <summary>
      /// Shown is 0, so an unassigned state reads as Shown, not Hidden.
      /// </summary>
      Shown,
      Hidden,
      Refreshing
   }
}
