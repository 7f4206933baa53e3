/*
 * Entry point and per-frame driver for the game. Main creates the single Game instance, which
 * Instance returns, registers ExtensionLib.dll with the engine and runs it; outside a debugger,
 * any exception escaping Run is handed to a new ExceptionGame, which is then run in its place.
 * Initialize, LoadContent and BeginRun set up subsystems in turn: scene stack and first scene,
 * then sound and screen effects, then the entity database, world and party state, shared
 * resources, dialog templates and a second view that draws only "dialog" objects. Update ticks
 * each subsystem before the scene stack. Two static collision callbacks, exposed through delegate
 * properties marked TorqueXmlSchemaType, react when a player field character touches an exit or
 * event trigger.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using GarageGames.Torque.Platform;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;
using StarterGame2D.Scenes;
using StarterGame2D.Utility;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using StarterGame2D.WorldInfo;
using StarterGame2D.Components;

namespace StarterGame2D
{
    [TorqueXmlSchemaType]
    public class Game : TorqueGame
    {
        /// <summary>
        /// Assigned once in Main before Run, so Instance returns null until Main has run.
        /// </summary>
        private static Game _myGame;
        private GameSceneStack m_SceneStack;
        private Profile.CurrentProfileHandler m_ProfileHandler;

        public static Game Instance
        {
            get
            {
                return _myGame;
            }
        }

        /// <summary>
        /// Backed by a static field that starts as OnScenarioExitCollision; assigning the setter
        /// replaces the callback for every reader of this property from then on.
        /// </summary>
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate OnScenarioExitCollisionDelegate
        {
            get
            {
                return (_onScenarioExitCollisionDelegate);
            }
            set
            {
                _onScenarioExitCollisionDelegate = value;
            }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate OnEventTriggerCollisionDelegate
        {
            get
            {
                return (_onEventTriggerCollision);
            }
            set
            {
                _onEventTriggerCollision = value;
            }
        }

        /// <summary>
        /// With a debugger attached, Run is called bare so exceptions stop in the debugger;
        /// otherwise they are caught and passed to ExceptionGame.
        /// </summary>
        public static void Main()
        {
            _myGame = new Game();

            // The assembly is loaded by relative file name and registered before Run, so it is in
            // place before Initialize and any scene load below.
            _myGame.Engine.RegisterAssembly(System.Reflection.Assembly.LoadFrom("ExtensionLib.dll"));

            if (System.Diagnostics.Debugger.IsAttached)
            {
                _myGame.Run();
            }
            else
            {
                try
                {
                    _myGame.Run();
                }
                catch (Exception ex)
                {
                    new ExceptionGame(ex).Run();
                }
            }
        }
        
        protected override void Initialize()
        {
            // Content paths resolve under "data" from here on.
            Content.RootDirectory = "data";

            Viewport vp = GraphicsDevice.Viewport;
            Rectangle tsa = vp.TitleSafeArea;
            // Debug text is anchored at the top-left corner of the viewport's title-safe area
            // rather than at the screen origin.
            ExtensionLib.Utilities.DebugText.BasePos = new Vector2(tsa.Left, tsa.Top);

            base.Initialize();

            // The gamer services component is kept in ExceptionGame's static GamerServices, added
            // to the game's components and then initialized explicitly.
            ExceptionGame.GamerServices = new GamerServicesComponent(this);
            Components.Add(ExceptionGame.GamerServices);
            ExceptionGame.GamerServices.Initialize();

            m_ProfileHandler = new Profile.CurrentProfileHandler();

            m_SceneStack = new GameSceneStack(this);
            // Index 0 of the command-line array is the program path, so only a "-test" argument
            // after it picks TestSelectionScene; the cast gives both branches of the conditional a
            // common type.
            m_SceneStack.Push(Array.IndexOf(Environment.GetCommandLineArgs(), "-test") > 0 ? (ExtensionLib.GameScene.GameScene)new TestSelectionScene() : new InitialScene());
        }

        protected override void LoadContent()
        {
            ExtensionLib.Utilities.DebugText.LoadResources(GraphicsDevice, Content);
            ExtensionLib.Utilities.DebugText.FontColor = Microsoft.Xna.Framework.Color.White;
            ExtensionLib.Utilities.DebugText.FontShadowColor = Microsoft.Xna.Framework.Color.Black;
            Sound.SoundSystem.Initialize();
            ScreenEffects.ScreenEffectSystem.Initialize(Content);
            ScreenEffects.FullScreenTransition.Initialize();

            base.LoadContent();
        }

        protected override void BeginRun()
        {
            // Runs after the base BeginRun; the entity database, world and party state are reset
            // before the common resource scene is loaded.
            base.BeginRun();
            Entities.EntityDatabase.Initialize();
            WorldInfoSystem.Reset();
            PartyInfoSystem.Reset();
            LoadCommonMaps();
            ScreenEffects.FullScreenTransition.SetTransitionType(ScreenEffects.FullScreenTransitionType.Default);

            // The dialog view's bounds use this fixed 1280x720 size rather than the viewport size.
            float screenX = 1280;
            float screenY = 720;

            GUISceneview defaultView = (GUISceneview)(TorqueObjectDatabase.Instance.FindObject("DefaultSceneView"));
            T2DSceneCamera allCamera = (T2DSceneCamera)(TorqueObjectDatabase.Instance.FindObject("Camera"));
            if (allCamera != null)
            {
                // Make a copy of the camera for the dialog guy.
                T2DSceneCamera copy_camera = (T2DSceneCamera)allCamera.Clone();

                // Adding the "dialog" type to the default view's NoRenderMask hides dialog objects
                // there, while the copy view's RenderMask draws only them, so dialog objects
                // appear in exactly one view.
                TorqueObjectType myType = TorqueObjectDatabase.Instance.GetObjectType("dialog");

                defaultView.NoRenderMask = defaultView.NoRenderMask + myType;

                // Register the object so it will have it's own unique ID
                TorqueObjectDatabase.Instance.Register(copy_camera);

                // Create the view and assign the camera.
                GUIStyle myStyle = new GUIStyle();
                GUISceneview copy_view = new GUISceneview();
                copy_view.Style = myStyle;
                copy_view.Camera = copy_camera;
                copy_view.RenderMask = myType;
                copy_view.Visible = true;
                // Setting Folder to the default view places the copy view inside the GUI; its
                // bounds then cover the whole 1280x720 area.
                copy_view.Folder = defaultView; // Make it a part of the GUI!
                copy_view.Bounds = new RectangleF(0, 0, screenX, screenY);
            }
        }

        protected override void Update(GameTime gameTime)
        {
            // Strings are cleared at the start of each Update and drawn after base.Draw, so only
            // text added during this frame shows, on top of the scene.
            ExtensionLib.Utilities.DebugText.ClearStrings();

            m_ProfileHandler.Update();
            Profile.CurrentProfileUI.Update();
            Utility.ButtonGuideUI.Update(gameTime);
            ScreenEffects.ScreenEffectSystem.Update(gameTime);
            ScreenEffects.FullScreenTransition.Update(gameTime);
            ScenarioInfoSystem.Update(gameTime);
            Sound.SoundSystem.Update();

            // The scene stack updates after every subsystem above has ticked for this frame.
            m_SceneStack.Update(gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            ExtensionLib.Utilities.DebugText.DrawStrings();
        }

        /// <summary>
        /// The resource scene is loaded before the dialog templates are registered; each dialog
        /// type is paired with a template name, and most share "frameCC".
        /// </summary>
        private void LoadCommonMaps()
        {
            SceneLoader.Load(@"data\levels\GeneralResource.txscene");

            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StandardText, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.TextMenu, "menuCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.CurrentUser, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusCharacterHeader, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusCharacterLevel, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusCharacterStats, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusSpellHeader, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusSpellList, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusSpiceHeader, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.StatusSpiceList, "frameCC");
            Dialog.DialogSystem.InitializeDialogTemplate(Dialog.DialogTypes.ButtonGuide, "buttonGuideCC");
        }

        /// <summary>
        /// Acts only when the other object has a FieldCharacterComponent marked as the player and
        /// it is not yet time for battle; then the scenario exit is prepared.
        /// </summary>
        public static void OnScenarioExitCollision(
            T2DSceneObject ourObject,
            T2DSceneObject theirObject,
            T2DCollisionInfo info,
            ref T2DResolveCollisionDelegate resolve,
            ref T2DCollisionMaterial physicsMaterial)
        {
            FieldCharacterComponent theirFieldCharacter = theirObject.Components.FindComponent<FieldCharacterComponent>();
            if (theirFieldCharacter != null && theirFieldCharacter.IsPlayerCharacter == true)
            {
                if (ScenarioInfoSystem.IsTimeForBattle() == false)
                {
                    ScenarioInfoSystem.PrepareExit();
                }
            }
        }

        public static void OnEventTriggerCollision(
            T2DSceneObject ourObject,
            T2DSceneObject theirObject,
            T2DCollisionInfo info,
            ref T2DResolveCollisionDelegate resolve,
            ref T2DCollisionMaterial physicsMaterial)
        {
            // The trigger's own FieldCharacterComponent supplies the event name; an empty
            // CollisionEvent means no event is started.
            FieldCharacterComponent theirFieldCharacter = theirObject.Components.FindComponent<FieldCharacterComponent>();
            FieldCharacterComponent ourFieldCharacter = ourObject.Components.FindComponent<FieldCharacterComponent>();
            if (theirFieldCharacter != null &&
                ScenarioInfoSystem.IsTimeForBattle() == false &&
                theirFieldCharacter.IsPlayerCharacter == true &&
                ourFieldCharacter.CollisionEvent != "")
            {
                ScenarioInfoSystem.StartEvent(ourFieldCharacter.CollisionEvent);
            }
        }

        /// <summary>
        /// These initializers give both delegate properties their default callbacks before any
        /// scene can read them.
        /// </summary>
        private static T2DOnCollisionDelegate _onScenarioExitCollisionDelegate = OnScenarioExitCollision;
        private static T2DOnCollisionDelegate _onEventTriggerCollision = OnEventTriggerCollision;
    }
}
