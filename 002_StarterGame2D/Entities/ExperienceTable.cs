/*
 * Tracks a character's experience points and derives level and cumulative stat bonuses from them.
 * The constructor builds a fixed table of twenty rising XP thresholds. Level is the count of
 * thresholds that the current XP strictly exceeds, and each bonus property sums that many leading
 * entries of a per-stat table assigned from outside. Nothing is cached, so every Level, bonus or
 * NextLevelBoundary read rescans the thresholds against the current XP.
 */
namespace StarterGame2D.Entities
{
    public class ExperienceTable
    {
        public const int MAX_LEVEL = 20;
        private const int BASE_XP_PER_LEVEL = 200;
        private const float XP_PER_LEVEL_INFLATION_RATE = 0.65f;
        private const int DEBUG_STAT_BONUS = 1;

        /// <summary>
        /// Ascending XP thresholds, built once by _SetupLevelBoundaries; index i holds the amount
        /// XP must exceed to pass level i + 1.
        /// </summary>
        private int[] _levelBoundaries;

        /// <summary>
        /// Per-stat gain tables, where entry i is added once XP passes threshold i. They stay null
        /// until assigned through the public properties, and reading a bonus above level 1 while
        /// its table is null throws.
        /// </summary>
        private int[] _hpBonusTable;
        private int[] _mpBonusTable;
        private int[] _attackBonusTable;
        private int[] _defenseBonusTable;
        private int[] _agilityBonusTable;

        private int _experiencePoints;

        public ExperienceTable()
        {
            _experiencePoints = 0;
            _SetupLevelBoundaries();
        }

        public int HPBonus
        {
            get
            {
                return _CalculateBonusAmount(_hpBonusTable);
            }
        }
        public int MPBonus
        {
            get
            {
                return _CalculateBonusAmount(_mpBonusTable);
            }
        }
        public int AttackBonus
        {
            get
            {
                return _CalculateBonusAmount(_attackBonusTable);
            }
        }
        public int DefenseBonus
        {
            get
            {
                return _CalculateBonusAmount(_defenseBonusTable);
            }
        }
        public int AgilityBonus
        {
            get
            {
                return _CalculateBonusAmount(_agilityBonusTable);
            }
        }
        public int Level
        {
            get
            {
                // Ranges from 1 at zero XP up to MAX_LEVEL + 1 once XP exceeds the last threshold.
                return _CalculateLevel() + 1;
            }
        }
        
        public int Experience
        {
            get
            {
                return _experiencePoints;
            }
            // Stores the value as given, with no clamping, unlike SetExperiencePoints.
            set
            {
                _experiencePoints = value;
            }
        }

        public int[] HPBonusTable
        {
            get { return _hpBonusTable; }
            set { _hpBonusTable = value; }
        }

        public int[] MPBonusTable
        {
            get { return _mpBonusTable; }
            set { _mpBonusTable = value; }
        }

        public int[] AttackBonusTable
        {
            get { return _attackBonusTable; }
            set { _attackBonusTable = value; }
        }

        public int[] DefenseBonusTable
        {
            get { return _defenseBonusTable; }
            set { _defenseBonusTable = value; }
        }

        public int[] AgilityBonusTable
        {
            get { return _agilityBonusTable; }
            set { _agilityBonusTable = value; }
        }

        public int NextLevelBoundary
        {
            get
            {
                int currentLevel = _CalculateLevel();
                // Below the top level this is the threshold XP must exceed to go up; otherwise it
                // is the same cap that SetExperiencePoints clamps to.
                if (currentLevel < MAX_LEVEL)
                {
                    return _levelBoundaries[currentLevel];
                }
                else
                {
                    return (_levelBoundaries[MAX_LEVEL - 1] + 1);
                }
            }
        }

        public void SetExperiencePoints(int expAmount)
        {
            _experiencePoints = expAmount;
            // Clamps to one above the last threshold, the lowest XP at the top level; negative
            // amounts are stored unchanged.
            if (_experiencePoints > _levelBoundaries[MAX_LEVEL - 1] + 1)
            {
                _experiencePoints = _levelBoundaries[MAX_LEVEL - 1] + 1;
            }
        }

        private void _SetupLevelBoundaries()
        {
            _levelBoundaries = new int[MAX_LEVEL];
            int baseXPAmount = BASE_XP_PER_LEVEL;
            // Each threshold is recorded before growing: 200, then doubled to 400, then 400 +
            // (int)(400 * 0.65) = 660, then 660 + 429 = 1089, and so on.
            for (int i = 0; i < MAX_LEVEL; i++)
            {
                _levelBoundaries[i] = baseXPAmount;
                if (i > 0)
                {
                    // From index 10 the growth rate is halved to 0.325, and every step truncates
                    // to int.
                    if (i >= 10)
                    {
                        baseXPAmount += (int)(((float)baseXPAmount) * XP_PER_LEVEL_INFLATION_RATE * 0.5f);
                    }
                    else
                    {
                        baseXPAmount += (int)(((float)baseXPAmount) * XP_PER_LEVEL_INFLATION_RATE);
                    }
                }
                else
                {
                    baseXPAmount += baseXPAmount;   // Initial XP amount is twice the base.
                }
            }
        }

        private int _CalculateBonusAmount(int[] bonusTable)
        {
            int bonusAmount = 0;
            int numBonuses = _CalculateLevel();
            // Sums one entry per level gained past 1; at Level 3 with table {5, 3, 4} the result
            // is 5 + 3 = 8. Entries past the table's end are skipped, so a short table stops
            // adding.
            for (int i = 0; i < numBonuses; i++)
            {
                if (i < bonusTable.Length)
                    bonusAmount += bonusTable[i];
            }
            return bonusAmount;            
        }

        private int _CalculateLevel()
        {
            int currentLevel;
            // Stops at the first threshold XP does not exceed, so XP equal to a threshold stays at
            // the lower level: 200 gives 0 and 201 gives 1.
            for (currentLevel = 0; currentLevel < MAX_LEVEL && _experiencePoints > _levelBoundaries[currentLevel]; currentLevel++)
                ;
            return currentLevel;
        }
    }
}
