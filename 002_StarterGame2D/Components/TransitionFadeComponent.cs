/*
 * Fades the owning 2D sprite toward a target alpha each tick. SetAlpha sets the target, and with
 * bImmediate also jumps straight to it; ProcessTick then eases the current alpha toward that
 * target and pushes it into the sprite's VisibilityLevel and Visible flag. Registration hooks the
 * tick, turns on colour blending in the material and starts fully transparent. While
 * FullScreenTransition reports a pause, the fade holds where it is.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using StarterGame2D.ScreenEffects;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class TransitionFadeComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Alpha that ProcessTick moves toward; set only through SetAlpha.
        /// </summary>
        private float _targetAlpha;
        private float _currentAlpha;
        /// <summary>
        /// Fraction of the remaining gap closed per second of dt; larger values make the fade
        /// finish faster.
        /// </summary>
        private float _interpolationSpeed = 8f;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            // Returning early freezes the fade in place without losing the target.
            if (FullScreenTransition.IsPaused())
                return;

            if (_currentAlpha != _targetAlpha)
            {
                // Each tick closes part of the gap. Example: current 0, target 1, dt 1/60 gives a
                // step of 8/60 of the gap, so alpha goes 0, 0.133, 0.249 and so on.
                _currentAlpha += (_targetAlpha - _currentAlpha) * (_interpolationSpeed * dt);
                // The snap ends the approach, which would otherwise shrink the gap forever, and
                // lets alpha reach exactly 0 so Visible can turn false.
                if (Math.Abs(_currentAlpha - _targetAlpha) < 0.05f)
                    _currentAlpha = _targetAlpha;

                SceneObject.VisibilityLevel = _currentAlpha;
                SceneObject.Visible = _currentAlpha == 0 ? false : true;
            }                
        }

        public virtual void InterpolateTick(float k) 
        { 
        }

        /// <summary>
        /// Copies this TransitionFadeComponent's data into another TransitionFadeComponent object.
        /// </summary>
        /// <param name="obj">The TransitionFadeComponent object to copy data to.</param>
        public override void CopyTo(TorqueComponent obj)
        {
            // Copy data from base class(es).
            base.CopyTo(obj);
        }

        public float GetCurrentAlpha()
        {
            return _currentAlpha;
        }

        /// <summary>
        /// Without bImmediate only the target changes and the sprite updates on later ticks.
        /// </summary>
        public void SetAlpha(float alphaVal, bool bImmediate = false)
        {
            _targetAlpha = alphaVal;

            if (bImmediate)
            {
                _currentAlpha = _targetAlpha;
                SceneObject.VisibilityLevel = _currentAlpha;
                SceneObject.Visible = _currentAlpha == 0 ? false : true;
            }
        }

        #region TorqueComponent Overrides

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Owners that are not T2DSceneObject are refused before any callback or material
            // change is made.
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            // Registers this component for ProcessTick calls on each tick of the owner.
            ProcessList.Instance.AddTickCallback(Owner, this);
            
            T2DStaticSprite sprite = owner as T2DStaticSprite;
            SimpleMaterial mat = sprite.Material as SimpleMaterial;
            mat.IsColorBlended = true;

            // Starts hidden at once, so a later SetAlpha fades in from zero.
            SetAlpha(0f, true);
            SceneObject.Layer = -10;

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
