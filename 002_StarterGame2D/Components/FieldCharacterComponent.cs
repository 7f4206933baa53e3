/*
 * Drives a character on an animated sprite with a two-state machine, idle or walking, advanced
 * every tick once registration adds it to the process list. Callers pick a state with SetIdle or
 * SetWalking. A real change of state plays the matching animation and sets the sprite's velocity
 * from the current direction, walk speed and speed multiplier. While walking, each finished
 * animation cycle restarts the walk and, for the player character, reports one step to
 * ScenarioInfoSystem. Helpers convert between the eight compass directions and axis vectors, and
 * CopyTo carries the configured properties to a clone.
 */
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;

using StarterGame2D.Entities;
using StarterGame2D.WorldInfo;
using StarterGame2D.Scenes;
using StarterGame2D.Dialog;
using StarterGame2D.ScreenEffects;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;

using Microsoft.Xna.Framework;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class FieldCharacterComponent : TorqueComponent, ITickObject
    {
        #region private members

        string _ID;
        CreatureTypes _creatureType;
        string _nameOverride;

        /// <summary>returns whether the character is currently moving</summary>
        public bool IsMoving()
        {
            // Any nonzero velocity counts as moving, so a character that entered Idle (which
            // zeroes velocity) reports false.
            return _animatedSprite.Physics.Velocity != Vector2.Zero;
        }

        /// <summary>Force the direction of the character.  For blockmoves, this forces the animation direction when the block should be facing a direction not dictated by the velocity</summary>
        public void SetDirection(FieldCharacterDirection direction)
        {
            // Only stores the direction; animation and velocity pick it up at the next state
            // switch or walk restart, and in Idle the next tick shows the frame for it.
            _currentDirection = direction;
        }

        public void SetIdle()
        {
            // Does nothing if already idle, because _SwitchCharacterState ignores a switch to the
            // current state.
            _SwitchCharacterState(FieldCharacterState.Idle);
        }

        public void SetWalking(FieldCharacterDirection direction)
        {
            // The direction is stored before the switch so _StartWalkingAnimation uses it; if
            // already walking the switch is skipped, and the new direction only takes effect when
            // the current walk animation finishes.
            SetDirection(direction);
            _SwitchCharacterState(FieldCharacterState.Walking);
        }

        /// <summary>
        /// Classifies each axis as negative, positive or inside the dead zone given by threshold,
        /// with positive Y meaning a north direction here; e.g. (0.5, 0.9) with threshold 0.3 gives
        /// NE, and a vector inside the dead zone on both axes falls back to E.
        /// </summary>
        public FieldCharacterDirection GetDirectionFromVector(Vector2 directionVector, float threshold)
        {
            FieldCharacterDirection result = FieldCharacterDirection.E;

            if (directionVector.Y > threshold)
            {
                if (directionVector.X < -threshold)
                {
                    result = FieldCharacterDirection.NW;
                }
                else if (directionVector.X > threshold)
                {
                    result = FieldCharacterDirection.NE;
                }
                else
                {
                    result = FieldCharacterDirection.N;
                }
            }
            else if (directionVector.Y < -threshold)
            {
                if (directionVector.X < -threshold)
                {
                    result = FieldCharacterDirection.SW;
                }
                else if (directionVector.X > threshold)
                {
                    result = FieldCharacterDirection.SE;
                }
                else
                {
                    result = FieldCharacterDirection.S;
                }
            }
            else
            {
                if (directionVector.X < -threshold)
                {
                    result = FieldCharacterDirection.W;
                }
                else if (directionVector.X > threshold)
                {
                    result = FieldCharacterDirection.E;
                }
            }

            return result;
        }

        /// <summary>
        /// Each axis component is -1, 0 or 1 and diagonals are not normalized, so NE gives (1, -1)
        /// with length about 1.41, and a velocity built from it is that much faster than a straight
        /// one.
        /// </summary>
        public Vector2 GetVectorFromDirection(FieldCharacterDirection direction)
        {
            Vector2 dirVector = Vector2.Zero;

            switch (direction)
            {
                case FieldCharacterDirection.NE:
                case FieldCharacterDirection.N:
                case FieldCharacterDirection.NW:
                    // North directions map to negative Y here.
                    dirVector.Y = -1;
                    break;

                case FieldCharacterDirection.SW:
                case FieldCharacterDirection.S:
                case FieldCharacterDirection.SE:
                    dirVector.Y = 1;
                    break;
            }

            // X is set by a second, separate switch, so the diagonal cases appear in both switches
            // while N and S leave X at 0.
            switch (direction)
            {
                case FieldCharacterDirection.NW:
                case FieldCharacterDirection.W:
                case FieldCharacterDirection.SW:
                    dirVector.X = -1;
                    break;
                case FieldCharacterDirection.E:
                case FieldCharacterDirection.NE:
                case FieldCharacterDirection.SE:
                    dirVector.X = 1;
                    break;
            }

            return dirVector;
        }

        public Vector2 GetRelativeSpot(FieldCharacterDirection direction)
        {
            // move it the length of our own size always
            Vector2 norm = GetVectorFromDirection(direction);
            // Offsets by 1.25 times the object's size on each nonzero axis; e.g. size (32, 48) and
            // direction NE give position plus (40, -60), and W gives position plus (-40, 0).
            norm.X *= (SceneObject.Size.X * 1.25f);
            norm.Y *= (SceneObject.Size.Y * 1.25f);

            return norm + SceneObject.Position;
        }

        /// <summary>
        /// Called each tick through the callback added in _OnRegister; any state other than Idle or
        /// Walking does nothing.
        /// </summary>
        public virtual void ProcessTick(GarageGames.Torque.Sim.Move move, float dt)
        {
            // ignore if we're disabled
            if (!_bEnabled)
                return;
            
            switch (_currentState)
            {
                case FieldCharacterState.Idle:
                    _UpdateIdle(move, dt);
                    break;
                case FieldCharacterState.Walking:
                    _UpdateWalking(move, dt);
                    break;
            }
        }

        /// <summary>
        /// Left empty; all per-tick work happens in ProcessTick.
        /// </summary>
        public virtual void InterpolateTick(float k)
        {}

        /// <summary>Enable or disable the tick process of this character</summary>
        public void SetEnabled(bool bEnabled)
        {
            // Disabling only stops the tick updates; the sprite's current velocity and animation
            // are left as they are, and _OnRegister sets the flag back to true.
            _bEnabled = bEnabled;
        }

        /// <summary>
        /// Copies only the configured properties; current direction, state, sprite reference and
        /// enabled flag are not copied. obj must be a FieldCharacterComponent, because the result
        /// of the as-cast is used directly.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FieldCharacterComponent castObj = obj as FieldCharacterComponent;

            castObj.ID = ID;
            castObj.CreatureType = CreatureType;
            castObj.NameOverride = NameOverride;
            castObj.IdleAnimation = IdleAnimation;
            castObj.WalkAnimationE = WalkAnimationE;
            castObj.WalkAnimationNE = WalkAnimationNE;
            castObj.WalkAnimationN = WalkAnimationN;
            castObj.WalkAnimationNW = WalkAnimationNW;
            castObj.WalkAnimationW = WalkAnimationW;
            castObj.WalkAnimationSW = WalkAnimationSW;
            castObj.WalkAnimationS = WalkAnimationS;
            castObj.WalkAnimationSE = WalkAnimationSE;
            castObj.WalkSpeed = WalkSpeed;
            castObj.IsPlayerCharacter = IsPlayerCharacter;
            castObj.SpeedMultiplier = SpeedMultiplier;
            castObj.DefaultDirection = DefaultDirection;
            castObj.CollisionEvent = CollisionEvent;
        }

        #endregion private members

        #region accessors

        public T2DSceneObject SceneObject
        {
            // Null when the owner is not a T2DSceneObject; _OnRegister refuses such owners.
            get { return Owner as T2DSceneObject; }
        }

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public CreatureTypes CreatureType
        {
            get { return _creatureType; }
            set { _creatureType = value; }
        }

        public string NameOverride
        {
            get { return _nameOverride; }
            set { _nameOverride = value; }
        }

        /// <summary>
        /// Becomes the current direction every time the component registers.
        /// </summary>
        FieldCharacterDirection _defaultDirection = FieldCharacterDirection.N;

        public FieldCharacterDirection DefaultDirection
        {
            get { return _defaultDirection; }
            set { _defaultDirection = value; }
        }

        T2DAnimationData _idleAnimation;

        public T2DAnimationData IdleAnimation
        {
            get { return _idleAnimation; }
            set { _idleAnimation = value; }
        }

        /// <summary>
        /// One walk animation per direction, indexed by the direction's integer value, so every
        /// direction value must lie between 0 and MAX.
        /// </summary>
        T2DAnimationData[] _walkAnimation = new T2DAnimationData[(int)FieldCharacterDirection.MAX];

        public T2DAnimationData WalkAnimationE
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.E]; }
            set { _walkAnimation[(int)FieldCharacterDirection.E] = value; }
        }

        public T2DAnimationData WalkAnimationNE
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.NE]; }
            set { _walkAnimation[(int)FieldCharacterDirection.NE] = value; }
        }

        public T2DAnimationData WalkAnimationN
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.N]; }
            set { _walkAnimation[(int)FieldCharacterDirection.N] = value; }
        }

        public T2DAnimationData WalkAnimationNW
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.NW]; }
            set { _walkAnimation[(int)FieldCharacterDirection.NW] = value; }
        }

        public T2DAnimationData WalkAnimationW
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.W]; }
            set { _walkAnimation[(int)FieldCharacterDirection.W] = value; }
        }

        public T2DAnimationData WalkAnimationSW
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.SW]; }
            set { _walkAnimation[(int)FieldCharacterDirection.SW] = value; }
        }

        public T2DAnimationData WalkAnimationS
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.S]; }
            set { _walkAnimation[(int)FieldCharacterDirection.S] = value; }
        }

        public T2DAnimationData WalkAnimationSE
        {
            get { return _walkAnimation[(int)FieldCharacterDirection.SE]; }
            set { _walkAnimation[(int)FieldCharacterDirection.SE] = value; }
        }

        float _walkSpeed;

        public float WalkSpeed
        {
            get { return _walkSpeed; }
            set { _walkSpeed = value; }
        }

        bool _isPlayerCharacter;

        public bool IsPlayerCharacter
        {
            get { return _isPlayerCharacter; }
            set { _isPlayerCharacter = value; }
        }

        /// <summary>
        /// Scales the walk speed when a walk starts; e.g. WalkSpeed 40 with multiplier 1.5 gives 60
        /// along a straight axis, and the default 1 leaves WalkSpeed unchanged.
        /// </summary>
        float _speedMultiplier = 1.0f;

        public float SpeedMultiplier
        {
            get { return _speedMultiplier; }
            set { _speedMultiplier = value; }
        }

        /// <summary>enable or disable this character's tick process</summary>
        bool _bEnabled = true;

        string _collisionEvent;

        public string CollisionEvent
        {
            get { return _collisionEvent; }
            set { _collisionEvent = value; }
        }

        #endregion accessors

        #region FieldCharcater_Variables

        /// <summary>
        /// The initial N is replaced by DefaultDirection in _OnRegister.
        /// </summary>
        FieldCharacterDirection _currentDirection = FieldCharacterDirection.N;

        public FieldCharacterDirection CurrentDirection
        {
            get { return _currentDirection; }
        }

        T2DAnimatedSprite _animatedSprite;
        /// <summary>
        /// Starts at the enum's zero value, and a switch to that same state is ignored, so the
        /// first request for it runs no entry actions.
        /// </summary>
        FieldCharacterState _currentState;

        public FieldCharacterState CurrentState
        {
            get { return _currentState; }
        }

        #endregion variables

        #region Override Methods

        /// <summary>
        /// Entry actions run only on an actual change, so repeated SetIdle or SetWalking calls do
        /// not restart animations. Entering Idle stops movement and plays the idle animation;
        /// entering Walking starts the walk for the current direction.
        /// </summary>
        void _SwitchCharacterState(FieldCharacterState newState)
        {
            if (newState != _currentState)
            {
                _currentState = newState;

                switch (_currentState)
                {
                    case FieldCharacterState.Idle:
                        _animatedSprite.Physics.Velocity = Vector2.Zero;
                        _animatedSprite.PlayAnimation(_idleAnimation);
                        break;
                    case FieldCharacterState.Walking:
                        _StartWalkingAnimation();
                        break;
                    default:
                        break;
                }
            }
        }

        void _UpdateIdle(GarageGames.Torque.Sim.Move move, float dt)
        {
            // Uses the direction's integer value as the frame index, so the idle animation holds
            // one frame per direction, in enum order.
            _animatedSprite.SetAnimationFrame((uint)_currentDirection);
        }

        void _UpdateWalking(GarageGames.Torque.Sim.Move move, float dt)
        {
            // One walk animation counts as one step: when it stops playing, a step is reported for
            // the player and walking restarts with the current direction, which is how a direction
            // set during walking takes effect.
            if (!_animatedSprite.IsAnimationPlaying)
            {
                if (IsPlayerCharacter)
                {
                    ScenarioInfoSystem.InformOfPlayerStep();
                }
                _StartWalkingAnimation();
            }
        }

        void _StartWalkingAnimation()
        {
            _animatedSprite.PlayAnimation(_walkAnimation[(int)_currentDirection]);
            // Velocity is the axis vector times speed times multiplier; e.g. direction S,
            // WalkSpeed 30 and multiplier 1 give (0, 30).
            _animatedSprite.Physics.Velocity = GetVectorFromDirection(_currentDirection) * _walkSpeed * _speedMultiplier;
        }

        #endregion Override Methods

        #region Public Methods

        /// <summary>
        /// Base registration and the owner type check come first; only after both pass are the tick
        /// callback added, the character reported to ScenarioInfoSystem, ticking enabled and the
        /// direction reset. The state is not reset here.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            ProcessList.Instance.AddTickCallback(this.Owner, this);
            _animatedSprite = (SceneObject as T2DAnimatedSprite);

            ScenarioInfoSystem.AddCharacter(this);

            _bEnabled = true;
            _currentDirection = _defaultDirection;

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        #endregion
    }
}
