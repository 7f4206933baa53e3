#if WINDOWS_PHONE
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework.Media;
using ExtensionLib;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Util;
#else
using StarterGame2D;
using Microsoft.Xna.Framework;
using ExtensionLib.Utilities;
using StarterGame2D.WorldInfo;
using StarterGame2D.Components;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using StarterGame2D.Sound;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
#endif

namespace StarterGame2D.ScenarioEvents
{
    public class KillBlinkEvent : CharacterEventEntry
    {// ================================================================================

        public KillBlinkEvent(string targetCharacter, float delayTime)
            : base(targetCharacter, delayTime)
        {
        }

// ------------------------------------------
        protected override void _OnActivate()
        {
            base._OnActivate();
            BlinkingComponent blink = Character.SceneObject.Components.FindComponent<BlinkingComponent>();
            blink.DrainBlink();
        }

// ================================================================================
    }
}
