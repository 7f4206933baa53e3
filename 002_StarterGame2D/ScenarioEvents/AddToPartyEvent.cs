/*
 * Scenario event that adds a hero to the party when activated. It sets the new member's experience
 * to match the first party member and equips the given spice on it. Its update always returns
 * true.
 */
#region Using Declarations
using Microsoft.Xna.Framework;
using ExtensionLib.Utilities;
using StarterGame2D.WorldInfo;
using StarterGame2D.Components;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;
using GarageGames.Torque.GUI;
using GarageGames.Torque.Platform;
using StarterGame2D.Sound;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using StarterGame2D.Entities;
#endregion


namespace StarterGame2D.ScenarioEvents
{
    public class AddToPartyEvent : ScenarioEventEntry
    {// ================================================================================
        /// <summary>
        /// Creature type handed to the party system on activation.
        /// </summary>
        private CreatureTypes _heroToAdd;
        /// <summary>
        /// Spice type looked up through the entity database and equipped on the new member.
        /// </summary>
        private SpiceTypes _equippedSpice;

// ------------------------------------------
        public AddToPartyEvent( CreatureTypes heroToAdd, SpiceTypes equippedSpice)
        {
            _heroToAdd = heroToAdd;
            _equippedSpice = equippedSpice;
        }

// ------------------------------------------
        protected override void _OnActivate()
        {
            base._OnActivate();
            // The new member is read back as the last list entry, so this depends on
            // AddPartyMember appending it. Copying the first member's experience brings a late
            // recruit level with the party, e.g. 1200 XP for both.
            PartyInfoSystem.AddPartyMember(_heroToAdd);
            // Set XP same as first target to not stand out
            PartyInfoSystem.PartyMembers[PartyInfoSystem.PartyMembers.Count-1].AddExperiencePoints(PartyInfoSystem.PartyMembers[0].ExperiencePoints, 0);
            // Equipped after the experience is added, on the same last entry.
            PartyInfoSystem.PartyMembers[PartyInfoSystem.PartyMembers.Count - 1].EquippedSpice = EntityDatabase.GetSpice(_equippedSpice);
        }

// ------------------------------------------
        protected override bool _OnUpdate(GameTime gameTime)
        {
            base._OnUpdate(gameTime);
            return true;
        }

// ================================================================================
    }
}
