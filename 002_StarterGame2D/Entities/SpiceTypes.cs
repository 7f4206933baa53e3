namespace StarterGame2D.Entities
{
   /// <summary>
   /// SpiceTypes enum.  The collection of spices in the game,
   /// including their Plus versions.
   /// </summary>
   public enum SpiceTypes
   {
      Fiji,
      Denali,
      Matterhorn,
      Cyprus,
      RedZone,
      HighEndurance,
      PureSport,
      ClassicScent,
      /// <summary>
      /// Plus versions take 8 to 11 in base order, each its base plus 4.
      /// </summary>
      RedZonePlus,
      HighEndurancePlus,
      PureSportPlus,
      ClassicScentPlus,
      MAX
   }
}
