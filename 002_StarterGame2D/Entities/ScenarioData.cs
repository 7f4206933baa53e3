/*
 * Holds the setup of one scenario: its index, name and world location, the field and battle map
 * names, music, starting position, initial event name, random battle chance, screen transition
 * type, and its lists of encounters and events. It only stores values. The constructor sets index,
 * name and location, and everything else keeps its default until it is assigned through the
 * properties.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.ScreenEffects;
using StarterGame2D.Sound;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.Entities
{
    public class ScenarioData
    {
        int _scenarioIndex;

        string _scenarioName;
        /// <summary>
        /// Location is fixed at construction and has no setter, while index and name can be
        /// reassigned later.
        /// </summary>
        WorldLocation _location;
        string _battleMapName;
        string _fieldMapName;
        SoundDefs _music;
        /// <summary>
        /// Vector2 is a struct, so the StartPosition getter returns a copy, and changing that
        /// copy's fields leaves the stored value as it was.
        /// </summary>
        Vector2 _startPosition;
        string _initialEvent;
        /// <summary>
        /// Stored as given; no range is enforced here.
        /// </summary>
        int _randomBattleChance;
        FullScreenTransitionType _transitionType;

        /// <summary>
        /// Both lists stay null until assigned, because the constructor creates neither. The
        /// properties hand out and replace the list objects themselves, so a caller that adds to a
        /// list it got changes this scenario.
        /// </summary>
        List<ScenarioEncounter> _encounters;
        List<ScenarioEvent> _events;

        public ScenarioData(int index, string scenarioName, WorldLocation location)
        {
            _scenarioIndex = index;
            _scenarioName = scenarioName;
            _location = location;
        }

        public WorldLocation Location
        {
            get
            {
                return _location;
            }
        }

        public int ScenarioIndex
        {
            get
            {
                return _scenarioIndex;
            }
            set
            {
                _scenarioIndex = value;
            }
        }
        public string ScenarioName
        {
            get
            {
                return _scenarioName;
            }
            set
            {
                _scenarioName = value;
            }
        }
        public string BattleMap
        {
            get
            {
                return _battleMapName;
            }
            set
            {
                _battleMapName = value;
            }
        }
        public string FieldMap
        {
            get
            {
                return _fieldMapName;
            }
            set
            {
                _fieldMapName = value;
            }
        }
        public SoundDefs Music
        {
            get
            {
                return _music;
            }
            set
            {
                _music = value;
            }
        }
        public Vector2 StartPosition
        {
            get
            {
                return _startPosition;
            }
            set
            {
                _startPosition = value;
            }
        }
        public string InitialEvent
        {
            get
            {
                return _initialEvent;
            }
            set
            {
                _initialEvent = value;
            }
        }
        public int RandomBattleChance
        {
            get
            {
                return _randomBattleChance;
            }
            set
            {
                _randomBattleChance = value;
            }
        }
        public FullScreenTransitionType TransitionType
        {
            get
            {
                return _transitionType;
            }
            set
            {
                _transitionType = value;
            }
        }
        public List<ScenarioEncounter> Encounters
        {
            get
            {
                return _encounters;
            }
            set
            {
                _encounters = value;
            }
        }
        public List<ScenarioEvent> Events
        {
            get
            {
                return _events;
            }
            set
            {
                _events = value;
            }
        }
    }
}
