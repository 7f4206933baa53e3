namespace StarterGame2D.Combat
{
   /// <summary>
   /// The various states a Hero prompter can be in during its run.
   /// </summary>
   internal enum HeroPromptState
   {
      Starting,
      SelectingAction,
      SelectingSpell,
      SelectingTarget,
      /// <summary>
      /// Holds until the TextMenu transition ends, then moves to the queued state.
      /// </summary>
      WaitingOnDialog,
      Done
   }
}
