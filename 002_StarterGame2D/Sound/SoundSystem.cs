using Microsoft.Xna.Framework.Audio;
using System.IO;

namespace StarterGame2D.Sound
{
    public static class SoundSystem
    {
        static AudioEngine audioEngine;
        static WaveBank waveBank;
        static SoundBank soundBank;
        
        private static SoundDefs _lastMusic = SoundDefs.None;

        public static void Initialize()
        {
            try
            {
#if WINDOWS_PHONE
                string soundPath = "Content";
#else
                string soundPath = "data";
#endif
                audioEngine = new AudioEngine(Path.Combine(soundPath, "SpiceSoundTest.xgs"));
                waveBank = new WaveBank(audioEngine, Path.Combine(soundPath, "Wave Bank.xwb"));
                if (waveBank != null)
                {
                    soundBank = new SoundBank(audioEngine, Path.Combine(soundPath, "Sound Bank.xsb"));
                }
            }
            catch (NoAudioHardwareException)
            {

            }
        }

//==========================================================
        private static void _Play(string soundName)
        {
            if (soundBank == null)
                return;
                soundBank.PlayCue(soundName);
        }

// -------------------------------------------------
        public static void Play(SoundDefs sound)
        {
            // On Music, Stop the previous one
            if (_IsMusic(sound))
            {
                StopMusic();
                _lastMusic = sound;
            }
            _Play(sound.ToString());
        }

// --------------------------------------------------
        private static bool _IsMusic(SoundDefs sound)
        {
            bool ret = false;

            switch (sound)
            {
                case SoundDefs.TitleMusic:
                case SoundDefs.WorldMusic:
                case SoundDefs.BattleMusic:
                case SoundDefs.BossBattleMusic:
                case SoundDefs.FijiFieldMusic:
                case SoundDefs.DenaliFieldMusic:
                case SoundDefs.CyprusFieldMusic:
                case SoundDefs.ScenarioClearMusic:
                    ret = true;
                    break;
            }
            return ret;
        }

        public static void StopMusic()
        {
            if (soundBank == null)
                return;
            if (_lastMusic != SoundDefs.None)
            {
                Cue lastMusic = soundBank.GetCue(_lastMusic.ToString());
                lastMusic.Play();
                System.Threading.Thread.Sleep(10);
                lastMusic.Stop(AudioStopOptions.Immediate);
                lastMusic.Dispose();
            }
        }

        public static void Update()
        {
            if (audioEngine != null)
                audioEngine.Update();
        }
    }
}
