/*
 * Defend action: pays the base MP cost, then builds a defense-bonus effect on the instigator at
 * this action's intensity and plays the defense animation.
 */
namespace StarterGame2D.Combat.Actions
{
	public class DefendAction : CombatAction
	{
		public DefendAction() : base()
		{
		}

		public override void Apply()
		{
			base.Apply();

			StatusEffects.StatusEffect effect = new StatusEffects.DefenseBonusEffect(_instigator);
			effect.Intensity = this.Intensity;

			_instigator.PlayDefenseAnimation();
		}
	}
}
