#region Using Declarations
#if WINDOWS_PHONE
using Microsoft.Xna.Framework;
using ExtensionLib.GameScene;
using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using ExtensionLib;
#else
using Microsoft.Xna.Framework;
using StarterGame2D;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using ExtensionLib.GameScene;
using StarterGame2D.Components;
#endif
#endregion

namespace StarterGame2D.ScreenEffects
{
    public static class FullScreenTransition
    {
        #region Private Members

        static private FullScreenTransitionType _type;
        static private FullScreenTransitionState _state;
        static private bool _bTypeChangeQueued;
        
        static private TransitionFadeComponent   _currentFadeSprite;
        static private TransitionSpinComponent   _currentSpinSprite;
        private const float TRANSITION_WAIT_TIME = 1.0f;
        static private float _transitionWaitTimer;
        
        static private bool _bTransitionPaused = false;


        #endregion

        #region Methods

        static public void Initialize()
        {
            _state = FullScreenTransitionState.Hidden;
            _type = FullScreenTransitionType.MAX;
            _currentFadeSprite = null;
        }

        static public void PauseTransition(bool bPause)
        {
            _bTransitionPaused = bPause;
        }

        static public bool IsPaused()
        {
            return _bTransitionPaused;
        }

        static public void Update(GameTime gameTime)
        {
            if (_currentFadeSprite != null)
            {
                if (!_bTransitionPaused)
                {
                switch (_state)
                {
                    case FullScreenTransitionState.Showing:
                    {
                        if(_currentFadeSprite.GetCurrentAlpha() >= 1.0f)
                        {
                            _state = FullScreenTransitionState.Spinning;
                            _currentSpinSprite.SetScale(1.0f);
                        }

                        break;
                    }
                    case FullScreenTransitionState.Spinning:
                    {
                        if (_currentSpinSprite.GetCurrentScale() >= 1.0f)
                        {
                            _state = FullScreenTransitionState.Waiting;
                        }

                        break;
                    }
                    case FullScreenTransitionState.Waiting:
                    {
                        _transitionWaitTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (_transitionWaitTimer <= 0.0f)
                        {
                            _state = FullScreenTransitionState.Shown;
                        }

                        break;
                    }
                    case FullScreenTransitionState.WaitingToShrink:
                    {
                        _transitionWaitTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if(_transitionWaitTimer <= 0.0f)
                        {
                            _state = FullScreenTransitionState.Shrinking;
                            _currentSpinSprite.SetScale(0.0f);
                        }
                        break;
                    }
                    case FullScreenTransitionState.Hiding:
                    {
                        if(_currentFadeSprite.GetCurrentAlpha() <= 0.0f)
                        {
                            if (_bTypeChangeQueued)
                            {
                                _UpdateTransitionResources();
                                _bTypeChangeQueued = false;
                            }

                            _state = FullScreenTransitionState.Hidden;
                        }

                        break;
                    }
                    case FullScreenTransitionState.Shrinking:
                    {
                        if(_currentSpinSprite.GetCurrentScale() <= 0.0f)
                        {
                            _state = FullScreenTransitionState.Hiding;
                            _currentFadeSprite.SetAlpha(0.0f);
                        }
                        break;
                    }
                    
                } // end switch
                } // End if(!_bTransitionPaused)

                // FadeOut/Hack to make Dialog loading invisible.
                ScreenEffectSystem.EnableFaderHack(_currentFadeSprite.GetCurrentAlpha() == 1.0f 
                                                        && _type == FullScreenTransitionType.Default
                                                        && Dialog.DialogSystem.IsDialogClosed(Dialog.DialogTypes.CurrentUser)
                                                        && Dialog.DialogSystem.IsDialogClosed(Dialog.DialogTypes.StandardText));
                UpdateCameraAdjust();
            }
        }

        static public void UpdateCameraAdjust()
        {
            if (_currentFadeSprite != null)
            {
                // Move transition to camera
                List<T2DSceneCamera> cameraList = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>();
                T2DSceneCamera sceneCamera = cameraList[0];
                _currentFadeSprite.SceneObject.Position = sceneCamera.Position;
                _currentSpinSprite.SceneObject.Position = sceneCamera.Position;
            }
        }

        static public void SetTransitionType(FullScreenTransitionType type)
        {
            if (type != _type)
            {
                _type = type;

                if (_state == FullScreenTransitionState.Hidden)
                {
                    _UpdateTransitionResources();
                }
                else
                {
                    _bTypeChangeQueued = true;
                }
            }
        }

        static private void _UpdateTransitionResources()
        {
            if (_currentFadeSprite == null)
            {
                GameSceneStack.Game.SceneLoader.Load("data\\levels\\SceneTransition.txscene");
                T2DSceneObject fadeBG = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("fadeBG");
                _currentFadeSprite = fadeBG.Components.FindComponent<TransitionFadeComponent>();
                T2DSceneObject stickIcon = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("stickIcon");
                _currentSpinSprite = stickIcon.Components.FindComponent<TransitionSpinComponent>();
            }

            T2DStaticSprite currentFadeSprite = (T2DStaticSprite)_currentFadeSprite.SceneObject;
            currentFadeSprite.MaterialRegionIndex = (int)_type;

            T2DStaticSprite currentSpinSprite = (T2DStaticSprite)_currentSpinSprite.SceneObject;
            currentSpinSprite.MaterialRegionIndex = (int)_type;            
        }

        static public void TransitionIn()
        {
            _state = FullScreenTransitionState.Showing;
            _transitionWaitTimer = TRANSITION_WAIT_TIME;

            _currentFadeSprite.SetAlpha(1.0f);
        }

        static public void TransitionOut()
        {
            _state = FullScreenTransitionState.WaitingToShrink;
            _transitionWaitTimer = TRANSITION_WAIT_TIME;
        }

        static public bool Transitioning()
        {
            return (_state != FullScreenTransitionState.Shown && _state != FullScreenTransitionState.Hidden);
        }

        #endregion

    }
}
