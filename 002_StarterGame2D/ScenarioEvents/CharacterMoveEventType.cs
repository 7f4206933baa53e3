namespace StarterGame2D.ScenarioEvents
{
   /// <summary>
   /// The various movement types possible in CharacterMoveEvents
   /// </summary>
   public enum CharacterMoveEventType
   {
      /// <summary>
      /// Idle is 0, so an unassigned move type reads as Idle.
      /// </summary>
      Idle,
      Walk
   }
}
