/*
 * Holds world progress as public arrays indexed by the WorldLocation and QuestItemTypes enums; a
 * new instance describes a fresh game.
 */
using System.Xml.Serialization;
using StarterGame2D.Entities;

namespace StarterGame2D.WorldInfo
{
    public class WorldSaveData
    {
        #region Public Members
        public WorldLocation _DefaultWorldLocationSelection;

        /// <summary>
        /// The arrays are sized by each enum's MAX member, so a value at or beyond MAX has no slot.
        /// </summary>
        public bool[] _LocationUnlocked = new bool[(int)WorldLocation.MAX];
        public bool[] _LocationCleared = new bool[(int)WorldLocation.MAX];
        public bool[] _QuestItemFound = new bool[(int)QuestItemTypes.MAX];
        #endregion
        #region Constructor
        public WorldSaveData()
        {
            for (int i = 0; i < (int)WorldLocation.MAX; i++)
            {
                _LocationCleared[i] = false;
                _LocationUnlocked[i] = false;
            }
            for (int i = 0; i < (int)QuestItemTypes.MAX; i++)
            {
                _QuestItemFound[i] = false;
            }
            // A fresh save has only FijiVillage unlocked, nothing cleared or found, and FijiIsland
            // preselected.
            _LocationUnlocked[(int)WorldLocation.FijiVillage] = true;
            _DefaultWorldLocationSelection = WorldLocation.FijiIsland;
        }
        #endregion
    }
}
