namespace StarterGame2D.ScreenEffects
{
   /// <summary>
   /// The screen effects available.
   /// </summary>
   public enum ScreenEffectType
   {
      /// <summary>
      /// None is 0, the value an unassigned effect field holds; MAX is 3.
      /// </summary>
      None,
      Saturation,
      Bloom,
      MAX
   }
}
