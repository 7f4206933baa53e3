namespace StarterGame2D.Entities
{
    /// <summary>
    /// The spell data associated with spiced up weapons/armor.
    /// </summary>
    public class SpiceSpellData
    {
        private float       _learnRate;
        private SpellData   _spellData;

        /// <summary>
        /// Exponential-based number that determines not only when a spell is learned, but the "slope" of the learning curve.
        /// </summary>
        public float LearnRate
        {
            get
            {
                return _learnRate;
            }

            // No range check is made, so zero, negative or NaN rates are stored unchanged.
            set
            {
                _learnRate = value;
            }
        }

        /// <summary>
        /// Reference to the spell that this is bonusing.
        /// </summary>
        public SpellData SpellData
        {
            get
            {
                return _spellData;
            }

            // Null is accepted and stored as is.
            set
            {
                _spellData = value;
            }
        }
    }
}
