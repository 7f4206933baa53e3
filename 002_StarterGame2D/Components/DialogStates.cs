namespace StarterGame2D.Components
{
   /// <summary>
   /// The different states a dialog may be in during its lifetime
   /// </summary>
   public enum DialogStates
   {
      /// <summary>
      /// Hidden is 0, so an unassigned dialog state reads as Hidden.
      /// </summary>
      Hidden,
      Hiding,
      Shown,
      Showing,
      MAX
   }
}
