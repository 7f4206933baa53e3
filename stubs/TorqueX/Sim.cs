// Stand-in for the Torque X engine (GarageGames), written from this game's callers: ticks, the player's Move
// and the input maps, fed from MonoGame's keyboard and player one's gamepad. Not the engine.
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;

using XnaButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace GarageGames.Torque.Sim
{
    /// <summary>
    /// Something ticked each game update.
    /// </summary>
    public interface ITickObject
    {
        void ProcessTick(Move move, float dt);
        void InterpolateTick(float k);
    }

    /// <summary>
    /// The tick callbacks of the registered objects.
    /// </summary>
    public class ProcessList
    {
        public static ProcessList Instance
        {
            get { return _instance; }
        }

        public void AddTickCallback(TorqueObject owner, ITickObject tickObject)
        {
            _callbacks.Add(new KeyValuePair<TorqueObject, ITickObject>(owner, tickObject));
        }

        /// <summary>
        /// One tick of dt seconds: each callback of a registered owner gets the move if the owner holds a
        /// T2DControlComponent (else null), then scene objects move, and objects marked for delete go.
        /// </summary>
        public void Tick(Move move, float dt)
        {
            foreach (KeyValuePair<TorqueObject, ITickObject> callback in _callbacks.ToArray())
            {
                if (callback.Key.IsRegistered)
                {
                    bool controlled = callback.Key.Components.FindComponent<T2DControlComponent>() != null;
                    callback.Value.ProcessTick(controlled ? move : null, dt);
                }
            }

            List<T2DSceneObject> sceneObjects = TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>();
            foreach (T2DSceneObject sceneObject in sceneObjects)
            {
                sceneObject._UpdateScene(dt);
            }
            foreach (T2DSceneObject sceneObject in sceneObjects)
            {
                sceneObject._UpdateMount();
            }

            TorqueObjectDatabase.Instance._DeleteMarked();
        }

        internal void _RemoveTickCallbacks(TorqueObject owner)
        {
            _callbacks.RemoveAll(callback => callback.Key == owner);
        }

        private static ProcessList _instance = new ProcessList();
        private List<KeyValuePair<TorqueObject, ITickObject>> _callbacks = new List<KeyValuePair<TorqueObject, ITickObject>>();
    }

    public class MoveStick
    {
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class MoveButton
    {
        /// <summary>
        /// Held down now.
        /// </summary>
        public bool Pushed { get; set; }
    }

    /// <summary>
    /// A player's input for one tick. Sticks[0] is the left stick (up is +Y); Buttons 0 A, 1 B, 2 X, 3 Y,
    /// 4 left bumper, 5 right bumper.
    /// </summary>
    public class Move
    {
        public Move()
        {
            Sticks = new ReadOnlyArray<MoveStick>(new MoveStick[] { new MoveStick() });
            MoveButton[] buttons = new MoveButton[6];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = new MoveButton();
            }
            Buttons = new ReadOnlyArray<MoveButton>(buttons);
        }

        public ReadOnlyArray<MoveStick> Sticks { get; private set; }

        public ReadOnlyArray<MoveButton> Buttons { get; private set; }

        /// <summary>
        /// The move of the keyboard (arrows, Z X C V for A B X Y, U O for the bumpers) or-ed with a gamepad.
        /// </summary>
        public static Move FromState(KeyboardState keyboard, GamePadState gamePad)
        {
            Move move = new Move();
            Vector2 stick = gamePad.ThumbSticks.Left;
            if (keyboard.IsKeyDown(Keys.Left) || keyboard.IsKeyDown(Keys.Right))
            {
                stick.X = keyboard.IsKeyDown(Keys.Left) ? -1.0f : 1.0f;
            }
            if (keyboard.IsKeyDown(Keys.Up) || keyboard.IsKeyDown(Keys.Down))
            {
                stick.Y = keyboard.IsKeyDown(Keys.Up) ? 1.0f : -1.0f;
            }
            move.Sticks[0].X = stick.X;
            move.Sticks[0].Y = stick.Y;

            Keys[] keys = { Keys.Z, Keys.X, Keys.C, Keys.V, Keys.U, Keys.O };
            XnaButtons[] padButtons = { XnaButtons.A, XnaButtons.B, XnaButtons.X, XnaButtons.Y,
                XnaButtons.LeftShoulder, XnaButtons.RightShoulder };
            for (int i = 0; i < keys.Length; i++)
            {
                move.Buttons[i].Pushed = keyboard.IsKeyDown(keys[i]) || gamePad.IsButtonDown(padButtons[i]);
            }
            return move;
        }
    }

    public enum GamePadActions
    {
        Up,
        Down,
        Left,
        Right,
        Start,
        Back,
        L1,
        R1,
        A,
        B,
        X,
        Y
    }

    /// <summary>
    /// Actions bound to buttons of devices.
    /// </summary>
    public class InputMap
    {
        /// <summary>
        /// Called with a positive value when the button goes down, a negative value when it is released.
        /// </summary>
        public delegate void ActionDelegate(float val);

        public void BindAction(int device, int id, ActionDelegate action)
        {
            _bindings.Add(new Binding { Device = device, Id = id, Action = action });
        }

        internal class Binding
        {
            public int Device;
            public int Id;
            public ActionDelegate Action;
        }

        internal List<Binding> _bindings = new List<Binding>();
    }

    /// <summary>
    /// The input devices (gamepad0..gamepad3 are devices 0..3, the keyboard is 4) and the stack of input maps:
    /// the map on top gets the input.
    /// </summary>
    public class InputManager
    {
        private const int KeyboardDevice = 4;

        public static InputManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The device number of the named device, or -1 when it is not there.
        /// </summary>
        public int FindDevice(string name)
        {
            if (name == "keyboard")
            {
                return KeyboardDevice;
            }
            for (int i = 0; i < 4; i++)
            {
                if (name == "gamepad" + i)
                {
                    return GamePad.GetState((PlayerIndex)i).IsConnected ? i : -1;
                }
            }
            return -1;
        }

        public void PushInputMap(InputMap map)
        {
            _maps.Remove(map);
            _maps.Add(map);
        }

        public void PopInputMap(InputMap map)
        {
            _maps.Remove(map);
        }

        /// <summary>
        /// Calls the actions of the top map whose keyboard key or player one's gamepad button went down (positive
        /// value) or up (negative value) since the previous call.
        /// </summary>
        public void ProcessInput(KeyboardState keyboard, GamePadState gamePad)
        {
            KeyboardState oldKeyboard = _keyboard;
            GamePadState oldGamePad = _gamePad;
            _keyboard = keyboard;
            _gamePad = gamePad;

            if (_maps.Count == 0)
            {
                return;
            }
            foreach (InputMap.Binding binding in _maps[_maps.Count - 1]._bindings.ToArray())
            {
                bool wasDown;
                bool isDown;
                if (binding.Device == KeyboardDevice)
                {
                    wasDown = oldKeyboard.IsKeyDown((Keys)binding.Id);
                    isDown = keyboard.IsKeyDown((Keys)binding.Id);
                }
                else if (binding.Device == 0)
                {
                    wasDown = _IsDown(oldGamePad, (GamePadActions)binding.Id);
                    isDown = _IsDown(gamePad, (GamePadActions)binding.Id);
                }
                else
                {
                    continue;
                }

                if (isDown != wasDown)
                {
                    // the keyboard is no player's controller: it leaves DeviceNumber unset
                    if (isDown && GUICanvas.AcceptNewDeviceNumber && binding.Device != KeyboardDevice)
                    {
                        GUICanvas.DeviceNumber = binding.Device;
                    }
                    binding.Action(isDown ? 1.0f : -1.0f);
                }
            }
        }

        private static bool _IsDown(GamePadState pad, GamePadActions action)
        {
            Vector2 stick = pad.ThumbSticks.Left;
            switch (action)
            {
                case GamePadActions.Up: return pad.DPad.Up == ButtonState.Pressed || stick.Y > 0.5f;
                case GamePadActions.Down: return pad.DPad.Down == ButtonState.Pressed || stick.Y < -0.5f;
                case GamePadActions.Left: return pad.DPad.Left == ButtonState.Pressed || stick.X < -0.5f;
                case GamePadActions.Right: return pad.DPad.Right == ButtonState.Pressed || stick.X > 0.5f;
                case GamePadActions.Start: return pad.Buttons.Start == ButtonState.Pressed;
                case GamePadActions.Back: return pad.Buttons.Back == ButtonState.Pressed;
                case GamePadActions.L1: return pad.Buttons.LeftShoulder == ButtonState.Pressed;
                case GamePadActions.R1: return pad.Buttons.RightShoulder == ButtonState.Pressed;
                case GamePadActions.A: return pad.Buttons.A == ButtonState.Pressed;
                case GamePadActions.B: return pad.Buttons.B == ButtonState.Pressed;
                case GamePadActions.X: return pad.Buttons.X == ButtonState.Pressed;
                case GamePadActions.Y: return pad.Buttons.Y == ButtonState.Pressed;
            }
            return false;
        }

        private static InputManager _instance = new InputManager();
        private List<InputMap> _maps = new List<InputMap>();
        private KeyboardState _keyboard;
        private GamePadState _gamePad;
    }
}
