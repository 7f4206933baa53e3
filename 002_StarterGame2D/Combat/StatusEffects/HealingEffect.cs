/*
 * Restores hit points to the owner once when applied. The base healing is scaled by the effect's
 * intensity, the amount is shown on screen (zero if the owner is dead), and the base class then
 * finishes the application.
 */
using StarterGame2D.Combat.Actions;

namespace StarterGame2D.Combat.StatusEffects
{
    public class HealingEffect : InstantEffect
    {
        int _healing;

        public int Healing
        {
            get { return _healing; }
        }

        public HealingEffect(CreatureInstance owner, int healing) : base(owner)
        {
            _healing = healing;
        }

        public override void Apply()
        {
            int amount = 0;

            if (_owner.IsAlive)
            {
                amount = (int)(_healing * _intensity);
                _owner.HP += amount;
            }

            CombatUI.DisplayDamage(_owner.AvatarPosition, amount, true);

            base.Apply();
        }
    }
}
