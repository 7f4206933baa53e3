/*
 * Base for timed scenario events aimed at a named field character: activation restarts the
 * inherited delay, then looks the character up by name for subclasses to use through Character.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using StarterGame2D.Components;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents
{
    public abstract class CharacterEventEntry : DelayEventEntry
    {
        private FieldCharacterComponent _character;
        private string _targetCharacter;
        public CharacterEventEntry(string targetCharacter, float delayTime) : base(delayTime)
        {
            _targetCharacter = targetCharacter;
        }
        override protected void _OnActivate()
        {
            base._OnActivate();
            // An empty name skips the lookup, leaving Character as it was set earlier, or null.
            if (_targetCharacter != "")
            {
                _character = ScenarioInfoSystem.GetCharacter(_targetCharacter);
            }
        }
        public FieldCharacterComponent Character
        {
            get
            {
                return _character;
            }
            set
            {
                _character = value;
            }
        }

    }
}
