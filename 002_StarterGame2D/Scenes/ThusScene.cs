/*
 * Plays a level as a timed splash: it loads the level file, counts elapsed time and, after four
 * seconds or on an A or Start press, starts a full-screen transition and replaces itself with
 * TitleScene. The fade-in and fade-out delegates set in the constructor only wait for
 * FullScreenTransition to be idle, and the fade-out starts TransitionOut once it is. Cleanup
 * unloads the same level path that initialisation loaded.
 */
using ExtensionLib.GameScene;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using StarterGame2D.Sound;
using StarterGame2D.WorldInfo;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Utility;

namespace StarterGame2D.Scenes
{
    public class ThusScene : GameScene
    {
        private const string LEVEL_DATA_NAME = "data\\levels\\Thus.txscene";
        private float m_TransitionTimer;

        public ThusScene()
        {
            m_FadeInFunction = DoFadeIn;
            m_FadeOutFunction = DoFadeOut;
        }

        protected override bool DoInitialize()
        {   
            // Camera settings are restored before the level loads.
            SpiceHelper.RestoreCameraSettings();

            m_TransitionTimer = 0.0f;
            GameSceneStack.Game.SceneLoader.Load(LEVEL_DATA_NAME);
            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            m_TransitionTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Advances once four seconds of game time have passed since DoInitialize reset the
            // timer.
            if (m_TransitionTimer >= 4.0f)
                GoToNextScene();
        }

        protected override void DoCleanup()
        {
            GameSceneStack.Game.SceneLoader.Unload(LEVEL_DATA_NAME);
        }

        private bool DoFadeIn(GameTime gameTime)
        {
            bool bDone = false;

            // Fade-in finishes as soon as no full-screen transition is running.
            if (!FullScreenTransition.Transitioning())
                bDone = true;

            return bDone;
        }

        private bool DoFadeOut(GameTime gameTime)
        {
            bool bDone = false;

            // Waits for any running transition to end before starting TransitionOut, then reports
            // done.
            if (!FullScreenTransition.Transitioning())
            {
                FullScreenTransition.TransitionOut();
                bDone = true;
            }

            return bDone;
        }

        private void GoToNextScene()
        {
            // Starts the transition, then pops this scene and pushes TitleScene so the title
            // replaces it rather than stacking above it.
            FullScreenTransition.TransitionIn();
            GetSceneStack().Pop();
            GetSceneStack().Push(new TitleScene());
        }

        protected override void OnAButton(float val)
        {
            // Only a positive value, meaning the button is down, skips ahead; the base handler
            // still runs either way.
            if (val > 0)
            {
                GoToNextScene();
            }

            base.OnAButton(val);
        }

        protected override void OnStartButton(float val)
        {
            if (val > 0)
            {
                GoToNextScene();
            }

            base.OnStartButton(val);
        }
    }
}
