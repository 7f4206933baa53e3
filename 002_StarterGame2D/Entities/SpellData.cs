/*
 * Holds one spell's type, name, MP cost, elemental affinity and the combat action it performs, and
 * hands out that action with the spell's cost applied.
 */
using System;
using StarterGame2D.Combat.Actions;
using StarterGame2D.Combat.StatusEffects;

namespace StarterGame2D.Entities
{
    public class SpellData
    {
        #region Private Variables

        SpellTypes _spellType;

        string _spellName;
        int _mpCost;

        CombatAction _actionTemplate;
        ElementalAffinity _affinity;

        #endregion

        public SpellData()
        {
        }

        public SpellData(SpellTypes spellType, string spellName, int mpCost, ElementalAffinity affinity, CombatAction actionTemplate)
        {
            _spellType = spellType;
            _spellName = spellName;
            _mpCost = mpCost;
            _affinity = affinity;
            _actionTemplate = actionTemplate;
        }

        public string DisplayName
        {
            get { return _spellName; }
        }

        public int MPCost
        {
            get { return _mpCost; }
        }

        public float Intensity
        {
            // Needs an action template; the parameterless constructor leaves it unset.
            get { return _actionTemplate.Intensity; }
        }

        public SpellTypes Type
        {
            get { return _spellType; }
        }

        public bool IsHealingSpell
        {
            get
            {
                // Only these three Heal types count as healing; every other spell type returns
                // false.
                return Type == SpellTypes.Heal1 ||
                       Type == SpellTypes.Heal2 ||
                       Type == SpellTypes.Heal3;
            }
        }

        /// <summary>Return the action template with this spell's MP cost applied</summary>
        public CombatAction GetActionInstance()
        {
            // Writes the cost onto the stored template before returning it, so every caller
            // receives the template with this spell's cost set.
            _actionTemplate.MPCost = _mpCost;
            return _actionTemplate;
        }
    }
}
