using ExtensionLib.GameScene;
using Microsoft.Xna.Framework;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Sound;

namespace StarterGame2D.Scenes
{
    /// <summary>
    /// Logo splash. It is shown for 4 seconds or until A or Start is pressed, then replaced by
    /// TorqueLogoScene.
    /// </summary>
    public class CompanyLogoScene : GameScene
    {
        private const string LEVEL_DATA_NAME = @"data\levels\CompanyLogo.txscene";

        float m_TransitionTimer;

        public CompanyLogoScene()
        {
            m_FadeInFunction = DoFadeIn;
            m_FadeOutFunction = DoFadeOut;
        }

        protected override bool DoInitialize()
        {
            // load in scene and reset transition timer
            m_TransitionTimer = 0;

            GameSceneStack.Game.SceneLoader.Load(LEVEL_DATA_NAME);

            return true;
        }


        protected override void DoUpdate(GameTime gameTime)
        {
            // Elapsed seconds accumulate. At 60 fps about 240 updates reach the 4.0 second limit.
            m_TransitionTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_TransitionTimer >= 4.0f)
            {
                GoToNextScene();
            }
        }

        protected override void DoCleanup()
        {
            GameSceneStack.Game.SceneLoader.Unload(LEVEL_DATA_NAME);
        }

        private bool DoFadeIn(GameTime gameTime)
        {
            bool bTransitionComplete = false;

            // waiting for the transition to complete
            if (FullScreenTransition.Transitioning() == false)
            {
                // Fade-in is done as soon as no full-screen transition is running.
                bTransitionComplete = true;
            }

            return bTransitionComplete;
        }

        private bool DoFadeOut(GameTime gameTime)
        {
            bool bTransitionComplete = false;

            if (FullScreenTransition.Transitioning() == false)
            {
                // The out transition starts only when none is running. Otherwise this returns
                // false and is retried on the next call.
                FullScreenTransition.TransitionOut();

                bTransitionComplete = true;
            }

            return bTransitionComplete;
        }

        private void GoToNextScene()
        {
            // The transition starts here, before the swap. Fade-in functions in these scenes wait
            // until no transition is running.
            FullScreenTransition.TransitionIn();

            GetSceneStack().Pop();
            GetSceneStack().Push(new TorqueLogoScene());
        }

        #region Input fuctions
        /// <summary>
        /// A button triggers exit of logo scene
        /// </summary>
        /// <param name="val">A positive value if button was pressed, a negative value if it was released</param>
        protected override void OnAButton(float val)
        {
            // Only a press (positive value) advances. Releases are still passed on to the base.
            if (val > 0)
            {
                // if A is pressed, go to next logo scene
                GoToNextScene();
            }

            // propagate input
            base.OnAButton(val);
        }

        /// <summary>
        /// Start button triggers exit of logo scene
        /// </summary>
        /// <param name="val">A positive value if button was pressed, a negative value if it was released</param>
        protected override void OnStartButton(float val)
        {
            if (val > 0)
            {
                // if start is pressed, go to next logo scene
                GoToNextScene();
            }
            // propagate input
            base.OnStartButton(val);
        }

        #endregion
    }
}
