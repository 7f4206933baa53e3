namespace StarterGame2D.ScreenEffects
{
   /// <summary>
   /// The possible states a FullScreenEffect may be in.
   /// </summary>
   public enum FullScreenTransitionState
   {
      /// <summary>
      /// Hidden is 0, so an unassigned transition state reads as Hidden.
      /// </summary>
      Hidden,
      Showing,
      Spinning,
      Waiting,
      Shown,
      WaitingToShrink,
      Shrinking,
      Hiding
   }
}
