/*
 * Scenario entry that, when activated, sets a named character's speed multiplier and then turns it
 * to idle or walking in a given direction. Direction MAX acts as a "keep current facing" marker,
 * so the three-argument constructor leaves the character facing where it already was; the shorter
 * constructors use multiplier 1.0.
 */
using StarterGame2D.Components;

namespace StarterGame2D.ScenarioEvents
{
    public class CharacterMoveEvent : CharacterEventEntry
    {
        private float _speedMultiplier;
        private CharacterMoveEventType _moveType;
        private FieldCharacterDirection _targetDirection;

        public CharacterMoveEvent(string targetCharacter, CharacterMoveEventType moveType, float delayTime)
            : base(targetCharacter, delayTime)
        {
            _speedMultiplier = 1.0f;
            _moveType = moveType;
            // MAX is treated in _OnActivate as "no direction given", falling back to
            // Character.CurrentDirection.
            _targetDirection = FieldCharacterDirection.MAX;
        }
        public CharacterMoveEvent(string targetCharacter, CharacterMoveEventType moveType, FieldCharacterDirection direction, float delayTime)
            : base(targetCharacter, delayTime)
        {
            _speedMultiplier = 1.0f;
            _moveType = moveType;
            _targetDirection = direction;
        }
        public CharacterMoveEvent(string targetCharacter, CharacterMoveEventType moveType, FieldCharacterDirection direction, float speedMultiplier, float delayTime)
            : base(targetCharacter, delayTime)
        {
            _speedMultiplier = speedMultiplier;            
            _moveType = moveType;
            _targetDirection = direction;
        }

        protected override void _OnActivate()
        {
            base._OnActivate();
            
            FieldCharacterDirection dir = _targetDirection != FieldCharacterDirection.MAX ? _targetDirection : Character.CurrentDirection;
            
            // Written on every activation, so a later entry built with the default 1.0 undoes an
            // earlier custom speed.
            Character.SpeedMultiplier = _speedMultiplier;
            switch (_moveType)
            {
                case CharacterMoveEventType.Idle:
                    // Direction is set before SetIdle so the character stops facing the requested
                    // way.
                    Character.SetDirection(dir);
                    Character.SetIdle();
                    break;
                case CharacterMoveEventType.Walk:
                    Character.SetWalking(dir);
                    break;
            }            
        }

        protected override void _OnDeactivate()
        {
            base._OnDeactivate();
        }
    }
}
