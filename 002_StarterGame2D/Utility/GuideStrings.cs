namespace StarterGame2D.Utility
{
   /// <summary>
   /// The hints used when telling the person playing what to do.
   /// </summary>
   public enum GuideStrings
   {
      UseLSToSelectPressAToDecide,
      WorldMapControls,
      UseLSToMove,
      StatusScreen,
      PressAToAdvance,
      /// <summary>
      /// MAX is 5, the count of guide hints listed above it.
      /// </summary>
      MAX
   }
}
