/*
 * Status effect with no duration: applying it flags it expired at once, before the base apply
 * runs.
 */
using StarterGame2D.Utility;

namespace StarterGame2D.Combat.StatusEffects
{
    public abstract class InstantEffect : StatusEffect
    {
        public InstantEffect(CreatureInstance owner)
            : base(owner)
        {

        }

        public override void Apply()
        {
            _bExpired = true;
            base.Apply();
        }


    }
}
