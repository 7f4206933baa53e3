/*
 * Holds the screen for one second of game time, or until the A or Start button is pressed. It then
 * starts a full-screen transition and replaces itself on the scene stack with CompanyLogoScene.
 * Its fade callbacks, set in the constructor, report completion based on FullScreenTransition.
 * Fade-in is complete once no transition runs. Fade-out waits for any running transition to end,
 * then starts the outgoing one.
 */
using GarageGames.Torque.Sim;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Materials;
using StarterGame2D.Sound;

using ExtensionLib.GameScene;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ExtensionLib.Utilities;
using StarterGame2D.ScreenEffects;

namespace StarterGame2D.Scenes
{
    /// <summary>
    /// Initial Scene
    /// </summary>
    public class InitialScene : GameScene
    {
        //------------------------------------------------------------------------
        #region Variables

        float m_TransitionTimer = 0;

        #endregion Variables

        //------------------------------------------------------------------------

        #region Public Interface

        public InitialScene()
        {
            m_bCaptureInput = false;
            m_FadeInFunction = DoFadeIn;
            m_FadeOutFunction = DoFadeOut;
        }

        #endregion Public Interface

        //------------------------------------------------------------------------

        #region GameScene Implementation

        protected override bool DoInitialize()
        {
            // Resets the timer so a newly initialized scene waits the full second again.
            m_TransitionTimer = 0;
            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            m_TransitionTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Elapsed seconds accumulate each update; e.g. at 60 updates per second the switch
            // happens on about the sixtieth update.
            if (m_TransitionTimer >= 1.0f)
            {
                GoToNextScene();   
            }
            
        }

        protected override void DoCleanup()
        {
        }

        #endregion GameScene Implementation

        //------------------------------------------------------------------------

        #region Private Method

        private bool DoFadeIn(GameTime gameTime)
        {
            bool bRtnVal = false;
            // Returns false while any full-screen transition runs, so fade-in completes only once
            // it has ended.
            if (!FullScreenTransition.Transitioning())
            {
                bRtnVal = true;
            }
            return bRtnVal;
        }

        private bool DoFadeOut(GameTime gameTime)
        {
            bool bRtnVal = false;
            // Starts the outgoing transition only when none is running, and reports true in that
            // same call.
            if (!FullScreenTransition.Transitioning())
            {
                FullScreenTransition.TransitionOut();
                bRtnVal = true;
            }
            return bRtnVal;
        }

        private void GoToNextScene()
        {
            // Starts the transition first, then pops this scene and pushes CompanyLogoScene, so
            // the stack depth stays the same.
            FullScreenTransition.TransitionIn();
            
            GetSceneStack().Pop();
            GetSceneStack().Push(new CompanyLogoScene());
        }

        #endregion Private Method

        //------------------------------------------------------------------------

        #region InputHandling

        protected override void OnAButton(float val)
        {
            // Any positive value counts as a press; the base handler still runs afterwards in
            // every case.
            if (val > 0)
            {
                GoToNextScene();   
            }
            base.OnAButton(val);
        }

        protected override void OnStartButton(float val)
        {
            // Same rule as the A button: a positive value moves on, and the base handler always
            // runs.
            if (val > 0)
            {
                GoToNextScene();   
            }
            base.OnStartButton(val);
        }


        #endregion InputHandling

        //------------------------------------------------------------------------
    }
}
