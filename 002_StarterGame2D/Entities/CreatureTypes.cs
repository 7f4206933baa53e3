namespace StarterGame2D.Entities
{
   /// <summary>
   /// The various monsters and npcs added to the game
   /// </summary>
   public enum CreatureTypes
   {
      Hero,
      Sidekick,
      Vixen,
      Goblin,
      StrongGoblin,
      Ogre,
      Troll,
      EnemyVixen,
      SpiceLord1,
      SpiceLord2,
      /// <summary>
      /// MAX is 10, the count of creature kinds listed above it.
      /// </summary>
      MAX
   }
}
