/*
 * Morphs a sprite toward a new size. MorphToBeast turns off the sprite's FieldCharacterComponent
 * if it has one, plays the morph sound and animation, and starts a timer at 1.0. Each tick then
 * lowers the timer by dt and moves the size linearly from the size captured at registration toward
 * TargetSize, reaching it when the timer hits 0.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;
using StarterGame2D.Sound;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType()]
    public class SpiceLordComponent : TorqueComponent, ITickObject
    {
        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

        public T2DAnimationData MorphToBeastAnimation
        {
            get { return _morphToBeastAnimation; }
            set { _morphToBeastAnimation = value; }
        }

        public Vector2 TargetSize
        {
            get { return _targetSize; }
            set { _targetSize = value; }
        }

        #region ITickObject Members

        public virtual void ProcessTick(Move move, float dt)
        {
            if (_morphTimer > 0.0f)
            {
                _morphTimer -= dt;
                if (_morphTimer < 0.0f)
                    _morphTimer = 0.0f;
                //Morph progress: 0 = done, 1 = starting
                Vector2 sizeDelta = _targetSize - _initialSize;
                // With the timer at 0.25, an initial 32 x 32 and a target of 64 x 64, the size is
                // 32 + 32 * 0.75 = 56 per side; the clamp above makes the last step land exactly
                // on the target.
                _animatedSprite.Size = _initialSize + sizeDelta * (1 - _morphTimer);
            }
        }


        public virtual void InterpolateTick(float k)
        {
        }
        #endregion

        /// <summary>
        /// Copies the animation and target only; the clone records its own starting size when it
        /// registers.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            SpiceLordComponent component = obj as SpiceLordComponent;
            component.MorphToBeastAnimation = MorphToBeastAnimation;
            component.TargetSize = TargetSize;
        }

        public void MorphToBeast()
        {
            FieldCharacterComponent fieldCharacterComponent = _animatedSprite.Components.FindComponent<FieldCharacterComponent>();
            if (fieldCharacterComponent != null)
            {
                fieldCharacterComponent.SetEnabled(false);
            }

            SoundSystem.Play(SoundDefs.MorphSound);

            _animatedSprite.PlayAnimation(_morphToBeastAnimation);
            _morphTimer = 1.0f;
        }
#region Impl
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) ||!(owner is T2DSceneObject))
            {
                return false;
            }

            ProcessList.Instance.AddTickCallback(Owner, this);

            _animatedSprite = (T2DAnimatedSprite)SceneObject;

            // Taken at registration, so a morph always starts from this size, not from the size at
            // the moment MorphToBeast is called.
            _initialSize = _animatedSprite.Size;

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

        T2DAnimatedSprite _animatedSprite;

        T2DAnimationData _morphToBeastAnimation;

        Vector2 _targetSize;
        Vector2 _initialSize;
        /// <summary>
        /// Zero means no morph is running; ProcessTick does nothing until MorphToBeast sets it to
        /// 1.
        /// </summary>
        float _morphTimer = 0.0f;
    }
}
