// Stand-in for the Torque X engine (GarageGames), written from this game's callers: the game, its engine
// component and the scene loader. Each update dispatches input and runs one tick; Draw clears the screen and
// draws no scene objects; levels are not read. Not the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Sim;

namespace GarageGames.Torque.Core
{
    public class GraphicsClearSettings
    {
        public bool ClearBeforeRender { get; set; } = true;
    }

    public class TorqueEngineSettings
    {
        public GraphicsClearSettings GraphicsClearSettings { get; } = new GraphicsClearSettings();
    }

    public class TorqueEngineComponent
    {
        public static TorqueEngineComponent Instance
        {
            get { return _instance; }
        }

        public TorqueEngineSettings Settings { get; } = new TorqueEngineSettings();

        /// <summary>
        /// Keeps the assemblies whose types levels may name.
        /// </summary>
        public void RegisterAssembly(Assembly assembly)
        {
            _assemblies.Add(assembly);
        }

        private static TorqueEngineComponent _instance = new TorqueEngineComponent();
        private List<Assembly> _assemblies = new List<Assembly>();
    }
}

namespace GarageGames.Torque.GameUtil
{
    /// <summary>
    /// Keeps the names of the levels loaded; reads no files (Torque X Builder scenes are not read).
    /// </summary>
    public class SceneLoader
    {
        public List<string> LoadedScenes { get; } = new List<string>();

        public void Load(string path)
        {
            LoadedScenes.Add(path);
            System.Console.WriteLine("SceneLoader: cannot load level " + path + " (Torque X Builder scenes are not read)");
        }

        public void Unload(string path)
        {
            LoadedScenes.Remove(path);
        }
    }

    /// <summary>
    /// A 1280x720 MonoGame game with the view "DefaultSceneView" and the GUI canvas.
    /// </summary>
    public class TorqueGame : Microsoft.Xna.Framework.Game
    {
        public TorqueGame()
        {
            _graphics = new GraphicsDeviceManager(this);
            _graphics.PreferredBackBufferWidth = 1280;
            _graphics.PreferredBackBufferHeight = 720;

            GUISceneview view = new GUISceneview();
            view.Name = "DefaultSceneView";
            view.Visible = true;
            TorqueObjectDatabase.Instance.Register(view);
            GUICanvas.Instance.SetContentControl(view);
        }

        public TorqueEngineComponent Engine
        {
            get { return TorqueEngineComponent.Instance; }
        }

        public SceneLoader SceneLoader
        {
            get { return _sceneLoader; }
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            GamePadState gamePad = GamePad.GetState(PlayerIndex.One);
            InputManager.Instance.ProcessInput(keyboard, gamePad);
            ProcessList.Instance.Tick(Move.FromState(keyboard, gamePad), (float)gameTime.ElapsedGameTime.TotalSeconds);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }

        private GraphicsDeviceManager _graphics;
        private SceneLoader _sceneLoader = new SceneLoader();
    }
}
