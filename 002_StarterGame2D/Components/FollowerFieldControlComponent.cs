/*
 * Makes a field character trail another character, named by FollowTargetID. Each tick it counts
 * down two timers and looks up the target lazily on the first enabled tick. It then either walks
 * toward the target through the cached FieldCharacterComponent or, once close enough, turns to the
 * target's facing and idles. A half-second lock on direction changes and a half-second minimum
 * walk keep the follower from flickering between directions or stopping mid-step.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class FollowerFieldControlComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public string FollowTargetID
        {
            get { return _followTargetID; }
            set { _followTargetID = value; }
        }

        public float TurnThreshold
        {
            get { return _turnThreshold; }
            set { _turnThreshold = value; }
        }

        public float FollowDistance
        {
            get { return _followDistance; }
            set { _followDistance = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            // Both timers are clamped to exactly zero so the == 0 test further down holds.
            // Example: 0.5 minus three ticks of 0.2 ends at 0, not -0.1.
            if (_directionChangeTimer > 0)
            {
                _directionChangeTimer -= dt;
                if (_directionChangeTimer < 0)
                {
                    _directionChangeTimer = 0.0f;
                }
            }

            if (_minWalkTimer > 0)
            {
                _minWalkTimer -= dt;
                if (_minWalkTimer < 0)
                {
                    _minWalkTimer = 0.0f;
                }
            }

            if (_controlEnabled)
            {
                if (_followTarget == null)
                {
                    // The first enabled tick only finds the target and copies its direction. The
                    // follower starts moving on the next tick.
                    _followTarget = WorldInfo.ScenarioInfoSystem.GetCharacter(_followTargetID);
                    _lastDirection = _followTarget.CurrentDirection;
                }
                else
                {
                    Vector2 toCenter = _followTarget.SceneObject.Position - SceneObject.Position;
                    toCenter.Y *= -1; // Move is inverse of engine position aspect
                    Vector2 toCenterNorm = toCenter;
                    toCenterNorm.Normalize();

                    SceneObject.CollisionsEnabled = (toCenter.Length() < 800);
                    // Collision stays on only within 800 units of the target, checked every tick
                    // whether or not the follower walks.
                    if (toCenter.Length() > _followDistance)
                    {
                        FieldCharacterDirection charDir = _fieldCharacterComponent.GetDirectionFromVector(toCenterNorm, _turnThreshold);
                        // While the lock runs, the previous direction is kept even if the vector
                        // now points elsewhere. A new direction is taken only after the lock
                        // expires, and taking one restarts the 0.5 second lock.
                        if (_directionChangeTimer > 0)
                        {
                            charDir = _lastDirection;
                        }
                        else
                        {
                            _lastDirection = charDir;
                            _directionChangeTimer = 0.5f;
                        }

                        // Restarted on every walking tick, so idling can happen only 0.5 seconds
                        // after the follower last had to walk.
                        _minWalkTimer = 0.5f;
                        _fieldCharacterComponent.SetWalking(charDir);
                    }
                    else 
                    {
                        // If we've reached here, we're within 'Arrival' distance.
                        // Jump to the Target's +proper+ facing, and idle out, unless
                        // we have to finish an animation.
                        if (_minWalkTimer == 0)
                        {
                            _fieldCharacterComponent.SetDirection(_followTarget.CurrentDirection);
                            _fieldCharacterComponent.SetIdle();
                        }
                    }
                }
            }
        }

        public virtual void InterpolateTick(float k)
        {
            // do nothing
        }

        /// <summary>
        /// Handles disabling character control when components are disabled or
        /// subsequently re-enabled.
        /// </summary>
        /// <param name="bEnabled">True to enable control, false to disable control</param>
        public void SetControlEnabled(bool bEnabled)
        {
            // Acting only on a change means repeated calls with the same value don't re-idle the
            // character. The null check covers calls made before registration found the
            // FieldCharacterComponent.
            if (_controlEnabled != bEnabled)
            {                
                // if disabling control, set character to idle
                if (!bEnabled && _fieldCharacterComponent != null)
                {
                    _fieldCharacterComponent.SetIdle();
                }
                _controlEnabled = bEnabled;
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            // Copies only the three configurable settings. Timers, the looked-up target and the
            // cached component are rebuilt when the copy registers.
            base.CopyTo(obj);

            FollowerFieldControlComponent ffcc = obj as FollowerFieldControlComponent;

            ffcc.FollowTargetID = FollowTargetID;
            ffcc.FollowDistance = FollowDistance;
            ffcc.TurnThreshold = TurnThreshold;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Owners that aren't T2DSceneObjects are rejected, because SceneObject casts the owner
            // and would return null.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            ProcessList.Instance.AddTickCallback(Owner, this);

            // Clearing the target forces a fresh lookup by ID on the next enabled tick.
            _followTarget = null;
            _fieldCharacterComponent = SceneObject.Components.FindComponent<FieldCharacterComponent>();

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

        private FieldCharacterComponent _fieldCharacterComponent;

        /// <summary>
        /// Resolved lazily from _followTargetID by ProcessTick, not at registration.
        /// </summary>
        private FieldCharacterComponent _followTarget;
        private FieldCharacterDirection _lastDirection;
        private float _directionChangeTimer;
        private float _minWalkTimer;

        private string _followTargetID;
        private float _turnThreshold;
        private float _followDistance;

        private bool _controlEnabled = true;
    }
}
