#if WINDOWS_PHONE
#else
using StarterGame2D;
#endif

using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Util;
using GarageGames.Torque.Materials;
using StarterGame2D.Utility;
using Microsoft.Xna.Framework.Graphics;
using ExtensionLib;

namespace StarterGame2D.Components
{
// - - - - - - - - - - - - - - - - - - -
// This class controls a HP and MP meter for combat sprites
// - - - - - - - - - - - - - - - - - - -    
    [TorqueXmlSchemaType]
    public class BattleMeterComponent : TorqueComponent, ITickObject
    {
        private Vector2 _baseSize;
        private float _targetValue;
        private float _currentValue;
        private T2DSceneObject _meterFillTemplate;
        private T2DSceneObject _meterFillInstance;
        private T2DSceneObject _meterFillBackTemplate;
        private T2DSceneObject _meterFillBackInstance;
        private float _fillRate;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public T2DSceneObject MeterFillTemplate
        {
            get { return _meterFillTemplate; }
            set { _meterFillTemplate = value; }
        }

        public T2DSceneObject MeterFillBackTemplate
        {
            get { return _meterFillBackTemplate; }
            set { _meterFillBackTemplate = value; }
        }

        public float FillRate
        {
            get { return _fillRate; }
            set { _fillRate = value; }
        }

        public void  SetTargetValue(float targetValue)
        {
            _targetValue = targetValue;
        }

        public virtual void ProcessTick(Move move, float dt)
        {
            if (_targetValue != _currentValue)
            {
                if (_currentValue > _targetValue)
                {
                    _currentValue -= _fillRate * dt;
                    if (_currentValue < _targetValue)
                        _currentValue = _targetValue;
                }
                else
                    if (_currentValue < _targetValue)
                    {
                        _currentValue += _fillRate * dt;
                        if (_currentValue > _targetValue)
                            _currentValue = _targetValue;
                    }
            }
            Vector2 size = _baseSize;
            size.X *= _targetValue;
            _meterFillInstance.Size = size;
            Vector2 pos = SceneObject.Position;
            pos.X += _baseSize.X * -.5f + (_meterFillInstance.Size.X - 10f) * 0.5f + 5f + 5f * (1f - _targetValue);
            _meterFillInstance.Position = pos;

            size = _baseSize;
            size.X *= _currentValue;
            _meterFillBackInstance.Size = size;
            pos = SceneObject.Position;
            pos.X += _baseSize.X * -.5f + (_meterFillBackInstance.Size.X - 10f) * 0.5f + 5f + 5f * (1f - _currentValue);
            _meterFillBackInstance.Position = pos;

            _meterFillInstance.Visible = SceneObject.Visible;
            _meterFillBackInstance.Visible = SceneObject.Visible;
        }

        public virtual void InterpolateTick(float k) { }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            BattleMeterComponent t = obj as BattleMeterComponent;
            t.FillRate = FillRate;
            t.MeterFillTemplate = MeterFillTemplate;
            t.MeterFillBackTemplate = MeterFillBackTemplate;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            ProcessList.Instance.AddTickCallback(Owner, this);
            _baseSize = SceneObject.Size;
            _currentValue = 1f;
            _targetValue = 1f;

            _meterFillBackInstance = _meterFillBackTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_meterFillBackInstance);
            SpiceHelper.MakeSpriteColorBlended(_meterFillBackInstance as T2DStaticSprite);

            _meterFillInstance = _meterFillTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_meterFillInstance);
            SpiceHelper.MakeSpriteColorBlended(_meterFillInstance as T2DStaticSprite);

            return true;
        }

        protected override void _OnUnregister()
        {
        	TorqueObjectDatabase.Instance.Unregister(_meterFillBackInstance);
        	TorqueObjectDatabase.Instance.Unregister(_meterFillInstance);
            base._OnUnregister();
        }

        protected override void  _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
