/*
 * Scenario event that, after the base activation, marks the world location given at construction
 * as unlocked in WorldInfoSystem.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using StarterGame2D.Components;

namespace StarterGame2D.ScenarioEvents
{
	class UnlockLocationEvent : ScenarioEventEntry
	{
		private StarterGame2D.WorldInfo.WorldLocation _unlockLocation;
		public UnlockLocationEvent(StarterGame2D.WorldInfo.WorldLocation unlockLocation)
		{
			_unlockLocation = unlockLocation;
		}

		protected override void _OnActivate()
		{
			base._OnActivate();
			StarterGame2D.WorldInfo.WorldInfoSystem.SetUnlocked(_unlockLocation);
		}
    }
}
