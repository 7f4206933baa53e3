namespace StarterGame2D.Components
{
   /// <summary>
   /// The different directions a FieldCharacter may face,
   /// listed counterclockwise starting from East.
   /// </summary>
   public enum FieldCharacterDirection
   {
      E,
      NE,
      N,
      NW,
      W,
      SW,
      S,
      SE,
      /// <summary>
      /// MAX is 8; adding 1 modulo MAX gives the next counterclockwise direction.
      /// </summary>
      MAX
   }
}
