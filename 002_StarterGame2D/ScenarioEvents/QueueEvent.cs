/*
 * A scenario event that, on activation, queues another event by name with ScenarioInfoSystem after
 * the base activation. Every update returns true whatever the base update does.
 */
using GarageGames.Torque.T2D;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.Scenes;
using Microsoft.Xna.Framework;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents
{
    public class QueueEvent : ScenarioEventEntry
    {
        #region Variables

        string _eventName;

        #endregion

        #region ScenarioEventEntry Members

        public QueueEvent(string eventName)
        {
            _eventName = eventName;
        }

        protected override void _OnActivate()
        {
            base._OnActivate();

            // The event name is passed on unchanged, with no check here.
            ScenarioInfoSystem.QueueEvent(_eventName);
        }

        protected override bool _OnUpdate(GameTime gameTime)
        {
            base._OnUpdate(gameTime);
            
            // Ignores the base result and always reports true.
            return true;
        }

        #endregion

    }
}
