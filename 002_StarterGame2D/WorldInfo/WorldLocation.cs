namespace StarterGame2D.WorldInfo
{
   /// <summary>
   /// Enumeration of the different worldMap locations possible.
   /// </summary>
   public enum WorldLocation
   {
      /// <summary>
      /// Unidentified is 0, the value of an unassigned location; MAX is 6.
      /// </summary>
      Unidentified,
      FijiIsland,
      FijiVillage,
      DenaliForest,
      DenaliCenter,
      CyprusTemple,
      MAX
   }
}
