namespace StarterGame2D.Combat
{
    /// <summary>
    /// Describes what "factions" are allied with what.  (Guaranteed MAX value, for rando sages).
    /// </summary>
    public enum CombatAllegiance
    {
        Player = 0,
        Monster,
        /// <summary>
        /// Keep MAX last so its value, 2, counts the real factions.
        /// </summary>
        MAX
    }
}
