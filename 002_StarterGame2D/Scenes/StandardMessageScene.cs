/*
 * Shows a text message in a dialog over a default background scene, holds it for a minimum time,
 * then moves on to the next scene. If an error or a profile change is seen, it goes to an error
 * message scene instead. Subclasses customize it through the virtual hooks for text, window size,
 * minimum time, error state, error message, completion and next scene. The dialog opens during
 * fade-in, and the countdown and checks in DoUpdate pause while the system guide is visible.
 */
using ExtensionLib.GameScene;
using GarageGames.Torque.GUI;
using Microsoft.Xna.Framework;
using StarterGame2D.Utility;
using Microsoft.Xna.Framework.GamerServices;
using StarterGame2D.Dialog;
using StarterGame2D.Profile;
using StarterGame2D.ScreenEffects;

namespace StarterGame2D.Scenes
{
    public class StandardMessageScene : GameScene
    {
        private const string DEFAULT_BG = @"data\levels\DefaultBG.txscene";

        float _minimumUpdateTimer;
        /// <summary>
        /// Static, so a NextScene set through any instance or subclass applies to every later
        /// message scene until it is changed; it starts as a title scene.
        /// </summary>
        static GameScene _nextScene = new TitleScene();

        public StandardMessageScene()
        {
            m_FadeInFunction = DoFadeIn;
            m_FadeOutFunction = DoFadeOut;
            m_bCaptureInput = false;
        }


        public static GameScene NextScene
        {
            get
            {
                return _nextScene;
            }
            set
            {
                _nextScene = value;
            }
        }

        virtual protected string GetMessageText()
        {
            return "DUMMY MESSAGE";
        }

        virtual protected Vector2 GetWindowSize()
        {
            return new Vector2(600, 25);
        }

        virtual protected float GetMinimumDisplayTime()
        {
            return 3.0f;
        }

        virtual protected bool IsInError()
        {
            return false;
        }

        virtual protected ErrorMessages GetErrorMessage()
        {
            // Returns MAX, the same value GetProfileErrorType gives for statuses it does not map.
            return ErrorMessages.MAX;
        }

        virtual protected bool IsDone()
        {
            return true;
        }

        virtual protected GameScene GetNextScene()
        {
            return _nextScene;
        }

        protected override bool DoInitialize()
        {
            SpiceHelper.RestoreCameraSettings();
            GameSceneStack.Game.SceneLoader.Load(DEFAULT_BG);
            // The full-screen transition stays paused while the message shows and is resumed in
            // DoCleanup.
            FullScreenTransition.PauseTransition(true);		
            CurrentProfileHandler.ResetProfileChangeCheck();
            
            return true;
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            if (!Guide.IsVisible)
            {
                _minimumUpdateTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Counts down and clamps at zero, so the checks below run only after
                // GetMinimumDisplayTime seconds with the guide hidden, 3 by default.
                if (_minimumUpdateTimer <= 0.0f)
                {
                    _minimumUpdateTimer = 0.0f;
                }

                if (_minimumUpdateTimer == 0.0f)
                {
                    if (IsInError() || CurrentProfileHandler.ProfileChangeDetected)
                    {
                        // If we get an error, we need to reset everything!  We get the same storage device
                        // back if the player is allowed to reselect. However, the profile is invalid, so we need 
                        // to force a redirection to the Title Screen.
                        NextScene = new TitleScene();
                         
                        // Pass along error message to the error message scene, so that when we start up, we 
                        // know which message to display.
                        ErrorMessageScene.SetLastErrorMessage(CurrentProfileHandler.ProfileChangeDetected ? ErrorMessages.ProfileChange : GetErrorMessage());
                        // The error message is picked before ClearErrorStatus because
                        // GetErrorMessage overrides may read the handler's error status, as
                        // WriteSaveDataScene does.
                        CurrentProfileHandler.ClearErrorStatus();
                        GoToNextScene(new ErrorMessageScene());
                    }
                    else if (IsDone())
                    {
                        // With the base IsDone this happens as soon as the minimum time runs out.
                        GoToNextScene(GetNextScene());
                    }
                }
            }
        }

        protected override void DoCleanup()
        {
            FullScreenTransition.PauseTransition(false);
            GameSceneStack.Game.SceneLoader.Unload(DEFAULT_BG);
        }

        private bool DoFadeIn(GameTime gameTime)
        {
            if (!DialogSystem.IsDialogTransitioning(DialogTypes.StandardText) && !Guide.IsVisible)
            {
                // Opens only when no dialog is mid-transition and the guide is hidden; otherwise
                // it returns false and leaves the fade-in incomplete. The countdown starts here,
                // so the display time is measured from when the dialog opens.
                DialogSystem.OpenDialog(DialogTypes.StandardText, Vector2.Zero, new Vector2(0.0f, -50.0f), GetWindowSize(), GetMessageText());
                CurrentProfileUI.Show();
                _minimumUpdateTimer = GetMinimumDisplayTime();
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool DoFadeOut(GameTime gameTime)
        {
            return (!DialogSystem.IsDialogTransitioning(DialogTypes.StandardText) && !Guide.IsVisible);
        }

        private void GoToNextScene(GameScene nextScene)
        {
            // Replaces this scene on the stack instead of pushing above it, so it is not returned
            // to, and the dialog and profile UI are hidden as it leaves.
            GetSceneStack().Pop();
            GetSceneStack().Push(nextScene);
            DialogSystem.CloseDialog(DialogTypes.StandardText, Vector2.Zero);
            CurrentProfileUI.Hide();
        }

        protected ErrorMessages GetProfileErrorType(GamerErrorStatus gamerError)
        {
            ErrorMessages e = ErrorMessages.MAX;

            // Maps four storage statuses to messages; any other status, including None, yields
            // MAX.
            switch (gamerError)
            {
                case GamerErrorStatus.NoDevice:
                    {
                        e = ErrorMessages.NoDevice;
                    }
                    break;

                case GamerErrorStatus.NotEnoughSpace:
                    {
                        e = ErrorMessages.NotEnoughSpace;
                    }
                    break;

                case GamerErrorStatus.ReadError:
                    {
                        e = ErrorMessages.ReadError;
                    }
                    break;

                case GamerErrorStatus.WriteError:
                    {
                        e = ErrorMessages.WriteError;
                    }
                    break;
            }

            return e;
        }
    }
}
