/*
 * A scenario event that, on activation, queues the named battle with ScenarioInfoSystem after the
 * base activation. Every update returns true whatever the base update does.
 */
using GarageGames.Torque.T2D;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.Scenes;
using Microsoft.Xna.Framework;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents
{
    public class QueueBattleEvent : ScenarioEventEntry
    {
        #region Variables

        string _battleName;

        #endregion

        #region ScenarioEventEntry Members

        public QueueBattleEvent(string battleName)
        {
            _battleName = battleName;
        }

        protected override void _OnActivate()
        {
            base._OnActivate();

            // The battle name is passed on unchanged, with no check here.
            ScenarioInfoSystem.QueueBattle(_battleName);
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
