/*
 * When applied, this instant effect subtracts scaled damage from its owner, plays the death or
 * hurt animation and shows the number in the combat UI.
 */
namespace StarterGame2D.Combat.StatusEffects
{
    public class DamageEffect : InstantEffect
    {
        private int _damage;

        public DamageEffect(CreatureInstance owner, int damage) : base(owner)
        {
            _damage = damage;
        }

        public int Damage
        {
            get
            {
                return _damage;
            }
        }

        public override void Apply()
        {
            // Scaled by the inherited _intensity and truncated, so 25 at 0.5 gives 12.
            int iDamage = (int)(_damage * _intensity);

            int iOriginalHP = _owner.HP;

            _owner.HP -= iDamage;
            if (!_owner.IsAlive)
            {
                _owner.PlayDeathAnimation();
            }
            else if (_owner.HP < iOriginalHP)
            {
                _owner.PlayDamagedAnimation();
            }

            CombatUI.DisplayDamage(_owner.AvatarPosition, iDamage, false);

            base.Apply();
        }
    }
}
