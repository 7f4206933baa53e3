/*
 * Opening scene that resets world and party state, restores camera settings and loads its level.
 * It moves on to the world map after four seconds of game time, or when A or Start is pressed.
 * Moving on starts the full-screen transition and replaces this scene on the stack with a
 * WorldMapScene. The fade-in hook finishes once no transition is running. The fade-out hook waits
 * for the same, then starts the outgoing transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using ExtensionLib.GameScene;
using StarterGame2D.Utility;
using StarterGame2D.ScreenEffects;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.Scenes
{
	public class LongAgoScene : GameScene
	{
		const string LEVEL_DATA_NAME = @"data\levels\LongAgo.txscene";

		private float m_TransitionTimer = 0.0f;

		public LongAgoScene()
		{
			m_FadeInFunction = new GameSceneUpdateFunction(DoFadeIn);
			m_FadeOutFunction = new GameSceneUpdateFunction(DoFadeOut);
		}

		#region Overrides
		
		protected override bool DoInitialize()
		{
			WorldInfoSystem.Reset();
			PartyInfoSystem.Reset();

			SpiceHelper.RestoreCameraSettings();

			// Cleared on each initialize so the four-second countdown restarts whenever the scene
			// is entered.
			m_TransitionTimer = 0.0f;

			ExtensionLib.GameScene.GameSceneStack.Game.SceneLoader.Load(LEVEL_DATA_NAME);

			return true;
		}

		protected override void DoUpdate(GameTime gameTime)
		{
			m_TransitionTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
			// Accumulates real elapsed seconds; at 60 updates per second this takes about 240
			// updates.
			if (m_TransitionTimer >= 4.0f)
			{
				GoToNextScene();
			}
		}

		protected override void DoCleanup()
		{
			ExtensionLib.GameScene.GameSceneStack.Game.SceneLoader.Unload(LEVEL_DATA_NAME);
		}

		#endregion
		#region Fade Update Functions

		private bool DoFadeIn(GameTime gameTime)
		{
			bool bReturn = false;
			if(!StarterGame2D.ScreenEffects.FullScreenTransition.Transitioning())
			{
				bReturn = true;
			}

			return bReturn;
		}

		private bool DoFadeOut(GameTime gameTime)
		{
			// Reports unfinished while a transition is still running, so the outgoing transition
			// starts only after the incoming one ends.
			bool bReturn = false;
			if (!StarterGame2D.ScreenEffects.FullScreenTransition.Transitioning())
			{
				StarterGame2D.ScreenEffects.FullScreenTransition.TransitionOut();
				bReturn = true;
			}

			return bReturn;
		}

		private void GoToNextScene()
		{
			StarterGame2D.ScreenEffects.FullScreenTransition.TransitionIn();

			GameSceneStack sceneStack = this.GetSceneStack();
			// Popping first makes the world map replace this scene rather than stacking on top of
			// it.
			sceneStack.Pop();
			sceneStack.Push(new WorldMapScene());
		}
		#endregion

		#region Event Handlers
		protected override void OnAButton(float val)
		{
			// Only a positive value, a press, advances; a zero value, such as a release, is
			// ignored.
			if( val > 0 )
			{
				GoToNextScene();
			}

            base.OnAButton(val);
		}

		protected override void OnStartButton(float val)
		{
			if( val > 0 )
			{
				GoToNextScene();
			}

            base.OnStartButton(val);
		}
		#endregion Events
	}
}
