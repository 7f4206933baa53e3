namespace StarterGame2D.Entities
{
   /// <summary>
   /// The collection of spells the player (or other monsters) might cast.
   /// </summary>
   public enum SpellTypes
   {
      /// <summary>
      /// Spells run in groups of three tiers: FireWave1 is 0, StoneStrike1 is 3.
      /// </summary>
      FireWave1,
      FireWave2,
      FireWave3,
      StoneStrike1,
      StoneStrike2,
      StoneStrike3,
      WaterBlast1,
      WaterBlast2,
      WaterBlast3,
      Heal1,
      Heal2,
      Heal3,
      MAX
   }
}
