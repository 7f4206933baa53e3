/*
 * Event condition that becomes true once the world info system reports the quest item type given
 * at construction as found.
 */
using StarterGame2D.Entities;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents.EventConditions
{
    public class FoundItemCondition : EventCondition
    {
        private QuestItemTypes _itemType;

        public FoundItemCondition(QuestItemTypes itemType)
        {
            _itemType = itemType;
        }

        public override bool IsTrue()
        {
            return WorldInfoSystem.IsFound(_itemType);
        }
    }
}
