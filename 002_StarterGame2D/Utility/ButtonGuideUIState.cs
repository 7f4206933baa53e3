namespace StarterGame2D.Utility
{
   /// <summary>
   /// A ButtonGuide UI may be in several states during its lifetime
   /// </summary>
   public enum ButtonGuideUIState
   {
      /// <summary>
      /// Shown is 0, so an unassigned guide state reads as Shown.
      /// </summary>
      Shown,
      Hidden,
      Refreshing
   }
}
