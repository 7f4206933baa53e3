/*
 * Lists the stages a combat passes through, from its start to its three endings.
 */
namespace StarterGame2D.Combat
{
   public enum CombatPhase
   {
      NotStarted,
      JustStarted,
      BeginRound,
      DetermineInitiative,
      PickUnit,
      PrepareUnit,
      AwaitCommand,
      ExecuteCommand,
      ProcessEffects,
      CheckForVictory,
      EndRound,
      Victory,
      Defeated,
      Fled,
      EndInVictory,
      EndInDefeat,
      EndInRetreat,
      /// <summary>
      /// As the last member its value, 17, counts the phases above.
      /// </summary>
      MAX
   }
}
