/*
 * Dialog event that announces a cleared scenario; on deactivation it marks the chosen world
 * location cleared and prepares to leave the scenario.
 */
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using StarterGame2D.Sound;
using StarterGame2D.WorldInfo;
using Microsoft.Xna.Framework;

namespace StarterGame2D.ScenarioEvents
{
    class ClearScenarioEvent : DialogEventEntry
    {
        public ClearScenarioEvent(bool bFinal)
            : base("", "")
        {
            _bFinal = bFinal;
        }

        protected override void _OnActivate()
        {
            // The text is picked when the event activates and assigned before the base activation
            // runs, because the constructor passes empty strings.
            if (_bFinal)
                Dialog = "FINAL SCENARIO CLEARED!";
            else
                Dialog = "SCENARIO CLEARED!";

            base._OnActivate();
            SoundSystem.StopMusic();
            SoundSystem.Play(SoundDefs.ScenarioClearMusic);
            MinimumTime = 7;
        }
        protected override void _OnDeactivate()
        {
            base._OnDeactivate();
            // Clearing is recorded only as the event ends, not when the message first appears.
            WorldInfoSystem.SetCleared(WorldInfoSystem.GetChosenWorldLocation());
            ScenarioInfoSystem.PrepareExit();
        }
        protected override bool _OnUpdate(GameTime gameTime)
        {
            return base._OnUpdate(gameTime);
        }

        bool _bFinal;
    }
}
