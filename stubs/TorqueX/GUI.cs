// Stand-in for the Torque X engine (GarageGames), written from this game's callers: the canvas and the scene
// views, as plain data (nothing is rendered). Not the engine.
using Microsoft.Xna.Framework;

using GarageGames.Torque.Core;
using GarageGames.Torque.Materials;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;

namespace GarageGames.Torque.GUI
{
    public class GUIStyle
    {
    }

    public class GUIControl : TorqueObject
    {
        public GUIStyle Style { get; set; }
        public bool Visible { get; set; }
        public RectangleF Bounds { get; set; }

        /// <summary>
        /// The control holding this one; setting it makes this control part of the GUI (registered).
        /// </summary>
        public GUIControl Folder
        {
            get { return _folder; }
            set
            {
                _folder = value;
                TorqueObjectDatabase.Instance.Register(this);
            }
        }

        private GUIControl _folder;
    }

    /// <summary>
    /// A view of the scene through a camera, showing the object types of RenderMask but not of NoRenderMask.
    /// </summary>
    public class GUISceneview : GUIControl
    {
        public T2DSceneCamera Camera { get; set; }
        public TorqueObjectType RenderMask { get; set; } = new TorqueObjectType("", ulong.MaxValue);
        public TorqueObjectType NoRenderMask { get; set; } = new TorqueObjectType("", 0);
        public PostProcessor PostProcessor { get; set; }
    }

    /// <summary>
    /// The 1280x720 screen and the control it shows.
    /// </summary>
    public class GUICanvas
    {
        public static GUICanvas Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The device that started the game (see AcceptNewDeviceNumber), or -1.
        /// </summary>
        public static int DeviceNumber = -1;

        /// <summary>
        /// While true, the next device to press a bound button becomes DeviceNumber.
        /// </summary>
        public static bool AcceptNewDeviceNumber;

        public Vector2 Size
        {
            get { return new Vector2(1280.0f, 720.0f); }
        }

        public void SetContentControl(GUIControl control)
        {
            _contentControl = control;
        }

        private static GUICanvas _instance = new GUICanvas();
        private GUIControl _contentControl;
    }
}
