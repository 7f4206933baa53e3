/*
 * Title screen with two states: a "Press A or Start" prompt, then a three-line text menu. A full
 * press of A or Start in the prompt state swaps the prompt for the menu and shows the profile and
 * button guide UI. While the menu is open and idle, option availability is reapplied every frame,
 * and every 2 seconds (unless a choice came within the last 2) save data, profile read, trial mode
 * and buy ability are polled again, with the menu text rebuilt if any changed. Index 0 plays, 1
 * buys in trial or starts a new game, 2 quits. Moving on pops this scene and pushes the next.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;

namespace StarterGame2D.Scenes
{
	public class TitleScene : GameScene
	{
        /// <summary>
        /// Starts at PressStart and moves to InMenu on the first qualifying press; nothing in this
        /// class sets it back.
        /// </summary>
        private enum TitleSceneState
        {
            PressStart = 0,
            InMenu,
        }

        private const string LEVEL_DATA_NAME = @"data\levels\Title.txscene";

        /// <summary>
        /// Countdowns in seconds; the poll runs only when both are 0, and they tick down only on
        /// frames when it does not run.
        /// </summary>
        private float _saveCheckTimer;
        private float _choiceMadeTimer;

        /// <summary>
        /// Snapshots of the profile and trial state; the menu text and option availability are
        /// built from these, not from live values.
        /// </summary>
        bool _bSaveDataExists;
        bool _bGamerReadComplete;
        bool _bTrialMode;
        bool _bGamerSignedIn;

    	private TitleSceneState _titleState;

		public TitleScene()
		{
			m_FadeInFunction = DoFadeIn;
			m_FadeOutFunction = DoFadeOut;
			_titleState = TitleSceneState.PressStart;
		}

		protected override bool DoInitialize()
		{
			Profile.CurrentProfileHandler.ClearCurrentGamer();

            Utility.SpiceHelper.RestoreCameraSettings();

            ScreenEffects.ScreenEffectSystem.SetEffectType(ScreenEffects.ScreenEffectType.Bloom);

            Sound.SoundSystem.Play(Sound.SoundDefs.TitleMusic);

			GameSceneStack.Game.SceneLoader.Load(LEVEL_DATA_NAME);

            // The first snapshot is taken after the current gamer has been cleared and the title
            // level loaded.
            _bSaveDataExists = Profile.CurrentProfileHandler.SaveDataExists();
            _bGamerReadComplete = Profile.CurrentProfileHandler.GamerReadComplete;
            _bTrialMode = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            _bGamerSignedIn = Profile.CurrentProfileHandler.IsAbleToBuy();

			return true;
		}

		protected override void DoUpdate(GameTime gameTime)
		{
			if (_titleState == TitleSceneState.PressStart)
			{
				return;
			}

            // Only do something if our window is up and has input.
            if (_titleState == TitleSceneState.InMenu && 
                Dialog.DialogSystem.IsDialogTransitioning(Dialog.DialogTypes.TextMenu) == false &&
                Dialog.DialogSystem.IsDialogOpen(Dialog.DialogTypes.TextMenu) == true)
            {
                // Availability is reapplied on every idle-menu frame, independent of the two
                // timers.
                _UpdateTitleMenuAvailability();

                // Example: a poll sets _saveCheckTimer to 2; at 1/60 s per frame it clamps to 0
                // after about 120 frames, and the next idle frame polls again.
                if ((_saveCheckTimer == 0) && (_choiceMadeTimer == 0))
                {
                    // Only want to perform the check once every 2 seconds.
                    _saveCheckTimer = 2;

                    bool need_update = false;

                    if (_bSaveDataExists != Profile.CurrentProfileHandler.SaveDataExists())
                    {
                        _bSaveDataExists = Profile.CurrentProfileHandler.SaveDataExists();
                        need_update = true;
                    }

                    if (_bGamerReadComplete != Profile.CurrentProfileHandler.GamerReadComplete)
                    {
                        _bGamerReadComplete = Profile.CurrentProfileHandler.GamerReadComplete;
                        need_update = true;
                    }

                    if (_bTrialMode != Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        _bTrialMode = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
                        need_update = true;
                    }

                    if (_bGamerSignedIn != Profile.CurrentProfileHandler.IsAbleToBuy())
                    {
                        _bGamerSignedIn = Profile.CurrentProfileHandler.IsAbleToBuy();
                        need_update = true;
                    }

                    if (need_update == true)
                    {
                        _UpdateTitleMenuContents();
                    }
                }
                else
                {
                    // Both timers drop by the frame time and clamp at 0, so the exact-zero test
                    // above can succeed.
                    _saveCheckTimer = _saveCheckTimer - ((float)(gameTime.ElapsedGameTime.TotalSeconds));
                    _choiceMadeTimer = _choiceMadeTimer - ((float)(gameTime.ElapsedGameTime.TotalSeconds));

                    if (_saveCheckTimer < 0)
                        _saveCheckTimer = 0;

                    if (_choiceMadeTimer < 0)
                        _choiceMadeTimer = 0;
                }
            }

            // Checked on every frame after the prompt state, whether or not the menu is idle.
            if (Dialog.DialogSystem.ChoiceMade() == true)
            {
                // A choice made while the profile UI is transitioning is dropped rather than held
                // for later.
                if (Profile.CurrentProfileUI.IsTransitioning() == true)
                {
                    Dialog.DialogSystem.ResetChoice();
                    return;
                }

                // Any choice pushes the next poll back by up to 2 seconds.
                _choiceMadeTimer = 2;

                int output = Dialog.DialogSystem.GetChosenIndex();

                // Indices follow the line order of _GetTitleMenuString: Continue or Play Trial,
                // New Game or Buy, Quit; other indices leave the choice unreset.
                switch (output)
                {
                    case 0:
                        {
                            Dialog.DialogSystem.ResetChoice();

                            // WorldMapScene is set as the follow-up scene before either loading
                            // scene is pushed.
                            StandardMessageScene.NextScene = new WorldMapScene();

                            if (_bTrialMode == true)
                            {
                                GoToNextScene(new PrepTrialDataScene());
                            }
                            else
                            {
                                GoToNextScene(new ReadSaveDataScene());
                            }
                        }
                        break;

                    case 1:
                        {
                            Dialog.DialogSystem.ResetChoice();

                            // Buying in trial mode keeps the title screen up; only the full
                            // version moves on, to LongAgoScene.
                            if (_bTrialMode == true)
                            {
                                Profile.CurrentProfileHandler.AttemptPurchase();
                            }
                            else
                            {
                                GoToNextScene(new LongAgoScene());
                            }
                        }
                        break;

                    case 2:
                        {
                            Dialog.DialogSystem.ResetChoice();
                            // Quitting exits directly without going through GoToNextScene, so the
                            // title level is not unloaded here.
                            GameSceneStack.Game.Exit();
                        }
                        break;
                }
            }

        }

		protected override void DoCleanup()
		{
        }

        private bool DoFadeIn(GameTime gameTime)
        {
            // The prompt opens only once both the standard text dialog and the full-screen
            // transition are idle; the transition type is reset to Default because BattleScene
            // sets it to Defeat before returning here.
            if (Dialog.DialogSystem.IsDialogTransitioning(Dialog.DialogTypes.StandardText) == false && ScreenEffects.FullScreenTransition.Transitioning() == false)
            {
                ScreenEffects.FullScreenTransition.SetTransitionType(ScreenEffects.FullScreenTransitionType.Default);

                Dialog.DialogSystem.OpenDialog(Dialog.DialogTypes.StandardText, Vector2.Zero, new Vector2(0, 50), new Vector2(335, 25), "Press A or Start Button");
                GarageGames.Torque.GUI.GUICanvas.AcceptNewDeviceNumber = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds three newline-separated lines. Example: full version, signed in, profile read and
        /// save present gives "Continue\nNew Game\nQuit"; trial while not signed in gives "Play
        /// Trial\nBuy [NOT ONLINE]\nQuit".
        /// </summary>
        private string _GetTitleMenuString()
        {
            string toReturn = "";

            if (_bTrialMode == true)
            {
                toReturn = toReturn + "Play Trial\n";
                toReturn = toReturn + "Buy";
                if (_bGamerSignedIn == false)
                {
                    toReturn = toReturn + " [NOT ONLINE]\n";
                }
                else
                {
                    toReturn = toReturn + " (It's Cheap!)\n";
                }
                toReturn = toReturn + "Quit";
            }
            else
            {
                // Signing in is checked before profile reading, so "[NO DATA]" shows both for no
                // gamer and for no save.
                toReturn = toReturn + "Continue";
                if (_bGamerSignedIn == false)
                {
                    toReturn = toReturn + " [NO DATA]\n";
                }
                else if (_bGamerReadComplete == false)
                {
                    toReturn = toReturn + " [READING PROFILE...]\n";
                }
                else if (_bSaveDataExists == false)
                {
                    toReturn = toReturn + " [NO DATA]\n";
                }
                else
                {
                    toReturn = toReturn + "\n";
                }
                toReturn = toReturn + "New Game\n";
                toReturn = toReturn + "Quit";
            }

            return toReturn;
        }

        private void _UpdateTitleMenuContents()
        {
            if (Dialog.DialogSystem.IsDialogOpen(Dialog.DialogTypes.TextMenu) == true)
            {
                Dialog.DialogSystem.UpdateDialogContents(Dialog.DialogTypes.TextMenu, _GetTitleMenuString());
            }
        }

        /// <summary>
        /// Enables all three options, then disables at most one: Buy in trial mode when not signed
        /// in, or Continue in the full version when no save exists.
        /// </summary>
        private void _UpdateTitleMenuAvailability()
        {
            for (int i = 0; i < 3; i++)
            {
                Dialog.DialogSystem.SetOptionEnabled(i, true);
            }

            if (_bTrialMode == true)
            {
                if (_bGamerSignedIn == false)
                {
                    Dialog.DialogSystem.SetOptionEnabled(1, false);
                }
                else
                {
                    Dialog.DialogSystem.SetOptionEnabled(1, true);
                }
            }
            else
            {
                if (_bSaveDataExists == false)
                {
                    Dialog.DialogSystem.SetOptionEnabled(0, false);
                }
                else
                {
                    Dialog.DialogSystem.SetOptionEnabled(0, true);
                }
            }
        }

        /// <summary>
        /// Music stops and TransitionOut starts on each call made while no transition runs; fading
        /// is done only once the menu dialog has also stopped transitioning.
        /// </summary>
        private bool DoFadeOut(GameTime gameTime)
        {
            bool bTransitionComplete = false;
            if (ScreenEffects.FullScreenTransition.Transitioning() == false)
            {
                Sound.SoundSystem.StopMusic();
                ScreenEffects.FullScreenTransition.TransitionOut();
                bTransitionComplete = true;
            }

            return (bTransitionComplete && (Dialog.DialogSystem.IsDialogTransitioning(Dialog.DialogTypes.TextMenu) == false));
        }


        /// <summary>
        /// Popping before pushing replaces the title screen instead of stacking on it; the title
        /// level loaded in DoInitialize is unloaded here because DoCleanup does nothing.
        /// </summary>
        private void GoToNextScene(GameScene nextScene)
        {
            ScreenEffects.FullScreenTransition.TransitionIn();
            GetSceneStack().Pop();
            GetSceneStack().Push(nextScene);
            Dialog.DialogSystem.CloseDialog(Dialog.DialogTypes.TextMenu, Vector2.Zero);
            Profile.CurrentProfileUI.Hide();
            Utility.ButtonGuideUI.Hide();
            GameSceneStack.Game.SceneLoader.Unload(LEVEL_DATA_NAME);
		}

		/// <summary>
		/// Start is handled as an A press first, then passed to the base Start handler.
		/// </summary>
		protected override void OnStartButton(float val)
		{
			OnAButton(val);
			base.OnStartButton(val);
		}

		protected override void OnAButton(float val)
		{
			// A value under 0.25 is not treated as a press, and once in the menu the press is only
			// passed to the base handler.
			if (val < 0.25f || _titleState == TitleSceneState.InMenu)
			{
				base.OnAButton(val);
				return;
			}
			
			Profile.CurrentProfileHandler.EnableProfileAssignment();

			_titleState = TitleSceneState.InMenu;

			Dialog.DialogSystem.CloseDialog(Dialog.DialogTypes.StandardText, Vector2.Zero);

			Dialog.DialogSystem.OpenDialog(Dialog.DialogTypes.TextMenu, Vector2.Zero, 
				new Vector2(0, 50), new Vector2(400, 84), _GetTitleMenuString());

			// Once the menu is up, scene input is disabled, input capture is cleared and new
			// device numbers stop being accepted.
			EnableSceneInput(false);
			m_bCaptureInput = false;

			GarageGames.Torque.GUI.GUICanvas.AcceptNewDeviceNumber = false;

			Profile.CurrentProfileUI.Show();
            Utility.ButtonGuideUI.Show(Utility.GuideStrings.UseLSToSelectPressAToDecide);

			base.OnAButton(val);
        }
	}
}
