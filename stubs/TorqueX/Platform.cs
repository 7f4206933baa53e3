// Stand-in for the Torque X engine (GarageGames), written from this game's callers: input recording and
// playback. The stand-in only holds the delegates the game hands it; it records and plays nothing. Not the engine.
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GarageGames.Torque.Platform
{
    /// <summary>
    /// One recorded gamepad state (XML-serialisable).
    /// </summary>
    public class InputRecordingEntry
    {
        public float Time;
        public Buttons Buttons;
        public Vector2 LeftStick;
        public Vector2 RightStick;
        public float LeftTrigger;
        public float RightTrigger;
    }

    public class XInputRecordingDevice
    {
        public delegate void FinishedInputRecording(PlayerIndex controllerId, List<InputRecordingEntry> inputRecording);

        /// <summary>
        /// Called with a finished recording.
        /// </summary>
        public static FinishedInputRecording FinishedInputRecordingDelegate;
    }

    public class XInputPlaybackDevice
    {
        public delegate List<InputRecordingEntry> StartInputPlayback(PlayerIndex controllerId);

        /// <summary>
        /// Called for the recording to play back.
        /// </summary>
        public static StartInputPlayback StartInputPlaybackDelegate;
    }
}
