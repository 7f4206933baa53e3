/*
 * Keeps the state of the one scenario being played as static data: map names, music, start
 * position, encounters, events, field characters, a kill list, and flags for pending battles,
 * events and exit. InitializeFromLocation fills it from the entity database and queues the opening
 * event. Player steps reported through InformOfPlayerStep may then queue a random battle, which
 * PrepareNextBattle turns into a combat setup. CheckEventQueue starts queued events, and Update
 * drives the running one each frame. Battles and events exclude each other: a battle is only due
 * while no event runs, and a queued event waits while a battle or exit is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GarageGames.Torque.Sim;
using GarageGames.Torque.GUI;
using ExtensionLib.Utilities;
using StarterGame2D.Entities;
using StarterGame2D.Sound;
using StarterGame2D.Components;
using StarterGame2D.ScreenEffects;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.Combat;

namespace StarterGame2D.WorldInfo
{
    public class ScenarioInfoSystem
    {
        /// <summary>
        /// Number of steps after a random battle is queued during which no new roll is made; traced
        /// in InformOfPlayerStep.
        /// </summary>
        private const int ENCOUNTER_COOLDOWN_STEP_COUNT = 10;

        private static int _randomBattleCooldownCounter = 0;
        private static bool _timeToExit = false;
        private static string _queuedBattle = "";
        private static bool _randomBattleQueued;
        private static string _queuedEvent;
        private static ScenarioEvent _currEvent;
        private static bool _eventButtonDetected = false;
        /// <summary>
        /// Ids of defeated characters. The list is kept apart from the field list so
        /// RemoveKilledCharacters can strip them again after characters are re-added.
        /// </summary>
        private static List<string> _characterKillList = new List<string>(16);
        /// <summary>
        /// Null until ClearCharacterList first runs. AddCharacter, GetCharacter, RemoveCharacter
        /// and StartEvent need it set, while Update checks for null.
        /// </summary>
        private static List<FieldCharacterComponent> _fieldCharacterList;

        private static string _scenarioMapName;
        private static string _battleMapName;
        private static SoundDefs _fieldMusic;

        private static List<ScenarioEncounter> _encounters;
        private static List<ScenarioEvent> _events;
        private static Vector2 _lastPlayerPosition = Vector2.Zero;

        /// <summary>
        /// Threshold compared with RandomNumber.GetInt(100) on each step that is allowed to roll.
        /// </summary>
        private static int _randomBattleChance = 30;
        private static FullScreenTransitionType _transitionType = FullScreenTransitionType.MAX;

        public static string ScenarioMapName
        {
            get { return _scenarioMapName; }
            set { _scenarioMapName = value; }
        }

        public static string BattleMapName
        {
            get { return _battleMapName; }
            set { _battleMapName = value; }
        }

        public static SoundDefs FieldMusic
        {
            get { return _fieldMusic; }
            set { _fieldMusic = value; }
        }

        public static Vector2 LastPlayerPosition
        {
            get { return _lastPlayerPosition; }
            set { _lastPlayerPosition = value; }
        }

        public static int RandomBattleChance
        {
            get { return _randomBattleChance; }
            set { _randomBattleChance = value; }
        }

        public static FullScreenTransitionType TransitionType
        {
            get { return _transitionType; }
            set { _transitionType = value; }
        }

        /// <summary>
        /// Reinitializes the lists, map names, chance, start position, current and queued event,
        /// and kill list. The exit flag, battle flags, step cooldown, event-button flag and field
        /// character list are left as they are.
        /// </summary>
        public static void Reset()
        {
            _encounters = new List<ScenarioEncounter>(16);
            _events = new List<ScenarioEvent>(16);
            _scenarioMapName = "";
            _battleMapName = "";
            _randomBattleChance = 30;
            _lastPlayerPosition = Vector2.Zero;
            _currEvent = null;
            _queuedEvent = "";
            _characterKillList = new List<string>(16);
        }

        // Retrieve data from database and initialize
        public static void InitializeFromLocation(WorldLocation location)
        {
            ScenarioData scenario = EntityDatabase.GetScenario(location);

            Reset();

            ScenarioMapName = scenario.FieldMap;
            BattleMapName = scenario.BattleMap;
            FieldMusic = scenario.Music;
            LastPlayerPosition = scenario.StartPosition;

            RandomBattleChance = scenario.RandomBattleChance;
            TransitionType = scenario.TransitionType;

            // Encounters and events go through AddEncounter and AddEvent, so a later entry reusing
            // an existing name is dropped.
            ClearEncounters();
            foreach (ScenarioEncounter encounter in scenario.Encounters)
            {
                AddEncounter(encounter);
            }

            ClearEvents();
            foreach (ScenarioEvent scenarioEvent in scenario.Events)
            {
                AddEvent(scenarioEvent);
            }

            // The opening event is only queued; it starts on the first CheckEventQueue call with
            // no battle or exit pending.
            QueueEvent(scenario.InitialEvent);
        }

        public static void ClearExitStatus()
        {
            _timeToExit = false;
        }

        public static bool IsTimeToExit()
        {
            return _timeToExit;
        }

        /// <summary>
        /// Besides raising the exit flag, forces the default full-screen transition and empties
        /// both the field character list and the kill list.
        /// </summary>
        public static void PrepareExit()
        {
            FullScreenTransition.SetTransitionType(FullScreenTransitionType.Default);
            _timeToExit = true;
            ClearCharacterList();

            _characterKillList.Clear();
        }

        /// <summary>
        /// A new id triggers a removal pass over the whole kill list, and RemoveCharacter does
        /// nothing for ids no longer in the field list. A repeated id is ignored.
        /// </summary>
        public static void AddToKillList(string characterId)
        {
            if (!_characterKillList.Contains(characterId))
            {
                _characterKillList.Add(characterId);
                RemoveKilledCharacters();
            }
        }

        public static void RemoveKilledCharacters()
        {
            foreach (string characterId in _characterKillList)
            {
                RemoveCharacter(characterId);
            }
        }

        public static void ClearEncounters()
        {
            _encounters.Clear();
        }

        public static void AddEncounter(ScenarioEncounter encounter)
        {
            foreach (ScenarioEncounter enc in _encounters)
            {
                if (enc.Name == encounter.Name) { return; } // no duplicates... yet, at least
            }
            _encounters.Add(encounter);
        }

        /// <summary>
        /// Linear search by name; returns the first match, or null when none matches.
        /// </summary>
        public static ScenarioEncounter GetEncounter(string name)
        {
            foreach (ScenarioEncounter enc in _encounters)
            {
                if (enc.Name == name)
                {
                    return enc;
                }
            }
            return null;
        }

        public static void ClearEvents()
        {
            _events.Clear();
        }

        public static void AddEvent(ScenarioEvent scenarioEvent)
        {
            foreach (ScenarioEvent evt in _events)
            {
                if (evt.Name == scenarioEvent.Name) { return; } // no duplicates... yet, at least
            }
            _events.Add(scenarioEvent);
        }

        public static ScenarioEvent GetEvent(string name)
        {
            foreach (ScenarioEvent evt in _events)
            {
                if (evt.Name == name)
                {
                    return evt;
                }
            }
            return null;
        }

        public static void ClearCharacterList()
        {
            _fieldCharacterList = new List<FieldCharacterComponent>(16);
        }

        public static void AddCharacter(FieldCharacterComponent character)
        {
            _fieldCharacterList.Add(character);
        }

        public static FieldCharacterComponent GetCharacter(string ID)
        {
            foreach (FieldCharacterComponent character in _fieldCharacterList)
            {
                if (character.ID == ID)
                {
                    return character;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the first character with the id is removed from the list; its scene object is
        /// hidden and marked for deletion rather than removed at once.
        /// </summary>
        public static void RemoveCharacter(string ID)
        {
            FieldCharacterComponent characterToRemove = null;
            foreach (FieldCharacterComponent character in _fieldCharacterList)
            {
                if (character.ID == ID)
                {
                    characterToRemove = character;
                    break;
                }
            }

            if (characterToRemove != null)
            {
                _fieldCharacterList.Remove(characterToRemove);
                // this is not a good way to destroy the object. It seems this game
                // has no consistant way of destroying objects and I have tested the SetVisible
                // functionality and it doesn't work
                characterToRemove.SceneObject.Visible = false;
                characterToRemove.SceneObject.MarkForDelete = true;
            }
        }

        /// <summary>
        /// Steps taken while an event runs are ignored, cooldown included. Otherwise, with the
        /// cooldown at 0, a roll below RandomBattleChance queues a battle and sets the cooldown to
        /// 10. The next 10 steps only count it down to 0, and the eleventh step rolls again; a
        /// failed roll leaves the cooldown at 0.
        /// </summary>
        public static void InformOfPlayerStep()
        {
            if (_currEvent == null)
            {
                if (_randomBattleCooldownCounter == 0)
                {
                    if (RandomNumber.GetInt(100) < _randomBattleChance)
                    {
                        _randomBattleCooldownCounter = ENCOUNTER_COOLDOWN_STEP_COUNT;
                        _randomBattleQueued = true;
                    }
                }
                else
                {
                    _randomBattleCooldownCounter -= 1;
                    if (_randomBattleCooldownCounter < 0) { _randomBattleCooldownCounter = 0; }
                }   
            }
        }

        /// <summary>
        /// Clears both the named and the random battle request but leaves the step cooldown
        /// running.
        /// </summary>
        public static void ResetBattleStatus()
        {
            _randomBattleQueued = false;
            _queuedBattle = "";
        }

        /// <summary>
        /// A named or rolled battle counts only while no event is active, so a running event
        /// postpones a battle rather than cancelling it.
        /// </summary>
        public static bool IsTimeForBattle()
        {
            return (_currEvent == null && (_queuedBattle != "" || _randomBattleQueued));
        }

        public static void QueueBattle(string battleName)
        {
            _queuedBattle = battleName;
        }

        public static void PrepareNextBattle()
        {
            // Rebuilds the combat setup from scratch: the field character list is emptied and the
            // party joins as player combatants before one encounter supplies the monsters.
            ClearCharacterList();
            CombatEngine.Reset();
            CombatEngine.BattleGroundPath = _battleMapName;

            foreach (HeroData member in PartyInfoSystem.PartyMembers)
            {
                CombatEngine.AddCombatant(CombatAllegiance.Player, member);
            }

            ScenarioEncounter encounter = null;

            // With no named battle, one encounter is drawn through RandomNumber.GetInt from those
            // flagged IsRandom. A named battle takes the first encounter with that name and clears
            // the name, while the random flag stays set until ResetBattleStatus.
            if (_queuedBattle == "")
            {
                List<ScenarioEncounter> randomEncounters = new List<ScenarioEncounter>(_encounters.Count);
                foreach (ScenarioEncounter enc in _encounters)
                {
                    if (enc.IsRandom)
                    {
                        randomEncounters.Add(enc);
                    }  
                }
                if (randomEncounters.Count > 0)
                {
                    encounter = randomEncounters[RandomNumber.GetInt(randomEncounters.Count)];
                }
            }
            else
            {
                foreach (ScenarioEncounter enc in _encounters)
                {
                    if (enc.Name == _queuedBattle)
                    {
                        encounter = enc;
                        _queuedBattle = "";
                        break;
                    }
                }
            }

            CombatEngine.IsBossBattle = encounter.IsBoss;
            foreach (CreatureData monster in encounter.EnemyList)
            {
                CombatEngine.AddCombatant(CombatAllegiance.Monster, monster);
            }
            // Retreat is offered only for random encounters.
            CombatEngine.RetreatIsPossible = encounter.IsRandom;

        }

        public static void CancelCurrentEvent()
        {
            _currEvent = null;
        }

        public static void QueueEvent(string eventName)
        {
            _queuedEvent = eventName;
        }

        /// <summary>
        /// Ignored while an event runs. Otherwise the event is reset so it plays from its start,
        /// and every field character is set idle.
        /// </summary>
        public static void StartEvent(string eventName)
        {
            if (_currEvent == null)
            {
                ScenarioEvent evt = null;
                foreach (ScenarioEvent scenarioEvent in _events)
                {
                    if (scenarioEvent.Name == eventName)
                    {
                        evt = scenarioEvent;
                        break;
                    }
                }
                evt.Reset();
                _currEvent = evt;
                foreach (FieldCharacterComponent fcc in _fieldCharacterList)
                {
                    fcc.SetIdle();
                }
            }
        }

        public static void Update(GameTime gameTime)
        {
            if (_fieldCharacterList != null)
            {
                // Collisions on all field characters are off while an event is active and back on
                // afterwards, re-applied every frame.
                System.Boolean collisionsEnabled = !ScenarioInfoSystem.IsEventActive();
                foreach (FieldCharacterComponent fcc in _fieldCharacterList)
                {
                    fcc.SceneObject.CollisionsEnabled = collisionsEnabled; // this works better for now
                }
            }

            if (_currEvent != null)
            {
                _currEvent.Update(gameTime);
                // _currEvent is checked again because it may have been cleared while the event
                // updated, for example through CancelCurrentEvent.
                if (_currEvent != null && _currEvent.IsDone())
                {
                    _currEvent = null;
                }
            } 
        }

        public static bool IsEventActive()
        {
            return (_currEvent != null);
        }

        public static bool IsEventQueued()
        {
            // An empty name means no event is queued.
            return _queuedEvent != "";
        }

        public static void CheckEventQueue()
        {
            // Starting is held back while a battle is due or an exit is pending; the queued name
            // is cleared right after StartEvent is called.
            if (_queuedEvent != "" && !IsTimeForBattle() && !IsTimeToExit())
            {
                ScenarioInfoSystem.StartEvent(_queuedEvent);
                _queuedEvent = "";
            }
        }

        public static void ResetEventButtonPressed()
        {
            _eventButtonDetected = false;
        }

        public static void PressEventButton()
        {
            // The flag stays set until ResetEventButtonPressed is called; nothing in this class
            // clears it otherwise.
            _eventButtonDetected = true;
        }

        public static bool IsEventButtonPressed()
        {
            return _eventButtonDetected;
        }
    }
}
