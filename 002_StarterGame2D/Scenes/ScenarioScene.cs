/*
 * Field scene for one scenario. Initialize resets scenario exit, character and battle state, loads
 * the general level and the scenario map, and starts the scenario's transition type and music. It
 * then clones one field character per party member and queues "Intro01" if no event is waiting.
 * Each update does one of three things. It exits when the scenario says so, or it syncs the button
 * guide, the event queue and the followers' collisions and control with the event state. When a
 * battle is due, it pushes a BattleScene. Fade-out hides the guide, removes the spawned characters
 * and starts the outgoing transition.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Materials;
using StarterGame2D.Sound;
using StarterGame2D.Components;
using StarterGame2D.Entities;
using StarterGame2D.WorldInfo;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Utility;
using ExtensionLib.GameScene;

namespace StarterGame2D.Scenes
{
	public class ScenarioScene : GameScene
	{
		private const string SCENARIO_GENERAL = @"data\levels\ScenarioGeneral.txscene";

		private bool _bEventActive;
		private bool _bFadeComplete;

		private List<T2DSceneObject> _fieldCharacterList = new List<T2DSceneObject>(4);

		public ScenarioScene()
			: base()
		{
			m_FadeInFunction = new GameSceneUpdateFunction(DoFadeIn);
			m_FadeOutFunction = new GameSceneUpdateFunction(DoFadeOut);

			m_bCaptureInput = false;
		}

		#region Overrides

		protected override bool DoInitialize()
		{
			_bEventActive = false;
			// Cleared so DoFadeIn shows the button guide again each time the scene is initialized.
			_bFadeComplete = false;

			StarterGame2D.WorldInfo.ScenarioInfoSystem.ClearExitStatus();
			StarterGame2D.WorldInfo.ScenarioInfoSystem.ClearCharacterList();
			StarterGame2D.WorldInfo.ScenarioInfoSystem.ResetBattleStatus();

			GameSceneStack.Game.SceneLoader.Load(SCENARIO_GENERAL);
			GameSceneStack.Game.SceneLoader.Load(ScenarioInfoSystem.ScenarioMapName);

			SoundSystem.StopMusic();

			FullScreenTransition.SetTransitionType(ScenarioInfoSystem.TransitionType);
			SoundSystem.Play(ScenarioInfoSystem.FieldMusic);
			ScenarioInfoSystem.RemoveKilledCharacters();

			_SpawnPlayerCharacter();

			// A queued event is kept rather than replaced by the intro.
			if (!ScenarioInfoSystem.IsEventQueued())
			{
				ScenarioInfoSystem.QueueEvent("Intro01");
			}

			return true;
		}

		protected override void DoUpdate(GameTime gameTime)
		{
			// If it's time to exit the scene, leave for the next scene
			if( ScenarioInfoSystem.IsTimeToExit() )
			{
				_PrepareForExit();

				// Both exit paths push a new scene over this one without popping it. Clearing
				// CyprusTemple leads to ThusScene; any other exit saves and then returns to the
				// world map.
				if( WorldInfoSystem.IsCleared(WorldLocation.CyprusTemple) )
				{
					this.GetSceneStack().Push(new ThusScene());
				}
				else
				{
					// The world map is stored as the shared next scene before the save scene is
					// pushed.
					StandardMessageScene.NextScene = new WorldMapScene();
					this.GetSceneStack().Push(new WriteSaveDataScene());
				}
			}
			else
			{
				// _bEventActive holds last update's value, so the guide text changes only on a
				// transition. "Press A" is shown when an event starts, and the move hint when it
				// ends.
				if( _bEventActive != ScenarioInfoSystem.IsEventActive())
				{
					if( !_bEventActive )
					{
						ButtonGuideUI.SetGuideText( GuideStrings.PressAToAdvance );
					}
					else
					{
						ButtonGuideUI.SetGuideText( GuideStrings.UseLSToMove );
					}

					_bEventActive = ScenarioInfoSystem.IsEventActive();
				}

				// The queue is polled only while no event runs, so events play one at a time.
				if( !_bEventActive )
				{
					ScenarioInfoSystem.CheckEventQueue();
				}

				// Movement needs no queued event, no active event and no pending battle.
				// Collisions are off only while an event is active.
				bool bControlActive = !ScenarioInfoSystem.IsEventQueued() && !ScenarioInfoSystem.IsEventActive() && !ScenarioInfoSystem.IsTimeForBattle();
				bool bCollisionsActive = !ScenarioInfoSystem.IsEventActive();
				foreach( T2DSceneObject follower in _fieldCharacterList )
				{
					follower.CollisionsEnabled = bCollisionsActive;
					// Objects without a FollowerFieldControlComponent are left as they are.
					FollowerFieldControlComponent fieldComp = follower.Components.FindComponent<FollowerFieldControlComponent>();
					if (fieldComp != null)
					{
						fieldComp.SetControlEnabled(bControlActive);
					}
				}

				// Check for condition to start a battle
				if (ScenarioInfoSystem.IsTimeForBattle())
				{
					_PrepareForExit();

					SoundSystem.Play(SoundDefs.BattleStart);

					ScenarioInfoSystem.PrepareNextBattle();
					this.GetSceneStack().Push(new BattleScene());
				}
			}
		}

		private void _PrepareForExit()
		{
			SoundSystem.StopMusic();

			foreach( T2DSceneObject follower in _fieldCharacterList )
			{
				// Exit turns off PlayerFieldControlComponent input on every spawned character, a
				// different component from the one toggled each update.
				PlayerFieldControlComponent fieldComp = follower.Components.FindComponent<PlayerFieldControlComponent>();
				if (fieldComp != null)
				{
					fieldComp.SetControlEnabled(false);
				}
			}

			FullScreenTransition.TransitionIn();
		}

		private bool DoFadeIn(GameTime gameTime)
		{
			// The flag makes the guide appear once, on the first update after the incoming
			// transition ends.
			if (!_bFadeComplete && !FullScreenTransition.Transitioning())
			{
				ButtonGuideUI.Show(GuideStrings.UseLSToMove);
				_bFadeComplete = true;
			}

			bool bReturn = false;
			if (_bFadeComplete)
			{
				// The fade-in counts as finished only after the guide has also finished its own
				// transition.
				bReturn = !ButtonGuideUI.IsTransitioning();
			}

			return bReturn;
		}

		private bool DoFadeOut(GameTime gameTime)
		{
			if (!FullScreenTransition.Transitioning())
			{
				ButtonGuideUI.Hide();

				_DespawnPlayerCharacter();

				FullScreenTransition.TransitionOut();
				return true;
			}

			return false;
		}

		protected override void DoCleanup()
		{
			GameSceneStack.Game.SceneLoader.Unload(SCENARIO_GENERAL);
			// Relies on ScenarioMapName still naming the map that DoInitialize loaded.
			GameSceneStack.Game.SceneLoader.Unload(ScenarioInfoSystem.ScenarioMapName);
		}

		protected override void OnAButton(float val)
		{
		}

		#endregion

		#region Util

		private void _SpawnPlayerCharacter()
		{
			// The first party member becomes the lead. It is placed at LastPlayerPosition, the
			// first scene camera is mounted on it, and DefaultSceneView renders through that
			// camera while skipping dialog-type objects. Every later member is placed relative to
			// the lead.
			bool bFirstChar = true;
			FieldCharacterDirection direction = FieldCharacterDirection.E;
			foreach (HeroData member in PartyInfoSystem.PartyMembers)
			{
				T2DSceneObject origObj = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(member.FieldCharacterTemplate);
				// Each member gets a registered clone of its field template, so the template
				// object itself is not moved.
				T2DSceneObject newObj = (T2DSceneObject)origObj.Clone();
				TorqueObjectDatabase.Instance.Register(newObj);

				if (bFirstChar)
				{
					newObj.Position = ScenarioInfoSystem.LastPlayerPosition;

					List<T2DSceneCamera> cameras = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>();
					// At least one T2DSceneCamera must exist in the loaded levels.
					T2DSceneCamera cam = cameras[0];
					cam.Mount(newObj, "", false);

					GUISceneview guiView = TorqueObjectDatabase.Instance.FindObject<GUISceneview>("DefaultSceneView");
					TorqueObjectType dialogType = TorqueObjectDatabase.Instance.GetObjectType("dialog");
					guiView.NoRenderMask += dialogType;
					guiView.Camera = cam;

					StarterGame2D.ScreenEffects.FullScreenTransition.UpdateCameraAdjust();
					bFirstChar = false;
				}
				else
				{
					// Later members take spots around the lead. The direction value advances by 4
					// per member, starting from E.
					FieldCharacterComponent followedChar = _fieldCharacterList[0].Components.FindComponent<FieldCharacterComponent>();
					newObj.Position = followedChar.GetRelativeSpot(direction);
					direction += 4;
				}

				_fieldCharacterList.Add(newObj);
			}
		}

		private void _DespawnPlayerCharacter()
		{
			foreach( T2DSceneObject follower in _fieldCharacterList )
			{
				// Only registered objects are marked for deletion, and the list is cleared so a
				// later spawn starts empty.
				if (follower.IsRegistered)
				{
					follower.MarkForDelete = true;
				}
			}

			_fieldCharacterList.Clear();
		}

		#endregion
	}
}
