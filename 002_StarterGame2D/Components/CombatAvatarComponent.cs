/*
 * Drives a combatant's sprite. Each action method plays a one-shot animation, and each tick
 * switches back to the idle animation once nothing is playing. Every animation has its own scale,
 * which multiplies the size the sprite had when the component registered. A defeated flag stops
 * the idle fallback so nothing replaces the death animation until Restore clears it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Materials;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType()]
    public class CombatAvatarComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Set by Defeated and cleared by Restore; while it is set, ProcessTick never switches back
        /// to idle.
        /// </summary>
        bool _bDefeated = false;
        /// <summary>
        /// Sprite size captured in _OnRegister; every animation scale multiplies it, so 64 x 64 at
        /// scale 1.5 becomes 96 x 96.
        /// </summary>
        private Vector2 _BaseSize;

        private T2DAnimationData _IdleAnimation;    
        private T2DAnimationData _AttackAnimation;
        private T2DAnimationData _MagicAnimation;
        private T2DAnimationData _DamagedAnimation;
        private T2DAnimationData _DeathAnimation;

        private float _IdleAnimationScale;
        private float _AttackAnimationScale;
        private float _MagicAnimationScale;
        private float _DamagedAnimationScale;
        private float _DeathAnimationScale;

        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

        public T2DAnimationData IdleAnimation
        {
            get { return _IdleAnimation; }
            set { _IdleAnimation = value; }
        }

        public float IdleAnimationScale
        {
            get { return _IdleAnimationScale; }
            set { _IdleAnimationScale = value; }
        }

        public T2DAnimationData AttackAnimation
        {
            get { return _AttackAnimation; }
            set { _AttackAnimation = value; }
        }

        public float AttackAnimationScale
        {
            get { return _AttackAnimationScale; }
            set { _AttackAnimationScale = value; }
        }

        public T2DAnimationData MagicAnimation
        {
            get { return _MagicAnimation; }
            set { _MagicAnimation = value; }
        }

        public float MagicAnimationScale
        {
            get { return _MagicAnimationScale; }
            set { _MagicAnimationScale = value; }
        }

        public T2DAnimationData DamagedAnimation
        {
            get { return _DamagedAnimation; }
            set { _DamagedAnimation = value; }
        }

        public float DamagedAnimationScale
        {
            get { return _DamagedAnimationScale; }
            set { _DamagedAnimationScale = value; }
        }

        public T2DAnimationData DeathAnimation
        {
            get { return _DeathAnimation; }
            set { _DeathAnimation = value; }
        }

        public float DeathAnimationScale
        {
            get { return _DeathAnimationScale; }
            set { _DeathAnimationScale = value; }
        }

        public Vector2 BaseSize
        {
            get
            {
                return _BaseSize;
            }
        }

        #region ITickObject Members

        public virtual void ProcessTick(Move move, float dt)
        {
            T2DAnimatedSprite rAnimatedSprite = SceneObject as T2DAnimatedSprite;
            if (!_bDefeated)
            {
                // One-shot animations end on their own, and the next tick after that returns the
                // sprite to idle at the idle scale.
                if (!rAnimatedSprite.IsAnimationPlaying)
                {
                    rAnimatedSprite.PlayAnimation(_IdleAnimation);
                    rAnimatedSprite.Size = _BaseSize * _IdleAnimationScale;
                }
            }
        }


        public virtual void InterpolateTick(float k)
        {
        }
        #endregion

        /// <summary>
        /// Copies animations and scales only; the clone captures its own base size when it
        /// registers.
        /// </summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            CombatAvatarComponent component = obj as CombatAvatarComponent;
            component.IdleAnimation = IdleAnimation;
            component.AttackAnimation = AttackAnimation;
            component.MagicAnimation = MagicAnimation;
            component.DamagedAnimation = DamagedAnimation;
            component.DeathAnimation = DeathAnimation;
            component.IdleAnimationScale = IdleAnimationScale;
            component.AttackAnimationScale = AttackAnimationScale;
            component.MagicAnimationScale = MagicAnimationScale;
            component.DamagedAnimationScale = DamagedAnimationScale;
            component.DeathAnimationScale = DeathAnimationScale;
        }

        public void PerformAttack()
        {
            T2DAnimatedSprite rAnimatedSprite = SceneObject as T2DAnimatedSprite;
            rAnimatedSprite.PlayAnimation(_AttackAnimation);
            rAnimatedSprite.Size = _BaseSize * _AttackAnimationScale;
        }

        public void PerformMagic()
        {
            T2DAnimatedSprite rAnimatedSprite = SceneObject as T2DAnimatedSprite;
            rAnimatedSprite.PlayAnimation(_MagicAnimation);
            rAnimatedSprite.Size = _BaseSize * _MagicAnimationScale;
        }

        public void TakeDamage()
        {
            T2DAnimatedSprite rAnimatedSprite = SceneObject as T2DAnimatedSprite;
            rAnimatedSprite.PlayAnimation(_DamagedAnimation);
            rAnimatedSprite.Size = _BaseSize * _DamagedAnimationScale;
        }

        public void Defeated()
        {
            T2DAnimatedSprite rAnimatedSprite = SceneObject as T2DAnimatedSprite;
            _bDefeated = true;
            rAnimatedSprite.PlayAnimation(_DeathAnimation);
            rAnimatedSprite.Size = _BaseSize * _DeathAnimationScale;
        }

        public void Restore()
        {
            T2DAnimatedSprite rAnimatedSprite = SceneObject as T2DAnimatedSprite;
            _bDefeated = false;
            rAnimatedSprite.PlayAnimation(_IdleAnimation);
            rAnimatedSprite.Size = _BaseSize * _IdleAnimationScale;
        }

#region Impl
        /// <summary>
        /// Refuses owners that are not T2DSceneObjects. Otherwise it registers for tick callbacks
        /// and records the current size, which then counts as scale 1 for every animation.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
            {
                return false;
            }

            ProcessList.Instance.AddTickCallback(Owner, this);
            _BaseSize = SceneObject.Size;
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
