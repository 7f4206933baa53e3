using System.Collections.Generic;

using Microsoft.Xna.Framework.GamerServices;

using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;

using StarterGame2D.WorldInfo;
using StarterGame2D.Profile;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Dialog;

namespace StarterGame2D.Components
{
    /// <summary>
    /// Represents the map cursor component in the world map screen
    /// </summary>
    [TorqueXmlSchemaType]
    public class MapCursorComponent : T2DControlComponent, ITickObject
    {

        #region Torque ownership handling

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        #endregion

        // Description of our map cursor and what we are doing
        #region Inspector variables

        /// <summary>
        /// Represents the threshold on how much analog stick motion is needed to move the cursor around
        /// </summary>
        float _InputThreshold;
        public float InputThreshold
        {
            get { return _InputThreshold; }
            set { _InputThreshold = value; }
        }

        /// <summary>
        /// Represents the angle of a cone of space to look at when moving from one
        /// map location component to another
        /// </summary>
        float _SelectionConeAngle;
        public float SelectionConeAngle
        {
            get { return _SelectionConeAngle; }
            set { _SelectionConeAngle = value; }
        }

        /// <summary>
        /// Represents the time to take when transition from one map location component to another
        /// </summary>
        float _TransitionTime;
        public float TransitionTime
        {
            get { return _TransitionTime; }
            set { _TransitionTime = value; }
        }

        #endregion


        /// <summary>
        /// The world location the cursor is currently on
        /// </summary>
        WorldLocationComponent _CurrentLocation;

        /// <summary>
        /// Represents how much longer we need to take to transition to the current location
        /// </summary>
        float _TransitionCountdown;


        /// <summary>
        /// Process the current control input moves on a fixed timestep basis for the control component
        /// This changes the index of the map cursor when appropriate
        /// </summary>
        /// <param name="move">The current control moves for this control component</param>
        /// <param name="dt">The delta time in seconds since the last tick</param>
        public virtual void ProcessTick(Move move, float dt)
        {
            // Dont do anything if we are in the middle of a transition
            if (FullScreenTransition.Transitioning())
                return;

            // Are we highlighted?
            if (_CurrentLocation == null)
            {
                // Start out default on the highlighted location
                _CurrentLocation = WorldInfoSystem.GetWorldLocation(WorldInfoSystem.DefaultWorldLocationSelection);

                // Begin the animation
                _TransitionCountdown = _TransitionTime;
            }
            else if (_TransitionCountdown == 0) // Not transitioning
            {
                // Only update this part of the system if the dialog system is waiting
                // for input
                if (DialogSystem.IsDialogTransitioning(DialogTypes.StandardText) == false)
                {
                    // Try to move to a new target
                    bool gotMoved = _SearchForNextTarget(move, dt);


                    // Check for button input
                    if (gotMoved == false && _CurrentLocation != null)
                    {
                        // Buttons are read only when the stick did not pick a new target this
                        // tick.
                        if (move.Buttons[0].Pushed)
                        {
                            // Choose it
                            _CurrentLocation.Choose();

                            // Close off the dialog
                            DialogSystem.CloseDialog(DialogTypes.StandardText, _CurrentLocation.GetPosition());
                        }
                        else if (move.Buttons[1].Pushed)
                        {
                            // Mark the world location choice as canceled
                            WorldInfoSystem.SetWorldLocationChoiceCanceled(true);

                            // Cancel the world menu screen by exiting
                            DialogSystem.CloseDialog(DialogTypes.StandardText, _CurrentLocation.GetPosition());
                        }

                        // Allow a purchase of the full game by hitting this
                        if (move.Buttons[2].Pushed && Guide.IsTrialMode)
                        {
                            // Button 2 offers the purchase only in trial mode, whether or not a
                            // confirm or cancel was pushed.
                            CurrentProfileHandler.AttemptPurchase();
                        }
                    }
                }
            }
            else
            {
                // We're transitioning, do that
                _MoveToTarget(dt);
            }
        }

        public virtual void InterpolateTick(float k) {} 

        /// <summary>
        /// Copies our state to the object
        /// </summary>
        /// <param name="obj">A TorqueComponent handler object for us to reference</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // Get the control component base and call the copy too
            base.CopyTo(obj);
        }


        #region Our own behind-the-scenes logic

        /// <summary>
        /// Call this to move the map cursor one step closer to its target
        /// location
        /// </summary>
        /// <param name="dt"></param>
        private void _MoveToTarget(float dt)
        {
            // Loop 
            _TransitionCountdown -= dt;

            // Transition to the new position
            if (_TransitionCountdown <= 0)
            {
                // Reset the timer
                _TransitionCountdown = 0;

                // Open the dialog with the current string
                DialogSystem.OpenDialog(DialogTypes.StandardText, 
                    SceneObject.Position,
                    SceneObject.Position + DIALOG_POSITION_OFFSET,  DIALOG_SIZE,
                    _CurrentLocation.GetDisplayString());
            }
            // Each tick lerps from the current position by 1 - countdown/TransitionTime, so the
            // cursor eases out. With 0.5s total and 0.4s left, it covers a fifth of the remaining
            // gap. The countdown is clamped to 0 first, so the last step lands exactly on the
            // location.
            SceneObject.Position = Microsoft.Xna.Framework.Vector2.Lerp(SceneObject.Position, _CurrentLocation.GetPosition(), 1.0f - (_TransitionCountdown / _TransitionTime));
        }

        /// <summary>
        /// Scene Y grows downward (the stick Y is flipped below), so the dialog opens 100 units
        /// above the cursor.
        /// </summary>
        private Microsoft.Xna.Framework.Vector2 DIALOG_POSITION_OFFSET = new Microsoft.Xna.Framework.Vector2(0f, -100f);

        private Microsoft.Xna.Framework.Vector2 DIALOG_SIZE = new Microsoft.Xna.Framework.Vector2(350f, 110f);

        /// <summary>
        /// The stick counts only if at least one axis reaches 0.5. Below that on both axes, no
        /// search is made.
        /// </summary>
        private const float INPUT_SENSITIVITY = 0.5f;

        /// <summary>
        /// Call this to search for the next target element to transisiton 
        /// to from among all the map cursors
        /// </summary>
        /// <returns>Returns if we have found a new target or not</returns>
        private bool _SearchForNextTarget(Move move, float dt)
        {
            // If we're moving the analog sticks
            if (System.Math.Abs(move.Sticks[0].X) < INPUT_SENSITIVITY &&
                System.Math.Abs(move.Sticks[0].Y) < INPUT_SENSITIVITY)
            {
                // With an idle stick no target is chosen, and button presses are checked in the
                // same tick.
                return false;
            }

            // Go through all the map locations
            // Check for how close we are to our target
            Microsoft.Xna.Framework.Vector2 currentLocation = SceneObject.Position;


            // Take out a list of all the world locations (skipping the first one)
            List < WorldLocationComponent > candidates = new List<WorldLocationComponent>((int)WorldLocation.MAX);
            // Index 0 is skipped. Every unlocked location inside the cone becomes a candidate.
            for (int i = 1; i < (int)WorldLocation.MAX; ++i)
            {
                // Get this for the cone selection logic
                WorldLocationComponent target = WorldInfoSystem.GetWorldLocation((WorldLocation)i);

                // Make a determination about this point (are we close to it via the cone?)
                bool withinAngle = false;

                // Get our normalized direction to check the angle
                Microsoft.Xna.Framework.Vector2 moveDir = new Microsoft.Xna.Framework.Vector2(move.Sticks[0].X, move.Sticks[0].Y);
                // Stick Y is positive upward while scene Y is positive downward, so the stick's Y
                // is flipped.
                moveDir.Y = -moveDir.Y;
                // The stick passed the threshold above, so this vector is never zero here.
                moveDir.Normalize();
                
                // The vector from where we are to the next target point
                Microsoft.Xna.Framework.Vector2 vect = target.GetPosition() - SceneObject.Position;
                vect.Normalize();

                // Check the angle between the two (using the dot product)
                float dot = Microsoft.Xna.Framework.Vector2.Dot(moveDir, vect);
                // The dot product of two unit vectors is the cosine of the angle between them, so
                // Acos gives 0 to PI radians. SelectionConeAngle is the full cone width in
                // degrees, so 90 accepts up to 45 degrees (0.785 rad) either side.
                float angle = (float)System.Math.Acos(dot);

                
                // Convert from radians to degrees
                if (angle < (System.Math.PI * (_SelectionConeAngle * 0.5f)) / 180.0f)
                {
                    withinAngle = true;
                }

                // Grab this location only if we have unlocked it for the player
                if (WorldInfoSystem.IsUnlocked((WorldLocation)i) == false)
                {
                    // Locked locations are rejected even when they are inside the cone.
                    withinAngle = false;
                }

                // Check the angle to see if we're in the cone (else we dont want this thing
                if ( withinAngle )
                {
                    candidates.Add(target);
                }                
            }

            // Find the best candidate to go for (lowest distance from point)
            float lowestDistance = float.MaxValue;
            WorldLocationComponent newTarget = null;
            foreach (WorldLocationComponent target in candidates)
            {
                // Get the distance
                float distance = Microsoft.Xna.Framework.Vector2.Distance(currentLocation, target.GetPosition());
                // The location already selected is never chosen. Among the rest, the nearest by
                // straight-line distance wins.
                if (distance < lowestDistance && target != _CurrentLocation)
                {
                    // Save this stuff off for the later
                    lowestDistance = distance;
                    newTarget = target;
                }
            }

            // If we found a new target, change to that ...
            if (newTarget != null)
            {
                // Close off our last dialog ...
                if (_CurrentLocation != null)
                    DialogSystem.CloseDialog(DialogTypes.StandardText, _CurrentLocation.GetPosition());

                // Remember it
                _CurrentLocation = newTarget;
                // Stored as the default, so the cursor starts here the next time it has no current
                // location.
                WorldInfoSystem.DefaultWorldLocationSelection = _CurrentLocation.Location;
                
                // Start the transition
                _TransitionCountdown = _TransitionTime;


                // Return that we found something new
                return true;
            }


            // No candidate in the cone: the cursor stays put and buttons are still read.
            return false;
        }


        #endregion

        #region ProcessObject function overrides

        /// <summary>
        /// Without the tick callback, ProcessTick is never called.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Succeeded in doing the base and it is our own sort of object?
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // Add a tick callback
            ProcessList.Instance.AddTickCallback(Owner, this);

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
