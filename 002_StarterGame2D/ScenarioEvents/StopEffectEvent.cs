using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace StarterGame2D.ScenarioEvents
{
    /// <summary>
    /// Scenario event that stops one named particle effect when it activates. Completion is left to
    /// the base update.
    /// </summary>
    public class StopEffectEvent : ScenarioEventEntry
    {
        // Constructor
        public StopEffectEvent(string effectName)
        {
            _effectName = effectName;
        }

        // Overrides

        /// <summary>
        /// Override to add custom functionality when this event is activated.
        /// </summary>
        override protected void _OnActivate()
        {
            base._OnActivate();

            // The effect must already be registered under this name. The lookup result is used
            // directly.
            T2DParticleEffect effect = TorqueObjectDatabase.Instance.FindObject<T2DParticleEffect>(_effectName);
            effect.StopEffect(false);
        }

        /// <summary>
        /// Override to add custom functionality when this event is updated.
        /// </summary>
        /// <returns>Returns true when it's time for this event to complete</returns>
        override protected bool _OnUpdate(GameTime gameTime)
        {
            return base._OnUpdate(gameTime);
        }

        // Members
        private string _effectName;
    }
}
