/*
 * A dialog event that, when activated, announces a quest item by name and then marks that item as
 * found in WorldInfoSystem.
 */
using GarageGames.Torque.Core;
using StarterGame2D.WorldInfo;
using ExtensionLib.GameScene;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using StarterGame2D.Entities;
using ExtensionLib.Utilities;
using StarterGame2D.Dialog;

namespace StarterGame2D.ScenarioEvents
{
    class GetItemEvent : DialogEventEntry
    {
        #region Variables

        QuestItemTypes _newItem;

        #endregion

        #region ScenarioEventEntry Members

        public GetItemEvent(QuestItemTypes itemType)
            : base("","")
        {
            _newItem = itemType;
        }

        protected override void _OnActivate()
        {
            QuestItemData data = EntityDatabase.GetQuestItem(_newItem);

            if(data.ItemName != "")
            {
                // The message is set before base activation so the base dialog uses it; e.g. an
                // item named Key gives "You got Key!".
                Dialog = "You got " + data.ItemName + "!";
            }
            
            base._OnActivate();

            // The item is marked found after the dialog starts, whether or not a name was shown.
            WorldInfoSystem.SetFound(_newItem);
        }
        #endregion

    }
}
