/*
 * Scene for one battle. Initialization loads the hero avatar scene and the combat engine's
 * battleground, starts the engine, picks normal or boss music and builds the combat UI. Each
 * update advances the engine phase and refreshes the UI with both sides' combatants. When the
 * phase ends in victory, retreat or defeat, the scene stops the music, starts a transition, exits
 * and pops itself; defeat also pushes a TitleScene. Cleanup stops the engine and unloads the two
 * scenes it loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;

namespace StarterGame2D.Scenes
{
    public class BattleScene : GameScene
    {
        private const string HERO_AVATARS = @"data\levels\HeroAvatars.txscene";
        Combat.CombatUI _combatUI;

        public BattleScene()
        {
            m_FadeInFunction = DoFadeIn;
            m_FadeOutFunction = DoFadeOut;
            m_bCaptureInput = false;
        }

        protected override bool DoInitialize()
        {
            // Camera settings are restored before any battle scene data is loaded.
            Utility.SpiceHelper.RestoreCameraSettings();

            GameSceneStack.Game.SceneLoader.Load(HERO_AVATARS);
            GameSceneStack.Game.SceneLoader.Load(StarterGame2D.Combat.CombatEngine.BattleGroundPath);

            StarterGame2D.Combat.CombatEngine.Start();

            Sound.SoundSystem.Play(
                StarterGame2D.Combat.CombatEngine.IsBossBattle == false ?
                Sound.SoundDefs.BattleMusic :
                Sound.SoundDefs.BossBattleMusic);

            _combatUI = new Combat.CombatUI();
            // The combat UI's Initialize result becomes this scene's initialization result.
            return _combatUI.Initialize();
        }

        protected override void DoUpdate(GameTime gameTime)
        {
            Combat.CombatEngine.UpdateCurrentPhase(gameTime);

            _combatUI.Update(gameTime, Combat.CombatEngine.PlayerCombatants, Combat.CombatEngine.MonsterCombatants);

            // Victory and retreat pop back to whatever scene lies beneath; defeat switches to the
            // Defeat transition type and replaces the battle with the title screen.
            if (Combat.CombatEngine.Phase == Combat.CombatPhase.EndInVictory ||
                Combat.CombatEngine.Phase == Combat.CombatPhase.EndInRetreat)
            {
                Sound.SoundSystem.StopMusic();
                ScreenEffects.FullScreenTransition.TransitionIn();
                Exit();
                Utility.ButtonGuideUI.Hide();
                GetSceneStack().Pop();
            }
            else if (Combat.CombatEngine.Phase == Combat.CombatPhase.EndInDefeat)
            {
                Sound.SoundSystem.StopMusic();
                ScreenEffects.FullScreenTransition.SetTransitionType(ScreenEffects.FullScreenTransitionType.Defeat);
                ScreenEffects.FullScreenTransition.TransitionIn();
                Exit();
                Utility.ButtonGuideUI.Hide();
                GetSceneStack().Pop();
                GetSceneStack().Push(new TitleScene());
            }
        }

         /// <summary>
         /// Reports done only when no full-screen transition is running and the combat UI has
         /// finished fading in; because &amp;&amp; short-circuits, the UI fade is not advanced
         /// while the transition still runs.
         /// </summary>
         private bool DoFadeIn(GameTime gameTime)
        {   
            bool bTransitionComplete = false;
            if (ScreenEffects.FullScreenTransition.Transitioning() == false)
            {
                Utility.ButtonGuideUI.Show(Utility.GuideStrings.UseLSToSelectPressAToDecide);
                bTransitionComplete = true;
            }

            return bTransitionComplete && _combatUI.FadeIn(gameTime);
        }

        /// <summary>
        /// Each call made while no transition is running starts TransitionOut; the result is true
        /// only if the combat UI also reports its fade-out done on that call.
        /// </summary>
        private bool DoFadeOut(GameTime gameTime)
        {
            bool bTransitionComplete = false;
            if (ScreenEffects.FullScreenTransition.Transitioning() == false)
            {
                ScreenEffects.FullScreenTransition.TransitionOut();
                bTransitionComplete = true;
            }

            return bTransitionComplete && _combatUI.FadeOut(gameTime);
        }

        protected override void DoCleanup()
        {
            StarterGame2D.Combat.CombatEngine.Stop();
            _combatUI.Cleanup();
            // BattleGroundPath is read again here, so it must still name the same scene that
            // DoInitialize loaded.
            GameSceneStack.Game.SceneLoader.Unload(HERO_AVATARS);
            GameSceneStack.Game.SceneLoader.Unload(StarterGame2D.Combat.CombatEngine.BattleGroundPath);
        }

        protected override void OnAButton(float val)
        { 
            // We are overriding the base behavior, so that we don't conflict with the effort to press 'A' in the battle window.
        }
    }
}
