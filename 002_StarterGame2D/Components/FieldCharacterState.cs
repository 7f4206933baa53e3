namespace StarterGame2D.Components
{
   /// <summary>
   /// The different possible activities a field character can be performing.
   /// Included are idle states, and motion states
   /// </summary>
   public enum FieldCharacterState
   {
      Idle,
      Walking,
      /// <summary>
      /// MAX is 2, the count of states; new states go before it.
      /// </summary>
      MAX
   }
}
