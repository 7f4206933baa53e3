/*
 * Reports the event done only after a set number of seconds have passed since activation.
 */
using Microsoft.Xna.Framework;

namespace StarterGame2D.ScenarioEvents
{
    public class DelayEventEntry : ScenarioEventEntry
    {
        float _delayTimer;
        float _initialDelay;
        public DelayEventEntry(float delaySeconds)
        {
            _initialDelay = delaySeconds;
        }
        override protected void _OnActivate()
        {
            base._OnActivate();
            _delayTimer = _initialDelay;
        }
        override protected bool _OnUpdate(GameTime gameTime)
        {
            base._OnUpdate(gameTime);
            // With a 1.0 s delay and 0.4 s frames the timer goes 0.6, then 0.2, then clamps to 0
            // and returns true on the third update; a zero delay finishes on the first update.
            _delayTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_delayTimer < 0.0f)
            {
                _delayTimer = 0.0f;
            }

            return (_delayTimer <= 0.0f);
        }

    }
}
