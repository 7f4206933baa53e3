/*
 * Event condition that holds once the party owns a spice of the given type: IsTrue scans
 * PartyInfoSystem.PartySpice, returns true on the first matching SpiceData.Type, and returns false
 * for an empty collection.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;
using StarterGame2D.Entities;

namespace StarterGame2D.ScenarioEvents.EventConditions
{
    public class FoundSpiceCondition : EventCondition
    {
        SpiceTypes _spiceType;

        public FoundSpiceCondition(SpiceTypes spiceType)
        {
            _spiceType = spiceType;
        }

        public override bool IsTrue()
        {
            foreach (SpiceData spice in WorldInfo.PartyInfoSystem.PartySpice)
            {
                if (spice.Type == _spiceType)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
