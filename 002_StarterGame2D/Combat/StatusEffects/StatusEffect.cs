/*
 * Base for timed effects on a creature. Each effect adds itself to its owner when constructed,
 * counts down one unit per DecrementDuration call, and is flagged expired when the count reaches
 * zero. Subclasses set the length and override Apply.
 */
namespace StarterGame2D.Combat.StatusEffects
{
    public abstract class StatusEffect
    {
        public StatusEffect(CreatureInstance owner)
        {
            _owner = owner;
            // Registration with the owner happens inside the base constructor, before any subclass
            // constructor sets the duration.
            _owner.AddStatusEffect(this);
            _bExpired = false;
            _intensity = 1.0f;
        }

        public bool Expired
        {
            get { return _bExpired; }
        }

        public int Duration
        {
            get { return _duration; }
        }

        public float Intensity
        {
            get { return _intensity; }
            set { _intensity = value; }
        }

        protected void SetDuration(int duration)
        {
            _duration = duration;
        }

        public virtual void Apply()
        {
            // do nada
        }

        public virtual void DecrementDuration()
        {
            // Example: a duration of 1 drops to 0 and expires after one call.
            _duration--;
            if (_duration <= 0)
                _bExpired = true;
        }
        
        protected CreatureInstance _owner;
        protected bool _bExpired;
        protected int _duration;
        protected float _intensity;
    }

    public class DefenseBonusEffect : StatusEffect
    {
        public DefenseBonusEffect(CreatureInstance owner)
            : base(owner)
        {
            SetDuration(1);
        }

        public override void Apply()
        {
            // Adds rather than sets, so repeated Apply calls stack. Example: raw defense 20 with a
            // bonus factor of 0.5 and intensity 1 adds 10, truncated to an int.
            _owner.DefenseBonus += (int)((float)_owner.RawDefense * CombatEngine.DefendActionBonus * _intensity);
            base.Apply();
        }
    }
}
