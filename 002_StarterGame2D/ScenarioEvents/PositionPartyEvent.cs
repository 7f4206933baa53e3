/*
 * A scenario step that waits out the delay of its base class, then, on the update where that delay
 * ends, moves every party member after the first to a spot beside the first member's field
 * character; the step finishes on that same update.
 */
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.Entities;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.ScenarioEvents
{
    public class PositionPartyEvent : DelayEventEntry
    {
        public PositionPartyEvent(float delaySeconds) : base(delaySeconds)
        {
        }
        override protected bool _OnUpdate(GameTime gameTime)
        {
            bool bDone = base._OnUpdate(gameTime);
            if (bDone)
            {
                // place the followers beside the leader, as ScenarioScene spawns them
                FieldCharacterComponent leader = null;
                // The first party member is the leader and is not moved; each follower asks the
                // leader for a spot in a direction 4 enum values past the previous follower's,
                // starting at E.
                FieldCharacterDirection direction = FieldCharacterDirection.E;
                foreach (HeroData member in PartyInfoSystem.PartyMembers)
                {
                    FieldCharacterComponent character = ScenarioInfoSystem.GetCharacter(member.Type.ToString());
                    if (leader == null)
                    {
                        leader = character;
                    }
                    else
                    {
                        character.SceneObject.Position = leader.GetRelativeSpot(direction);
                        direction += 4;
                    }
                }
            }

            return bDone;
        }
    }
}
