using System.Xml.Serialization;

namespace StarterGame2D.WorldInfo
{
    public class WorldSaveData
    {
        #region Public Members
        public WorldLocation _DefaultWorldLocationSelection;

        public bool[] _LocationUnlocked = new bool[(int)WorldLocation.MAX];
        public bool[] _LocationCleared = new bool[(int)WorldLocation.MAX];
        public bool[] _QuestItemFound = new bool[(int)WorldLocation.MAX];
        #endregion
        #region Constructor
        public WorldSaveData()
        {
            for (int i = 0; i < (int)WorldLocation.MAX; i++)
            {
                _LocationCleared[i] = false;
                _LocationUnlocked[i] = false;
            }
            for (int i = 0; i < (int)WorldLocation.MAX; i++)
            {
                _QuestItemFound[i] = false;
            }
            _LocationUnlocked[(int)WorldLocation.FijiVillage] = true;
            _DefaultWorldLocationSelection = WorldLocation.FijiIsland;
        }
        #endregion
    }
}
