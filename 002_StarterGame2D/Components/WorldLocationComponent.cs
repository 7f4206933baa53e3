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
using StarterGame2D.Entities;
using StarterGame2D.WorldInfo;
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
    public class WorldLocationComponent : TorqueComponent, ITickObject
    {
        private WorldLocation _MyLocation;
        private string _DisplayName;

        private T2DAnimationData _LockedAnimation;
        private T2DAnimationData _UnlockedAnimation;
        private T2DAnimationData _ChosenAnimation;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public WorldLocation Location
        {
            get { return _MyLocation; }
            set { _MyLocation = value; }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        public T2DAnimationData LockedAnimation
        {
            get { return _LockedAnimation; }
            set { _LockedAnimation = value; }
        }

        public T2DAnimationData UnlockedAnimation
        {
            get { return _UnlockedAnimation; }
            set { _UnlockedAnimation = value; }
        }

        public T2DAnimationData ChosenAnimation
        {
            get { return _ChosenAnimation; }
            set { _ChosenAnimation = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k) { }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
        }

        public Vector2 GetPosition()
        {
            return SceneObject.Position;
        }

        public void Choose()
        {
            T2DAnimatedSprite _sprite = SceneObject as T2DAnimatedSprite;
            _sprite.PlayAnimation(_ChosenAnimation);
            WorldInfoSystem.SetChosenWorldLocation(_MyLocation);
        }

        public string GetDisplayString()
        {
            string ReturnString = "";
            ScenarioData thisScenario = EntityDatabase.GetScenario(_MyLocation);
            ReturnString += "Scenario " + (thisScenario.ScenarioIndex + 1) + "\n";
            ReturnString += thisScenario.ScenarioName + "\n";
            if (WorldInfoSystem.IsCleared(_MyLocation))
            {
                ReturnString += "\nCLEARED!";
            }
            return ReturnString;
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false; // Check this class is being attached to a T2DSceneObject

            T2DAnimatedSprite _sprite = owner as T2DAnimatedSprite;
            WorldInfoSystem.RegisterWorldLocation(this);
            if (WorldInfoSystem.IsUnlocked(_MyLocation))
            {
                _sprite.PlayAnimation(_UnlockedAnimation);
            }
            else
            {
                _sprite.PlayAnimation(_LockedAnimation);
            }
            return true;
        }

        protected override void _OnUnregister()
        {
            WorldInfoSystem.UnregisterWorldLocation(this);
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
