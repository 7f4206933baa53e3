/*
 * Torque component that scales its sprite owner from nothing toward a target size, spinning it as
 * it grows. On registration it records the sprite's original size, sets the scale to zero at once,
 * turns on color blending and puts the sprite on layer -15. SetScale chooses the target scale, or
 * jumps straight to it. ProcessTick then eases the current scale toward the target, but only while
 * the full-screen transition is not paused. Each eased tick sets size to base size × scale and
 * rotation to 2880 × (1 − scale).
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Util;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Materials;
using StarterGame2D.ScreenEffects;

using Vector2 = Microsoft.Xna.Framework.Vector2;

namespace StarterGame2D.Components
{
	[TorqueXmlSchemaType]
	public class TransitionSpinComponent : GarageGames.Torque.Core.TorqueComponent, GarageGames.Torque.Sim.ITickObject
	{
		#region Properties

		public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }

		#endregion

		#region Variables

		private Vector2 _baseDimensions = Vector2.One;
		private float _targetScale;
		private float _currentScale;
		private float _interpolationSpeed = 6.0f;

		#endregion

		#region Methods

		#region ITickable

		/// <inheritdoc />
		public virtual void ProcessTick(GarageGames.Torque.Sim.Move move, float dt)
		{
			if (!FullScreenTransition.IsPaused() && _currentScale != _targetScale)
			{
				// Exponential easing: each tick closes speed × dt of the remaining gap. With a
				// speed of 6 at 1/60 s per tick, scale goes 0 → 0.1 → 0.19 on the way to 1. The
				// step grows with frame time.
				_currentScale += (_targetScale - _currentScale) * (_interpolationSpeed * dt);

				// Easing never quite reaches the target, so the scale snaps to it within 0.05.
				// This also makes the inequality test above fail and stops further updates.
				if (Math.Abs(_currentScale - _targetScale) < 0.05f)
				{
					_currentScale = _targetScale;
				}

                SceneObject.Size = _baseDimensions * _currentScale;
                // Rotation is 2880 (eight turns of 360) at scale 0 and 0 at full scale, so the
                // sprite unwinds as it grows.
                SceneObject.Rotation = 2880.0f * (1.0f - _currentScale);
			}
		}

		/// <inheritdoc />
		public virtual void InterpolateTick(float k)
		{
		}

		#endregion

		/// <inheritdoc />
		public override void CopyTo(GarageGames.Torque.Core.TorqueComponent obj)
		{
			base.CopyTo(obj);
		}

		public float GetCurrentScale()
		{
			return _currentScale;
		}

		public void SetScale( float scaleVal, bool bImmediate = false )
		{
			_targetScale = scaleVal;

			if (bImmediate)
			{
				_currentScale = _targetScale;
				// The immediate path updates size only; rotation keeps its last value until the
				// next eased tick.
				SceneObject.Size = _baseDimensions * _currentScale;
			}
		}

		/// <summary>
		/// Called when registering the component with an owner.
		/// </summary>
		/// <param name="owner">The owner being registered with.</param>
		/// <returns>True if successful, false otherwise.</returns>
		protected override bool _OnRegister( TorqueObject owner )
		{
			// Check parent, and Owner Type
			if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
				return false;
			// Add this to the sceneprocess list
			ProcessList.Instance.AddTickCallback(Owner, this);

			// Registration needs the owner to be a T2DStaticSprite whose material is a
			// SimpleMaterial, since both casts are used directly.
			T2DStaticSprite sprite = owner as T2DStaticSprite;
			SimpleMaterial material = sprite.Material as SimpleMaterial;
			material.IsColorBlended = true;

			// The full size must be captured here, before SetScale(0, true) shrinks the sprite,
			// because later scaling multiplies against it.
			_baseDimensions.X = sprite.Size.X;
			_baseDimensions.Y = sprite.Size.Y;

			SetScale( 0.0f, true );

			SceneObject.Layer = -15;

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
