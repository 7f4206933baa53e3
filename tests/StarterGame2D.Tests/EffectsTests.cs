/*
 * Runs three checks through GameHost.Run, so every step runs inside the game's own ticks and each
 * yield waits one 1/60 s frame. The screen effect steps read the bloom post processor that
 * ScreenEffectSystem puts on the DefaultSceneView. The transition steps watch
 * FullScreenTransition's private state through reflection. The sound steps find each played cue in
 * the audio engine's private list of active cues. The effect and transition sequences reset in
 * finally blocks, so a failed assertion leaves no post processor or paused transition for the next
 * test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ExtensionLib.GameScene;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using StarterGame2D.Components;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Sound;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Screen effects, full screen transitions and sound.
    /// </summary>
    public class EffectsTests
    {
        [Fact]
        public void ScreenEffectTypesSetTheBloomPostProcessorAndRampTheirParameter()
        {
            GameHost.Run(ScreenEffectSteps());
        }

        [Fact]
        public void FullScreenTransitionGoesThroughItsStatesPausesAndQueuesTypeChanges()
        {
            GameHost.Run(TransitionSteps());
        }

        [Fact]
        public void SoundSystemPlaysEveryCueAndStopsTheMusic()
        {
            GameHost.Run(SoundSteps());
        }

        private IEnumerator ScreenEffectSteps()
        {
            yield return GameHost.StartScene(new IdleScene());
            GUISceneview view = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("DefaultSceneView");
            GraphicsClearSettings clear = TorqueEngineComponent.Instance.Settings.GraphicsClearSettings;
            try
            {
                // The parameter is set to 0 before the effect exists, so the new bloom processor
                // starts at the bottom of its ranges; that is why bloom intensity reads 0.5 below.
                ScreenEffectSystem.SetParameterTarget(0.0f, true);
                ScreenEffectSystem.SetEffectType(ScreenEffectType.Bloom);
                BloomPostProcessor bloom = Assert.IsType<BloomPostProcessor>(view.PostProcessor);
                // While bloom is on, clearing before render is switched off; setting the type to
                // None further down switches it back on.
                Assert.False(clear.ClearBeforeRender);
                Assert.Equal(0.6f, bloom.ExtractMaterial.BloomThreshold);
                Assert.Equal(6.0f, bloom.BlurMaterial.BlurAmount);
                Assert.Equal(Vector2.One, bloom.BlurMaterial.Size);
                Assert.Equal(1.0f, bloom.CombineMaterial.BaseIntensity);
                Assert.Equal(1.25f, bloom.CombineMaterial.BaseSaturation);
                Assert.Equal(0.5f, bloom.CombineMaterial.BloomIntensity);
                Assert.Equal(0.5f, bloom.CombineMaterial.BloomSaturation);

                // 2 a second from 0 to 1: half way after 15 frames, bloom intensity over [0.5, 10]
                ScreenEffectSystem.SetParameterTarget(1.0f, false);
                // 15 frames are 0.25 s, and at 2 a second the parameter reaches 0.5, so the
                // intensity is 0.5 + 0.5 * (10 - 0.5) = 5.25, inside the asserted range.
                yield return GameHost.Frames(15);
                Assert.InRange(bloom.CombineMaterial.BloomIntensity, 5.0f, 5.5f);
                // 35 frames in all would carry the ramp past 1, but the parameter is held at the
                // target, so the intensity sits at the top, 10.
                yield return GameHost.Frames(20);
                Assert.Equal(10.0f, bloom.CombineMaterial.BloomIntensity);
                // the instant flag hands the new value on at once
                ScreenEffectSystem.SetParameterTarget(0.0f, true);
                Assert.Equal(0.5f, bloom.CombineMaterial.BloomIntensity);
                // Leaves the parameter at 1 at once; the saturation effect below starts from this
                // value.
                ScreenEffectSystem.SetParameterTarget(1.0f, true);

                // saturation starts at the target (1) and ramps down to 0.5: base saturation over [1, 3]
                ScreenEffectSystem.SetEffectType(ScreenEffectType.Saturation);
                BloomPostProcessor saturation = Assert.IsType<BloomPostProcessor>(view.PostProcessor);
                // Each type change builds a fresh processor, so the bloom reference above no
                // longer belongs to the view.
                Assert.NotSame(bloom, saturation);
                ScreenEffectSystem.SetParameterTarget(0.5f, false);
                // 20 frames give the ramp time to reach 0.5, so base saturation is 1 + 0.5 * (3 -
                // 1) = 2, while bloom intensity stays at its floor of 0.5.
                yield return GameHost.Frames(20);
                Assert.Equal(2.0f, saturation.CombineMaterial.BaseSaturation);
                Assert.Equal(0.5f, saturation.CombineMaterial.BloomIntensity);

                // None removes the post processor entirely rather than installing a neutral one.
                ScreenEffectSystem.SetEffectType(ScreenEffectType.None);
                Assert.Null(view.PostProcessor);
                Assert.True(clear.ClearBeforeRender);
            }
            finally
            {
                // Runs even when an assertion fails, leaving parameter 0 and no effect for the
                // other tests.
                ScreenEffectSystem.SetParameterTarget(0.0f, true);
                ScreenEffectSystem.SetEffectType(ScreenEffectType.None);
            }
        }

        private IEnumerator TransitionSteps()
        {
            yield return GameHost.StartScene(new IdleScene());
            // Initialize runs before the type is set; the finally block repeats both, so the
            // transition is left as it was found.
            FullScreenTransition.Initialize();
            FullScreenTransition.SetTransitionType(FullScreenTransitionType.Default);
            // Bloom is switched on so that the transition's FaderHack value on the combine
            // material can be read below.
            ScreenEffectSystem.SetEffectType(ScreenEffectType.Bloom);
            BloomPostProcessor bloom = (BloomPostProcessor)TorqueObjectDatabase.Instance.FindObject<GUISceneview>("DefaultSceneView").PostProcessor;
            // Both sprites are the ones GameHost registers in place of the scene transition
            // level's objects.
            T2DStaticSprite fade = TorqueObjectDatabase.Instance.FindObject<T2DStaticSprite>("fadeBG");
            T2DStaticSprite spin = TorqueObjectDatabase.Instance.FindObject<T2DStaticSprite>("stickIcon");
            try
            {
                // The transition type selects the material region of both sprites by its enum
                // value.
                Assert.Equal((int)FullScreenTransitionType.Default, fade.MaterialRegionIndex);
                Assert.Equal((int)FullScreenTransitionType.Default, spin.MaterialRegionIndex);
                Assert.False(FullScreenTransition.Transitioning());

                List<FullScreenTransitionState> states = new List<FullScreenTransitionState>();
                FullScreenTransition.TransitionIn();
                Assert.True(FullScreenTransition.Transitioning());
                // Record keeps the starting state and each change after it, so even a state that
                // lasts a single frame shows in the list.
                yield return Record(states);
                Assert.Equal(new[] { FullScreenTransitionState.Showing, FullScreenTransitionState.Spinning, FullScreenTransitionState.Waiting, FullScreenTransitionState.Shown }, states.ToArray());
                Assert.True(fade.Visible);
                // When shown, the spinner has its full 64 by 64 size; when hidden, further down,
                // it shrinks to zero.
                Assert.Equal(new Vector2(64, 64), spin.Size);
                // shown, default type and no dialog open: the fader hack hides the screen
                Assert.Equal(0.0f, bloom.CombineMaterial.FaderHack);

                // not hidden: the new type waits for the end of the transition out
                FullScreenTransition.SetTransitionType(FullScreenTransitionType.Cyprus);
                // The region index still holds the old type; the Cyprus regions appear only after
                // the transition out has ended.
                Assert.Equal((int)FullScreenTransitionType.Default, fade.MaterialRegionIndex);

                // Pausing before TransitionOut holds the transition at WaitingToShrink: 90 frames,
                // 1.5 s, pass without it moving on.
                FullScreenTransition.PauseTransition(true);
                FullScreenTransition.TransitionOut();
                yield return GameHost.Frames(90);
                Assert.Equal(FullScreenTransitionState.WaitingToShrink, State);
                FullScreenTransition.PauseTransition(false);

                // Record begins with the current state, so the new list starts at WaitingToShrink,
                // the state the pause held.
                states.Clear();
                yield return Record(states);
                Assert.Equal(new[] { FullScreenTransitionState.WaitingToShrink, FullScreenTransitionState.Shrinking, FullScreenTransitionState.Hiding, FullScreenTransitionState.Hidden }, states.ToArray());
                Assert.Equal((int)FullScreenTransitionType.Cyprus, fade.MaterialRegionIndex);
                Assert.Equal((int)FullScreenTransitionType.Cyprus, spin.MaterialRegionIndex);
                Assert.False(fade.Visible);
                Assert.Equal(Vector2.Zero, spin.Size);
                // Once hidden, the fader hack is 1, the opposite of the 0 seen while the
                // transition was shown.
                Assert.Equal(1.0f, bloom.CombineMaterial.FaderHack);

                // faded out by ticks, then shown at once
                TransitionFadeComponent fader = fade.Components.FindComponent<TransitionFadeComponent>();
                // Visible is checked right after the call, with no frame in between, so this path
                // must not wait for ticks.
                fader.SetAlpha(1.0f, true);
                Assert.True(fade.Visible);
                // Sets alpha back to 0 the same way before the cleanup in the finally block.
                fader.SetAlpha(0.0f, true);
            }
            finally
            {
                // Unpausing comes first, in case an assertion failed while the transition was
                // paused.
                FullScreenTransition.PauseTransition(false);
                FullScreenTransition.Initialize();
                FullScreenTransition.SetTransitionType(FullScreenTransitionType.Default);
                ScreenEffectSystem.SetEffectType(ScreenEffectType.None);
            }
        }

        private IEnumerator SoundSteps()
        {
            yield return null;
            // Music is started first; its stopped flag shows whether later calls touch it.
            Cue title = PlayAndFind(SoundDefs.TitleMusic);
            Assert.False(title.IsStopped);

            // a sound effect leaves the music alone, the next music stops it
            PlayAndFind(SoundDefs.BattleStart);
            Assert.False(title.IsStopped);
            // A second music cue stops the one that was playing.
            Cue world = PlayAndFind(SoundDefs.WorldMusic);
            Assert.True(title.IsStopped);
            Assert.False(world.IsStopped);

            SoundSystem.StopMusic();
            Assert.True(world.IsStopped);

            // every sound the game plays is a cue of the bank (PlayCue throws for a missing one)
            foreach (SoundDefs sound in Enum.GetValues(typeof(SoundDefs)))
            {
                // None is skipped; every other member must name a bank cue, because PlayAndFind
                // compares the cue name with the enum name.
                if (sound != SoundDefs.None)
                {
                    PlayAndFind(sound);
                }
            }
            // Stops whatever music the loop left playing.
            SoundSystem.StopMusic();
        }

        /// <summary>
        /// Plays the sound, then reads SoundSystem's private audioEngine and that engine's private
        /// ActiveCues list by reflection. The cue just started is taken as the last entry in the
        /// list, and its name must equal the enum member's name. An empty list makes the index -1
        /// throw.
        /// </summary>
        private static Cue PlayAndFind(SoundDefs sound)
        {
            SoundSystem.Play(sound);
            object engine = typeof(SoundSystem).GetField("audioEngine", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            List<Cue> cues = (List<Cue>)typeof(AudioEngine).GetField("ActiveCues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);
            Cue cue = cues[cues.Count - 1];
            Assert.Equal(sound.ToString(), cue.Name);
            return cue;
        }

        /// <summary>
        /// The transition's private static _state, read by reflection on every access.
        /// </summary>
        private static FullScreenTransitionState State
        {
            get { return (FullScreenTransitionState)typeof(FullScreenTransition).GetField("_state", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Records the states the transition goes through, frame by frame, until it ends.
        /// </summary>
        private static IEnumerator Record(List<FullScreenTransitionState> states)
        {
            // The starting state is recorded even if it never changes.
            states.Add(State);
            yield return GameHost.Until(() =>
            {
                // Only changes are added, so a state that lasts many frames appears once.
                if (State != states[states.Count - 1])
                {
                    states.Add(State);
                }
                // Stops when Transitioning turns false; 300 frames, or 5 s, is the limit before
                // Until throws.
                return !FullScreenTransition.Transitioning();
            }, 300, "end of the transition");
        }
    }
}
