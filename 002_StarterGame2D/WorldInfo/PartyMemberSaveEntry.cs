/*
 * Plain saved state of one party member in public fields; SpellKnowledge stays null until
 * something assigns it.
 */
using StarterGame2D.Entities;

namespace StarterGame2D.WorldInfo
{
    public class PartyMemberSaveEntry
    {
        public CreatureTypes HeroType;
        public SpiceTypes EquippedSpice;
        public int Experience;
        public int[] SpellKnowledge;

        public PartyMemberSaveEntry()
        {
        }
    }
}
