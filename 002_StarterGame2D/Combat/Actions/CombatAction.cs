/*
 * Base battle action that holds the acting creature, the target, a strength multiplier (1.0 by
 * default) and an MP cost. The base Apply only subtracts that cost from the instigator's MP, which
 * is why DefendAction calls it before applying its own effect.
 */
namespace StarterGame2D.Combat.Actions
{
	public abstract class CombatAction
	{
		public CombatAction()
		{
			_instigator = null;
			_target = null;
			_intensity = 1.0f;
			_mpCost = 0;
			_bTargetAllies = false;
		}

		protected CreatureInstance _instigator;
		protected CreatureInstance _target;
		protected float _intensity;
		protected int _mpCost;
		protected bool _bTargetAllies;

		public CreatureInstance Instigator
		{
			get { return _instigator; }
			set { _instigator = value; }
		}

		public CreatureInstance Target
		{
			get { return _target; }
			set { _target = value; }
		}

		public float Intensity
		{
			get { return _intensity; }
			set { _intensity = value; }
		}

		public int MPCost
		{
			get { return _mpCost; }
			set { _mpCost = value; }
		}

		public bool TargetAllies
		{
			get { return _bTargetAllies; }
		}

		public virtual void Apply()
		{
			// Instigator must be set before Apply runs, because it is used here without a null
			// check.
			_instigator.MP -= _mpCost;
		}
	}
}
