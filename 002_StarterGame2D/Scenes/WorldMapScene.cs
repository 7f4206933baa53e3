/*
 * Shows the world map level with its music and waits until the world info system records either a
 * chosen location or a cancel. A chosen location loads the scenario state for that location, sets
 * a ScenarioScene as the next message scene and replaces this scene with a save-writing scene. A
 * cancel stops the music and replaces this scene with the title scene. The fade delegates set in
 * the constructor gate entry and exit on a shared countdown, _transitionCounter, together with the
 * full-screen transition.
 */
using System;
using System.Linq;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.Util;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Sim;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;
using StarterGame2D.Utility;
using StarterGame2D.Components;
using StarterGame2D.Combat;
using StarterGame2D.WorldInfo;
using StarterGame2D.Entities;
using StarterGame2D.Sound;
using StarterGame2D.ScreenEffects;

namespace StarterGame2D.Scenes
{
    public class WorldMapScene : GameScene
    {
        /// <summary>
        /// The same path is used by DoInitialize to load and by DoCleanup to unload.
        /// </summary>
        private const System.String LEVEL_DATA_NAME = "data\\levels\\WorldMap.txscene";

        private System.Single _transitionCounter;
        private System.Boolean _transitionOutQueued;

        public WorldMapScene()
        {
            m_FadeInFunction = FadeInFunction;
            m_FadeOutFunction = FadeOutFunction;
            m_bCaptureInput = false; // to stop initial scene input triggering cross scenes

            // Clearing the stored choice and cancel flag here keeps DoUpdate from acting at once
            // on a result left from an earlier visit.
            WorldInfoSystem.SetChosenWorldLocation(WorldLocation.Unidentified);
            WorldInfoSystem.SetWorldLocationChoiceCanceled(false);
        }

        #region GameScene Implementation

        protected override System.Boolean DoInitialize()
        {
            SoundSystem.Play(SoundDefs.WorldMusic);
            ExtensionLib.GameScene.GameSceneStack.Game.SceneLoader.Load(LEVEL_DATA_NAME);

            // Entry countdown consumed by FadeInFunction.
            _transitionCounter = 2.0f;

            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            // process player selection
            if (WorldInfoSystem.GetChosenWorldLocation() != WorldLocation.Unidentified)
            {
                // Restarts the shared counter so the exit countdown in FadeOutFunction runs from a
                // full 2 seconds.
                _transitionCounter = 2.0f;
                GoToNextScene();
            }
            else
            {
                if (WorldInfoSystem.GetWorldLocationChoiceCanceled())
                {
                    // on exit
                    SoundSystem.StopMusic();
                    GetSceneStack().Pop();
                    GetSceneStack().Push(new TitleScene());
                }
            }
        }

        /// <summary>
        /// Returns true only once the full-screen transition has stopped and the 2-second counter
        /// has run out. The counter is clamped at 0 and the controls guide is shown on each call
        /// that reaches that point.
        /// </summary>
        private System.Boolean FadeInFunction(GameTime gameTime)
        {
            System.Boolean transitionDone = false;

            if (FullScreenTransition.Transitioning() == false)
            {
                transitionDone = true;
            }

            System.Boolean bRet = false;

            _transitionCounter -= (System.Single)gameTime.ElapsedGameTime.TotalSeconds;
            if (_transitionCounter <= 0)
            {
                ButtonGuideUI.Show(GuideStrings.WorldMapControls);
                _transitionCounter = 0;
                bRet = true;
            }

            if (transitionDone == true)
            {
                return bRet;
            }

            return false;
        }

        /// <summary>
        /// Example from a counter of 2: after 0.5 s it reaches 1.5, which starts the transition
        /// once and hides the guide. On each later call with the transition idle, TransitionOut is
        /// called. True is returned only when that happens with the counter also at 0.
        /// </summary>
        private System.Boolean FadeOutFunction(GameTime gameTime)
        {
            _transitionCounter -= (System.Single)gameTime.ElapsedGameTime.TotalSeconds;
            if (_transitionCounter <= 1.5f && _transitionOutQueued == false)
            {
                _transitionOutQueued = true;
                FullScreenTransition.TransitionIn();
                ButtonGuideUI.Hide();
            }

            System.Boolean transitionDone = false;
            if (_transitionOutQueued == true && FullScreenTransition.Transitioning() == false)
            {
                FullScreenTransition.TransitionOut();
                transitionDone = true;
            }

            System.Boolean bRet = false;
            if (_transitionCounter <= 0)
            {
                _transitionCounter = 0;
                bRet = true;
            }

            if (transitionDone == true)
            {
                return bRet;
            }

            return false;
        }

        private void GoToNextScene()
        {
            // temporary, all direct to scenario for now
            SoundSystem.StopMusic();

            // The choice stays stored in WorldInfoSystem, so the scenario can still be initialized
            // from it after the pop. The ScenarioScene is stored in StandardMessageScene.NextScene
            // rather than pushed.
            GetSceneStack().Pop();
            ScenarioInfoSystem.InitializeFromLocation(WorldInfoSystem.GetChosenWorldLocation());
            StandardMessageScene.NextScene = new ScenarioScene();
            GetSceneStack().Push(new WriteSaveDataScene());
        }

        protected override void DoCleanup()
        {
            ExtensionLib.GameScene.GameSceneStack.Game.SceneLoader.Unload(LEVEL_DATA_NAME);
        }

        #endregion
    }
}
