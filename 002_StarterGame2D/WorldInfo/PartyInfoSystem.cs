/*
 * Holds the party as static state: the member list, the owned spice types with a resolved
 * SpiceData list mirrored from them, and a list of save entries. Reset builds the starting party.
 * PreparePartyForSerialization copies members into save entries, and
 * InitializePartyFromSerialization rebuilds members from those entries.
 */
using System;
using System.Collections.Generic;
using StarterGame2D.Entities;

namespace StarterGame2D.WorldInfo
{
    public static class PartyInfoSystem
    {
        public static void Reset()
        {
            ResetParty();
            AddPartyMember(CreatureTypes.Hero);
            AddPartyMember(CreatureTypes.Sidekick);
            AddPartySpice(SpiceTypes.RedZone);
            AddPartySpice(SpiceTypes.PureSport);
            AddPartySpice(SpiceTypes.HighEndurance);
            AddPartySpice(SpiceTypes.ClassicScent);
            // These indexes rely on ResetParty having cleared the list, so the Hero is at 0 and
            // the Sidekick at 1.
            _partyMembers[0].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.RedZone);
            _partyMembers[1].EquippedSpice = EntityDatabase.GetSpice(SpiceTypes.ClassicScent);
        }

        public static void ResetParty()
        {
            _partyMembers.Clear();
            _partySpiceTypes.Clear();
            // Rebuilding after the clear also empties the resolved spice list, keeping it matched
            // to the type list.
            _UpdatePartySpiceList();
        }

        public static void AddPartyMember(CreatureTypes memberType)
        {
            HeroData newMember = (HeroData)EntityDatabase.GetCreature(memberType);
            
            _partyMembers.Add(newMember);
        }

        public static void PreparePartyForSerialization()
        {
            _partyMemberSave.Clear();

            foreach (HeroData member in _partyMembers)
            {
                PartyMemberSaveEntry entry = new PartyMemberSaveEntry();

                entry.HeroType = member.Type;
                // SpiceTypes.MAX marks no equipped spice, because the entry stores a type rather
                // than a reference.
                entry.EquippedSpice = (member.EquippedSpice != null) ? member.EquippedSpice.Type : SpiceTypes.MAX;
                entry.Experience = member.ExperiencePoints;
                entry.SpellKnowledge = member.SpellKnowledge;

                _partyMemberSave.Add(entry);
            }
        }

        public static void InitializePartyFromSerialization()
        {
            // Only members are cleared and rebuilt; the spice lists are left as they are.
            _partyMembers.Clear();

            foreach (PartyMemberSaveEntry entry in _partyMemberSave)
            {
                HeroData newMember = (HeroData)EntityDatabase.GetCreature(entry.HeroType);

                if (entry.EquippedSpice != SpiceTypes.MAX)
                    newMember.EquippedSpice = EntityDatabase.GetSpice(entry.EquippedSpice);
                else
                    newMember.EquippedSpice = null;

                newMember.ExperiencePoints = entry.Experience;
                newMember.SpellKnowledge = entry.SpellKnowledge;

                _partyMembers.Add(newMember);
            }
        }

        public static List<HeroData> PartyMembers
        {
            get { return _partyMembers; }
            // Replaces the list reference itself, unlike the PartySpiceTypes setter, which also
            // rebuilds the resolved list.
            set { _partyMembers = value; }
        }
        static List<HeroData> _partyMembers = new List<HeroData>(4);

        public static List<PartyMemberSaveEntry> PartyMemberSaves
        {
            get { return _partyMemberSave; }
            set { _partyMemberSave = value; }
        }
        static List<PartyMemberSaveEntry> _partyMemberSave = new List<PartyMemberSaveEntry>(4);

        /* SPICE */

        public static List<SpiceTypes> PartySpiceTypes
        {
            get { return _partySpiceTypes; }
            // Replacing the type list rebuilds _partySpice so the two lists stay in step.
            set { _partySpiceTypes = value; _UpdatePartySpiceList(); }
        }
        static List<SpiceTypes> _partySpiceTypes = new List<SpiceTypes>(12);

        public static void AddPartySpice(SpiceTypes spiceType)
        {
            _partySpiceTypes.Add(spiceType);
            _UpdatePartySpiceList();
        }

        /// <summary>
        /// Resolves each owned type through EntityDatabase in order, so _partySpice[i] matches
        /// _partySpiceTypes[i]. Duplicate types give duplicate entries.
        /// </summary>
        private static void _UpdatePartySpiceList()
        {
            _partySpice.Clear();

            foreach (SpiceTypes spiceType in _partySpiceTypes)
            {
                SpiceData spiceData = EntityDatabase.GetSpice(spiceType);
                _partySpice.Add(spiceData);
            }
        }

        public static List<SpiceData> PartySpice
        {
            // The returned list is rebuilt in place whenever the type list changes through this
            // class.
            get { return _partySpice; }
        }
        static List<SpiceData> _partySpice = new List<SpiceData>(12);
    }
}
