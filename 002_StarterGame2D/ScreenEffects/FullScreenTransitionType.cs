namespace StarterGame2D.ScreenEffects
{
   /// <summary>
   /// The kinds of full screen image transitions that may be shown.
   /// </summary>
   public enum FullScreenTransitionType
   {
      /// <summary>
      /// Names echo SpiceTypes, but the values differ: Fiji is 3 here and 0 there.
      /// </summary>
      Cyprus,
      Denali,
      Matterhorn,
      Fiji,
      Defeat,
      Default,
      MAX
   }
}
