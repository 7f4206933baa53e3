/*
 * Base for scenario event conditions; IsTrue reports false unless overridden.
 */
using GarageGames.Torque.Core;

namespace StarterGame2D.ScenarioEvents.EventConditions
{
	public abstract class EventCondition
	{
		public EventCondition()
		{
		}

		public virtual bool IsTrue()
		{
			return false;
		}
	}
}
