/*
 * Resolves one attack against a single target: base bookkeeping first, then damage from
 * CombatEngine, then a cap for hero targets, then a DamageEffect carrying the damage, and finally
 * animation and sound chosen by whether the attack is physical and by its elemental affinity.
 */
using StarterGame2D.Combat.StatusEffects;
using StarterGame2D.Entities;
using StarterGame2D.Sound;

namespace StarterGame2D.Combat.Actions
{
    public class AttackAction : CombatAction
    {
        /// <summary>
        /// Picks the presentation branch in Apply: attack animation and hit or miss sound when
        /// true, magic animation and an affinity sound when false.
        /// </summary>
        private bool _bPhysical;
        /// <summary>
        /// Effect name played on the target; the physical branch plays it only when damage is
        /// non-zero.
        /// </summary>
        private string _effectName;        
        private ElementalAffinity _affinity;

        /// <summary>
        /// Defaults give a plain physical hit with no affinity and the "attackEffect" visual.
        /// </summary>
        public AttackAction()
        {
            _bPhysical = true;
            _effectName = "attackEffect";            
            _affinity = ElementalAffinity.None;
        }
        public AttackAction(bool bPhysical, string effectName, ElementalAffinity affinity)
        {
            _bPhysical = bPhysical;
            _effectName = effectName;            
            _affinity = affinity;
        }

        public bool Physical
        {
            get { return _bPhysical; }
            set { _bPhysical = value; }
        }

        public override void Apply()
        {
            base.Apply();            
            int damage = CombatEngine.CalculatePhysicalDamage(_instigator, _affinity, _target);
            bool bLowerCapSet = false;

            // Only hero targets are capped. Example: MaxHP 100, damage 50, Intensity 2 gives 100,
            // which is at least 75, so damage becomes 75 and the effect's intensity is forced to
            // 1.
            if (HeroData.IsAHeroType(_target.CreatureType))
            {
                int finalDamage = (int)((float)damage * this.Intensity);
                if (finalDamage >= (int)((float)_target.MaxHP*0.75f))
                {
                    damage = (int)((float)_target.MaxHP * 0.75f);
                    bLowerCapSet = true;
                }
            }

            StatusEffect status = new DamageEffect(_target, damage);
            // When the cap fired, intensity 1 keeps the capped value from being scaled again;
            // otherwise the action's own intensity passes through.
            status.Intensity = bLowerCapSet == true ? 1.0f : this.Intensity;

            if (_bPhysical)
            {
                _instigator.PlayAttackAnimation();
                if (damage != 0)
                {
                    _target.PlayEffect(_effectName);
                    SoundSystem.Play(SoundDefs.NormalAttack);
                }
                else
                {
                    SoundSystem.Play(SoundDefs.MissSound);
                }
            }
            else
            {
                _instigator.PlayMagicAnimation();
                _target.PlayEffect(_effectName);

                // Affinities other than Fire, Stone and Water play no sound, though the effect
                // still shows.
                switch (_affinity)
                {
                    case ElementalAffinity.Fire:
                        SoundSystem.Play(SoundDefs.FireAttack);
                        break;
                    case ElementalAffinity.Stone:
                        SoundSystem.Play(SoundDefs.EarthAttack);
                        break;
                    case ElementalAffinity.Water:
                        SoundSystem.Play(SoundDefs.WaterAttack);
                        break;
                }
            }
        }        
    }
}
