/*
 * Scenario event that redirects the scenario flow. On activation it cancels the event currently
 * running and, unless its target name is empty, queues the named event. Its update always returns
 * true.
 */
#region Using Declarations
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
#endregion


namespace StarterGame2D.ScenarioEvents
{
    public class GoToEvent : ScenarioEventEntry
    {// ================================================================================
        private string _eventToGoTo;

        public GoToEvent(string eventToGoTo)
        {
            _eventToGoTo = eventToGoTo;
        }

// ------------------------------------------
        protected override void _OnActivate()
        {
            base._OnActivate();
            // The cancel runs even when no target name is given.
            ScenarioInfoSystem.CancelCurrentEvent();
            // An empty name only cancels the current event without queuing a replacement.
            if (_eventToGoTo != "")
            {
                ScenarioInfoSystem.QueueEvent(_eventToGoTo);
            }
        }

// ------------------------------------------
        protected override bool _OnUpdate(GameTime gameTime)
        {
            // Dispatch
            base._OnUpdate(gameTime);

            // Returns true on every update, with no waiting done here.
            return true;
        }

// ================================================================================
    }
}
