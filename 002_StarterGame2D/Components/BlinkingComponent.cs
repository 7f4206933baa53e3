using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class BlinkingComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// One full cycle takes this long: fully visible, down to hidden at half the period (0.75
        /// s), then back to fully visible.
        /// </summary>
        private const float BLINK_PERIOD = 1.5f;  //in seconds, visible to hidden and back
        private const float DRAIN_SPEED = 1.0f;   //visibility lost per second once drained

        private float _blinkTimer;
        private bool _bDrained;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            if (_bDrained)
            {
                if (SceneObject.Visible)
                {
                    // Clamped at zero. From full visibility at 1.0, the fade-out takes one second.
                    SceneObject.VisibilityLevel = Math.Max(SceneObject.VisibilityLevel - DRAIN_SPEED * dt, 0f);
                    // When the level reaches zero the object is hidden and this branch stops
                    // changing it. Blinking resumes only if the component registers again.
                    SceneObject.Visible = SceneObject.VisibilityLevel > 0f;
                }
                return;
            }

            // The modulo keeps the timer in [0, BLINK_PERIOD), so a long dt wraps around instead
            // of growing the timer without bound.
            _blinkTimer = (_blinkTimer + dt) % BLINK_PERIOD;
            // Triangle wave: timer 0 gives 1, 0.375 gives 0.5, 0.75 gives 0, and 1.125 gives 0.5
            // again.
            SceneObject.VisibilityLevel = Math.Abs(1f - 2f * _blinkTimer / BLINK_PERIOD);
        }

        public virtual void InterpolateTick(float k)
        {
        }

        /// <summary>
        /// Copies this BlinkingComponent's data into another BlinkingComponent object.
        /// </summary>
        /// <param name="obj">The BlinkingComponent object to copy data to.</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // Copy data from base class(es).
            base.CopyTo(obj);
        }

        /// <summary>
        /// Ends the blinking and fades the owner out.
        /// </summary>
        public void DrainBlink()
        {
            _bDrained = true;
        }

        #region TorqueComponent Overrides

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            ProcessList.Instance.AddTickCallback(Owner, this);

            // Reset on every registration, so a re-registered object blinks again from full
            // visibility.
            _blinkTimer = 0f;
            _bDrained = false;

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
