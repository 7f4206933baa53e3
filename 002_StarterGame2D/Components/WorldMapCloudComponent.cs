#if WINDOWS_PHONE
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using ExtensionLib;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Util;
#else
using StarterGame2D;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using ExtensionLib.Utilities;
using Microsoft.Xna.Framework.Input;
using StarterGame2D.Sound;
using StarterGame2D.Utility;
using GarageGames.Torque.Sim; 
#endif

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class WorldMapCloudComponent : TorqueComponent, ITickObject
    {
        //VAIRABLES
        private Vector2 _PositionVariation;
        private int _AltitudeVariation;
        private int _CurrentAltitude;

        //ACCESSORS

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public Vector2 PositionVariation
        {
            get { return _PositionVariation; }
            set { _PositionVariation = value; }
        }

        public int AltitudeVariation
        {
            get { return _AltitudeVariation; }
            set { _AltitudeVariation = value; }
        }

        //METHODS

        public virtual void ProcessTick(Move move, float dt)
        {
            float AltitudeModifier = 1.0f;
            for (int cc = 0; cc < _CurrentAltitude; cc++)
                AltitudeModifier *= 0.75f;
            SceneObject.Physics.Velocity = StarterGame2D.WorldInfo.WorldInfoSystem.GetWindVelocity() * AltitudeModifier;
        }

        public virtual void InterpolateTick(float k) { }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            WorldMapCloudComponent component = obj as WorldMapCloudComponent;
            component.PositionVariation = this.PositionVariation;
            component.AltitudeVariation = this.AltitudeVariation;
        }


        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false; // Check this class is being attached to a T2DSceneObject

            ProcessList.Instance.AddTickCallback(Owner, this);
            T2DStaticSprite thisOwner = owner as T2DStaticSprite;

            // Set Cloud Transparency
            SimpleMaterial simpleMaterial = thisOwner.Material as SimpleMaterial;
            simpleMaterial.IsColorBlended = true;

            // Randomize Position
            Vector2 randomPosition = new Vector2(0);
            randomPosition.X += _PositionVariation.X * 0.5f - RandomNumber.GetFloat() * _PositionVariation.X;
            randomPosition.Y += _PositionVariation.Y * 0.5f - RandomNumber.GetFloat() * _PositionVariation.Y;
            thisOwner.Position += randomPosition;

            // Randomize Scale and Speed
            _CurrentAltitude = RandomNumber.GetInt(_AltitudeVariation);
            float AltitudeModifier = 1.0f;
            for (int cc = 0; cc < _CurrentAltitude; cc++)
                AltitudeModifier *= 0.75f;
            thisOwner.Size *= AltitudeModifier;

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
    }
}
