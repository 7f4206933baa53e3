using System;
using System.Collections.Generic;

namespace StarterGame2D.Entities
{
    /// <summary>
    /// Represents data unique to a particular spiced up armor/weapon.
    /// </summary>
    public class SpiceData
    {
        private string              _displayName;
        private SpiceTypes          _spiceType;
        private ElementalAffinity   _affinity;
        private List<SpiceSpellData>    _spells;
        private int _attackBonus;
        private int _defenseBonus;
        private int _agilityBonus;

        /// <summary>
        /// The name shown to the player.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        /// <summary>
        /// What spice should this be? Will be used to lookup in database.
        /// </summary>
        public SpiceTypes Type
        {
            get
            {
                return _spiceType;
            }
        }

        /// <summary>
        /// What element should this have?
        /// </summary>
        public ElementalAffinity Affinity
        {
            get
            {
                return _affinity;
            }
        }

        /// <summary>
        /// The spells associated with this armor/weapon.
        /// </summary>
        public List<SpiceSpellData> SpellList
        {
            // Returns the live list, not a copy, so callers that add or remove entries change this
            // object.
            get
            {
                return (_spells);
            }
        }

        public int AttackBonus
        {
            get
            {
                return _attackBonus;
            }
        }

        public int DefenseBonus
        {
            get
            {
                return _defenseBonus;
            }
        }

        public int AgilityBonus
        {
            get
            {
                return _agilityBonus;
            }
        }

        /// <summary>
        /// Serializing.
        /// </summary>
        public SpiceData()
        {
        }

        /// <summary>
        /// Only this constructor creates the spell list. An instance from the parameterless
        /// constructor has a null SpellList, and AddSpell on it throws. Bonuses are stored as given
        /// with no range check, so negative values pass through.
        /// </summary>
        public SpiceData(SpiceTypes spiceType, 
                         string displayName,
                         ElementalAffinity affinity,
                         int attack, int defense, int agility)
        {
            _displayName = displayName;
            _spiceType = spiceType;
            _affinity = affinity;
            // Eight is only the starting capacity; the list grows past it.
            _spells = new List<SpiceSpellData>(8);
            _attackBonus = attack;
            _defenseBonus = defense;
            _agilityBonus = agility;

            return;
        }

        /// <summary>
        /// Each call appends a new entry, so adding one spell twice gives two entries, each with
        /// its own learn rate.
        /// </summary>
        public void AddSpell(SpellData spell, float learnRate)
        {
            SpiceSpellData newSpiceSpell = new SpiceSpellData();
            newSpiceSpell.SpellData = spell;
            newSpiceSpell.LearnRate = learnRate;
            _spells.Add(newSpiceSpell);
            return;
        }

    }
}
