/*
 * A scenario step that starts the given music when activated and returns true from its first
 * update, so ScenarioEvent moves past it in that same call without waiting for the music.
 */
using Microsoft.Xna.Framework;
using StarterGame2D.Sound;

namespace StarterGame2D.ScenarioEvents
{
    public class PlayMusicEvent : ScenarioEventEntry
    {
        SoundDefs _music;
        public PlayMusicEvent(SoundDefs music)
        {
            _music = music;
        }
        override protected void _OnActivate()
        {
            base._OnActivate();
            SoundSystem.Play(_music);
        }
        override protected bool _OnUpdate(GameTime gameTime)
        {
            base._OnUpdate(gameTime);
            return true;
        }
    }
}
