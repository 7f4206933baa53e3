/*
 * Runs a scene through a lifecycle of states. Initialize builds an input map, calls the subclass
 * setup and enters FadeIn or Update. Update is then called each frame and dispatches by state,
 * Exit starts FadeOut or goes straight to Disposable, and Cleanup tears down. Every state change
 * goes through SetState, which pushes the scene's input map onto the shared InputManager only
 * while in Update, and which calls DoStateChange. Gamepad buttons and keyboard keys are bound to
 * the same virtual handlers, so a subclass overrides OnAButton and the like once for both devices,
 * and supplies DoInitialize, DoUpdate and DoCleanup.
 */
using Microsoft.Xna.Framework;
using GarageGames.Torque.Sim;

namespace ExtensionLib.GameScene
{
    public enum GameSceneState
    {
        Inactive = 0,
        FadeIn,
        Update,
        FadeOut,
        Disposable
    };

    /// <summary>
    /// Step function for a fade, called once per Update while fading; returning true ends the fade
    /// and moves the scene to its next state.
    /// </summary>
    public delegate bool GameSceneUpdateFunction(GameTime gameTime);

    public abstract class GameScene
    {
        // the joystick index for this game scene
        private static int s_InputIndex = 0;
        /// <summary>
        /// When false, entering Update does not push the input map, so this scene's handlers
        /// receive no input.
        /// </summary>
        protected bool m_bCaptureInput = true;

        protected GameSceneStack m_SceneStack = null;
        protected GameSceneState m_SceneState = GameSceneState.Inactive;
        /// <summary>
        /// A null fade means that phase is skipped: Initialize and Exit choose FadeIn or FadeOut
        /// only when the matching function is set.
        /// </summary>
        protected GameSceneUpdateFunction m_FadeInFunction = null;
        protected GameSceneUpdateFunction m_FadeOutFunction = null;

        // input mapping for this scene
        private InputMap m_InputMap;

        public GameScene() { }
        ~GameScene() { }

        /// <summary>
        /// Static, so one value is shared by every scene.
        /// </summary>
        public static int InputIndex
        {
            set { s_InputIndex = value; }
            get { return s_InputIndex; }
        }

        public GameSceneStack GetSceneStack() { return m_SceneStack; }
        public void SetSceneStack(GameSceneStack sceneStack) { m_SceneStack = sceneStack; }

        /// <summary>
        /// Any state but Inactive counts as active, including both fades and Disposable.
        /// </summary>
        public bool IsActive() { return (m_SceneState != GameSceneState.Inactive); }
        public bool IsDisposable() { return (m_SceneState == GameSceneState.Disposable); }

        /// <summary>
        /// Builds the input map before the subclass setup runs; if DoInitialize returns false the
        /// state is left unchanged and false is returned.
        /// </summary>
        public bool Initialize()
        {
            // create the input map first
            CreateInputMap();

            // process the game scene specific initialization
            if(this.DoInitialize())
            {
                // Without a fade-in function the scene goes straight to Update, which also pushes
                // its input map.
                SetState((m_FadeInFunction == null) ? GameSceneState.Update : GameSceneState.FadeIn);
                return true;
            }
	        return false;
        }

	    public void Update(GameTime gameTime)
        {
		    // Inactive and Disposable do nothing here; a fade function returning true advances
		    // FadeIn to Update and FadeOut to Disposable, and DoUpdate runs only in Update.
		    switch(m_SceneState)
            {
		    case GameSceneState.FadeIn:
                if(m_FadeInFunction(gameTime))
				    SetState(GameSceneState.Update);
			    break;
	
		    case GameSceneState.Update:
			    DoUpdate(gameTime);
			    break;

            case GameSceneState.FadeOut:
			    if(m_FadeOutFunction(gameTime))
                    SetState(GameSceneState.Disposable);
                break;
		    }
        }

        /// <summary>
        /// Start the process of stopping and disposing of this scene.
        /// </summary>
        public void Exit()
        {
            // Leaving Update pops the input map right away, so the scene takes no input while
            // fading out; without a fade-out function the scene is Disposable at once.
            SetState((m_FadeOutFunction == null) ? GameSceneState.Disposable : GameSceneState.FadeOut);
        }

	    public void Cleanup()
        {
            // destroy the input map
            DestroyInputMap();

            // game scene specific cleanup
            DoCleanup();

            // The map reference is dropped before this change, so the switch to Inactive makes no
            // input manager call; push and pop happen only on changes made while the map exists.
            SetState(GameSceneState.Inactive);
        }

        private void SetState(GameSceneState state)
        {
            // Setting the current state again is a no-op, so DoStateChange and the input calls
            // fire only on real changes.
            if (m_SceneState != state)
            {
                // Pushed only when the new state is Update; every other change asks the manager to
                // pop the map.
                EnableSceneInput(state == GameSceneState.Update);

                // Runs before the field is assigned, so inside DoStateChange m_SceneState still
                // equals oldState.
                DoStateChange(state, m_SceneState);

                m_SceneState = state;
            }
        }

        protected void EnableSceneInput(bool bEnable)
        {
            if (m_InputMap != null)
            {
                // With m_bCaptureInput false the map is popped even when bEnable is true.
                if(bEnable && m_bCaptureInput)
                    InputManager.Instance.PushInputMap(m_InputMap);
                else
                    InputManager.Instance.PopInputMap(m_InputMap);
            }
        }

        private void CreateInputMap()
        {
            const int GAMEPAD_INPUT_COUNT = 4;

            // create the input map
            m_InputMap = new InputMap();

            // input all the gamepads
            for (int i = 0; i < GAMEPAD_INPUT_COUNT; ++i)
            {
                string gamePadName = "gamepad" + i;

                int gamePadNum = InputManager.Instance.FindDevice(gamePadName);

                if (gamePadNum >= 0)
                {
                    // Register event hooks for the various actions	
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Up, new InputMap.ActionDelegate(OnUpButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Down, new InputMap.ActionDelegate(OnDownButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Left, new InputMap.ActionDelegate(OnLeftButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Right, new InputMap.ActionDelegate(OnRightButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Start, new InputMap.ActionDelegate(OnStartButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Back, new InputMap.ActionDelegate(OnBackButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.L1, new InputMap.ActionDelegate(OnL1Button));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.R1, new InputMap.ActionDelegate(OnR1Button));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.A, new InputMap.ActionDelegate(OnAButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.B, new InputMap.ActionDelegate(OnBButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.X, new InputMap.ActionDelegate(OnXButton));
                    m_InputMap.BindAction(gamePadNum, (int)GamePadActions.Y, new InputMap.ActionDelegate(OnYButton));
                }
            }

            // map the keyboard
            int keyboard = InputManager.Instance.FindDevice("keyboard");

            // Keyboard keys mirror the pad buttons: the arrow keys, Enter for Start, Backspace for
            // Back, U and O for L1 and R1, and Z, X, C and V for A, B, X and Y.
            if (keyboard >= 0)
            {
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Up, new InputMap.ActionDelegate(OnUpButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Down, new InputMap.ActionDelegate(OnDownButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Left, new InputMap.ActionDelegate(OnLeftButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Right, new InputMap.ActionDelegate(OnRightButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Enter, new InputMap.ActionDelegate(OnStartButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Back, new InputMap.ActionDelegate(OnBackButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.U, new InputMap.ActionDelegate(OnL1Button));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.O, new InputMap.ActionDelegate(OnR1Button));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.Z, new InputMap.ActionDelegate(OnAButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.X, new InputMap.ActionDelegate(OnBButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.C, new InputMap.ActionDelegate(OnXButton));
                m_InputMap.BindAction(keyboard, (int)Microsoft.Xna.Framework.Input.Keys.V, new InputMap.ActionDelegate(OnYButton));
            }
        }
        private void DestroyInputMap()
        {
            // Only drops the reference and makes no pop call itself.
            m_InputMap = null;
        }

        /// <summary>
        /// Hook called on each real state change, before m_SceneState takes the new value.
        /// </summary>
        protected virtual void DoStateChange(GameSceneState newState, GameSceneState oldState) { }

        // input handler functions
        protected virtual void OnUpButton(float val) { }
        protected virtual void OnDownButton(float val) { }
        protected virtual void OnLeftButton(float val) { }
        protected virtual void OnRightButton(float val) { }
        protected virtual void OnBackButton(float val) { }
        protected virtual void OnStartButton(float val) { }
        protected virtual void OnL1Button(float val) { }
        protected virtual void OnR1Button(float val) { }
        protected virtual void OnAButton(float val) { }
        protected virtual void OnBButton(float val) { }
        protected virtual void OnXButton(float val) { }
        protected virtual void OnYButton(float val) { }

        // abstract functions that must be implemented for a specific game scene
        protected abstract bool DoInitialize();
        /// <summary>
        /// Called each frame, but only while the scene is in Update.
        /// </summary>
        protected abstract void DoUpdate(GameTime gameTime);
        protected abstract void DoCleanup();
    }
}
