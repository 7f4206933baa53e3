/*
 * Event condition that holds once WorldInfoSystem reports its stored location as cleared, checked
 * fresh on every IsTrue call.
 */
using GarageGames.Torque.Core;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents.EventConditions
{
	public class ScenarioClearCondition : EventCondition
	{
		private WorldLocation _location;

		public ScenarioClearCondition(WorldLocation location)
			: base()
		{
			_location = location;
		}

		public override bool IsTrue()
		{
			return WorldInfoSystem.IsCleared( _location );
		}
	}
}
