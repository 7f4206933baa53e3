/*
 * Scenario script entry that, on activation, adds a named character to the kill list in
 * ScenarioInfoSystem and does no further work on updates.
 */
using Microsoft.Xna.Framework;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents
{
    public class AddToKillListEvent : ScenarioEventEntry
    {
        private string _targetCharacter;

        public AddToKillListEvent(string targetCharacter)
        {
            _targetCharacter = targetCharacter;
        }

        protected override void _OnActivate()
        {
            base._OnActivate();
            ScenarioInfoSystem.AddToKillList(_targetCharacter);
        }

        protected override bool _OnUpdate(GameTime gameTime)
        {
            base._OnUpdate(gameTime);
            // Returns true on each update; all of the entry's work happens in _OnActivate.
            return true;
        }
    }
}
