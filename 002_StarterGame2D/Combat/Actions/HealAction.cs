/*
 * A combat action aimed at allies: on Apply it creates a HealingEffect for the target with this
 * action's intensity, and plays the instigator's magic animation, the named effect on the target
 * and the heal sound.
 */
using StarterGame2D.Combat.StatusEffects;
using StarterGame2D.Entities;
using StarterGame2D.Sound;

namespace StarterGame2D.Combat.Actions
{
    public class HealAction : CombatAction
    {
        private string _effectName;

        public HealAction(string effectName)
        {
            _effectName = effectName;
            _bTargetAllies = true;
        }

        public override void Apply()
        {
            base.Apply();
            // The amount comes from the physical damage formula with no elemental affinity.
            int healing = CombatEngine.CalculatePhysicalDamage(_instigator, ElementalAffinity.None, _target);

            StatusEffect status = new HealingEffect(_target, healing);
            status.Intensity = this.Intensity;

            _instigator.PlayMagicAnimation();
            _target.PlayEffect(_effectName);
            SoundSystem.Play(SoundDefs.HealSound);
        }
    }
}
