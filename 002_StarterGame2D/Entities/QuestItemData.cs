/*
 * Holds a quest item's name and type as plain, settable values given at construction.
 */
using System;

namespace StarterGame2D.Entities
{
    public class QuestItemData
    {
        private string _itemName;
        private QuestItemTypes _type;

        public QuestItemData(QuestItemTypes type, string name)
        {
            _type = type;
            _itemName = name;
        }

        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }

        public QuestItemTypes Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
