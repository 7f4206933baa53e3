using ExtensionLib;
using StarterGame2D.Combat;

namespace StarterGame2D.Entities
{
    /// <summary>
    /// This represents a raw data definition for our primary playable character(s)
    /// </summary>
    public class HeroData : CreatureData
    {
        // Hero specific stuff (field artwork, and the experience table)
        string _fieldCharacterTemplate;
        ExperienceTable _experienceTable;
        /// <summary>
        /// There is one knowledge value per spell type, clamped to 0..100, where 100 means the
        /// spell is mastered and appears in InherentSpellList.
        /// </summary>
        int[] _spellKnowledge = new int[(int)SpellTypes.MAX];

        /// <summary>
        /// The experience table is left unset here. MaxHP, MaxMP, Attack, Defense, Agility, Level
        /// and the experience properties all read it and throw until ExperienceTable is assigned.
        /// </summary>
        public HeroData():base(CreatureTypes.Hero)
        {

        }

        public HeroData(CreatureTypes type)
            : base(type)
        {
            _ResetSpellKnowledge();
        }

        /// <summary>
        /// Get/Set the hero name
        /// </summary>
        public string HeroName
        {
            get { return _name; }
            set { _name = value;  }
        }

        /// <summary>
        /// Get/Set the field character template (path to the sprite to use when
        /// he is walking around), i.e. "~/data/sprites/hero/field_sprite.xml"
        /// </summary>
        public string FieldCharacterTemplate
        {
            get { return _fieldCharacterTemplate; }
            set { _fieldCharacterTemplate = value;  }
        }

        /// <summary>
        /// Get/Set the max hp, deferring to the experience table for
        /// bonus added in
        /// </summary>
        public override int MaxHP
        {
            // For example, a base of 60 plus an HPBonus of 25 reads as 85. The spice bonus applies
            // only to attack, defense and agility, not to HP or MP.
            get { return _maxHP + _experienceTable.HPBonus; }
            set { _maxHP = value; }
        }

        /// <summary>
        /// Get/Set the max mp, deferring to the experience table for
        /// bonus added in
        /// </summary>
        public override int MaxMP
        {
            get { return _maxMP + _experienceTable.MPBonus; }
            set { _maxMP = value; }
        }

        /// <summary>
        /// Get/Set the attack stat, deferring to the experience table for
        /// bonus added in
        /// </summary>
        public override int Attack
        {
            // Each read repeats the spice lookup. With no spice equipped, only the base value and
            // the experience bonus count.
            get { return _attack + _experienceTable.AttackBonus + (EquippedSpice != null ? EquippedSpice.AttackBonus : 0); }
            set { _attack = value; }
        }

        /// <summary>
        /// Get/Set the defense stat, deferring to the experience table for
        /// bonus added in
        /// </summary>
        public override int Defense
        {
            get { return _defense + _experienceTable.DefenseBonus + (EquippedSpice != null ? EquippedSpice.DefenseBonus : 0); }
            set { _defense = value; }
        }

        /// <summary>
        /// Get/Set the agility stat, deferring to the experience table for
        /// bonus added in
        /// </summary>
        public override int Agility
        {
            get { return _agility + _experienceTable.AgilityBonus + (EquippedSpice != null ? EquippedSpice.AgilityBonus : 0); }
            set { _agility = value; }
        }

        /// <summary>
        /// Set the experience table that we are going to use for them
        /// </summary>
        public ExperienceTable ExperienceTable
        {
            set { _experienceTable = value; }
        }

        /// <summary>
        /// Get the current level of this hero
        /// </summary>
        public int Level
        {
            get { return _experienceTable.Level; }
        }

        /// <summary>
        /// Get/Set the current experience pts of this hero
        /// </summary>
        public int ExperiencePoints
        {
            get { return _experienceTable.Experience; }
            set { _experienceTable.Experience = value; }
        }

        /// <summary>
        /// Get/Set the spell knowledge
        /// </summary>
        public int[] SpellKnowledge
        {
            get { return _spellKnowledge; }
            // The array is stored as given, not copied, so the caller shares it afterwards. The
            // spell list is then rebuilt from it.
            set { _spellKnowledge = value; _UpdateSpellListFromSpellKnowledge(); }
        }

        /// <summary>
        /// How much experience we need to reach the next level
        /// </summary>
        public int ExperienceForNextLevel
        {
            get { return _experienceTable.NextLevelBoundary; }
        }

        /// <summary>
        /// Heroes display their own name
        /// </summary>
        /// <returns></returns>
        public override string GetDisplayName()
        {
            return _name;
        }

        /// <summary>
        /// Creates an object instance of the creature data
        /// </summary>
        /// <param name="allegiance">What side does this thing fight under</param>
        /// <returns>The CreatureInstance item</returns>
        public override CreatureInstance CreateCreatureInstance(CombatAllegiance allegiance)
        {
            return new HeroInstance(allegiance, this);
        }

        public static HeroData Create(CreatureTypes type, string name, string fieldCharacterTemplate, ExperienceTable experienceTable,
                                      int maxHP, int maxMP, int attack, int defense, int agility,
                                      ElementalAffinity affinity, string avatarTemplate)
        {
            HeroData newData = new HeroData(type);
            CreatureData asCreatureData = newData;

            // SetCreatureValues takes a ref CreatureData, so the new hero is passed through an
            // upcast local that points to the same object.
            CreatureData.SetCreatureValues(
                ref asCreatureData, name, maxHP, maxMP, attack, defense, agility,
                affinity, avatarTemplate, 0 /* Not using this function for spells */, 0.0f /* Not using this for spells */);
            // This must run before any stat is read, because it is what assigns the experience
            // table.
            SetHeroValues(
                ref newData, fieldCharacterTemplate, experienceTable);



            return newData;
        }


        protected static void SetHeroValues(ref HeroData targetHero, string fieldCharacterTemplate, ExperienceTable experienceTable)
        {
            targetHero.FieldCharacterTemplate = fieldCharacterTemplate;
            targetHero.ExperienceTable = experienceTable;
        }


        /// <summary>
        /// Returns whether a creature type is from this set or not ...
        /// </summary>
        /// <param name="creatureType"></param>
        /// <returns></returns>
        public static bool IsAHeroType(CreatureTypes creatureType)
        {
            bool isOfHeroType = false;
            switch (creatureType)
            {
                case CreatureTypes.Hero:
                case CreatureTypes.Sidekick:
                case CreatureTypes.Vixen:
                    isOfHeroType = true;
                    break;
            }

            return isOfHeroType;
        }

        /// <summary>
        /// Adds a positive amount of experience points and learn spells if they can be mastered
        /// via spice pts
        /// </summary>
        /// <param name="addAmount"></param>
        /// <param name="spicePointAmount"></param>
        public void AddExperiencePoints(int addAmount, int spicePointAmount = 0)
        {
            // Experience goes through the table first, then spice points feed spell learning from
            // the currently equipped spice.
            _experienceTable.SetExperiencePoints(_experienceTable.Experience + addAmount);
            _AddToSpellKnowledge(spicePointAmount);
        }

        /// <summary>
        /// Gets the battle spell knowledge for a certain spell this character has
        /// </summary>
        /// <param name="spell"></param>
        /// <returns></returns>
        public int GetSpellKnowledge(SpellData spell)
        {
            return _spellKnowledge[(int)spell.Type];
        }
        
        public void _ResetSpellKnowledge()
        {
            for (int i = 0; i < (int)SpellTypes.MAX; ++i)
            {
                _spellKnowledge[i] = 0;
            }
        }

        /// <summary>
        /// Adds new spells to the spell knowledge if they are applicable
        /// </summary>
        public void _AddToSpellKnowledge(int spicePointAmount)
        {
            // Without an equipped spice, spice points are discarded.
            if (_equippedSpice != SpiceTypes.MAX)
            {
                SpiceData thisSpice = EntityDatabase.GetSpice(_equippedSpice);

                foreach (SpiceSpellData spell in thisSpice.SpellList)
                {
                    SpellData spellData = spell.SpellData;
                    int previousKnowledge = _spellKnowledge[(int)spellData.Type];

                    // For example, knowledge 95, 3 spice points and rate 5 gives 95 + 15 = 110,
                    // which is clamped to 100.
                    _spellKnowledge[(int)spellData.Type] += (int)(spicePointAmount * spell.LearnRate);
                    if (_spellKnowledge[(int)spellData.Type] > 100)
                        _spellKnowledge[(int)spellData.Type] = 100;

                    // Add it to our current spell list if we completely mastered this
                    if (_spellKnowledge[(int)spellData.Type] >= 100 && previousKnowledge < 100)
                    {
                        // The previousKnowledge check ensures a spell is added only when it
                        // crosses 100, never again on later gains.
                        InherentSpellList.Add(spellData);
                    }
                }
            }
        }

        private void _UpdateSpellListFromSpellKnowledge()
        {
            // Any spell in the list is dropped unless its knowledge is at least 100.
            InherentSpellList.Clear();
            for (int i = 0; i < (int)SpellTypes.MAX; ++i)
            {
                // Completely mastered it, dude
                if (_spellKnowledge[i] >= 100)
                {
                    SpellData spellData = EntityDatabase.GetSpell((SpellTypes)i);
                    InherentSpellList.Add(spellData);
                }
            }
        }
    }
}
