/*
 * Fills a ScenarioData with the encounters and scripted events for the DenaliCenter location.
 * AddEncounters builds three random troll encounters and one boss encounter; AddEvents builds
 * three events whose entries run as ordered scripts of dialog, movement, spawns, delays and
 * bookkeeping. The two lists are tied by string names: an event queues the "BossBattle" encounter
 * by name and then queues the "BossBattleEnd" event, which ends by unlocking CyprusTemple and
 * clearing the scenario. Both methods overwrite the matching list on the ScenarioData rather than
 * appending to it.
 */
using System.Collections.Generic;
using System.Text;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.WorldInfo;
using Microsoft.Xna.Framework;
using StarterGame2D.ScenarioEvents.EventConditions;
using StarterGame2D.Components;

namespace StarterGame2D.Entities.ScenarioSettings
{
    public class DenaliCenterScenario
    {
        /// <summary>
        /// The boss encounter flips the two flags that the three random ones share, giving (false,
        /// true) instead of (true, false).
        /// </summary>
        public static void AddEncounters(ScenarioData scenarioData)
        {
            // Capacity 4 matches the four encounters added below.
            List<ScenarioEncounter> encounterList = new List<ScenarioEncounter>(4);
            ScenarioEncounter newEncounter = new ScenarioEncounter("Random1", true, false);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            encounterList.Add(newEncounter);

            // Random2 and Random3 hold the same three trolls; only their names differ.
            newEncounter = new ScenarioEncounter("Random2", true, false);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            encounterList.Add(newEncounter);

            newEncounter = new ScenarioEncounter("Random3", true, false);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            newEncounter.AddEnemy(CreatureTypes.Troll);
            encounterList.Add(newEncounter);

            // This name must stay equal to the string given to QueueBattleEvent in AddEvents, or
            // the boss fight cannot be found by name.
            newEncounter = new ScenarioEncounter("BossBattle", false, true);
            newEncounter.AddEnemy(CreatureTypes.SpiceLord1);
            encounterList.Add(newEncounter);

            // Replaces any encounter list the ScenarioData already held.
            scenarioData.Encounters = encounterList;
        }

        /// <summary>
        /// Builds three events: "Intro01", "TheOldeSpice" and "BossBattleEnd", which the statue
        /// event queues by name.
        /// </summary>
        public static void AddEvents(ScenarioData scenarioData)
        {
            // Capacity 4 with three events added; the list simply keeps one spare slot.
            List<ScenarioEvent> eventList = new List<ScenarioEvent>(4);
            // A single condition object is shared by every entry that calls AddCondition with it,
            // so all of them test the same DenaliCenter clear state.
            EventCondition clearCondition = new ScenarioClearCondition(WorldLocation.DenaliCenter);

            // Only the two KillBlink entries carry the clear condition; the GoTo entry after them
            // has none.
            ScenarioEvent scenarioEvent = new ScenarioEvent("Intro01");
            
            // The pair of KillBlink entries on "fijiStatueFill" and "fijiStatueFill2" with 0 and 2
            // appears in all three events.
            ScenarioEventEntry eventEntry = new KillBlinkEvent("fijiStatueFill", 0);
            eventEntry.AddCondition(clearCondition);
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("fijiStatueFill2", 2);
            eventEntry.AddCondition(clearCondition);
            scenarioEvent.AddEntry(eventEntry);
            scenarioEvent.AddEntry(new GoToEvent(""));
            eventList.Add(scenarioEvent);            

            
            // this is the old statue event
            scenarioEvent = new ScenarioEvent("TheOldeSpice");
            // Only this first entry is given the clear condition; every entry after it in this
            // event is added without one.
            eventEntry = new GoToEvent("");
            eventEntry.AddCondition(clearCondition);
            scenarioEvent.AddEntry(eventEntry);
            scenarioEvent.AddEntry(new PositionPartyEvent(0.5f));
            // Four-argument moves use speed multiplier 1.0; here the sidekick idles facing west
            // with no delay.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "The Runic Magia of Delena."));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Let's do this."));
            scenarioEvent.AddEntry(new DialogEventEntry("", "You place your hands on the statue and close yours eyes."));
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill", 0));
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill2", 2));
            scenarioEvent.AddEntry(new DialogEventEntry("", "The power of Runic Magia flows from the statue into your hands."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.0f));
            // Spawns a character named "blackmage" from "blackmageTemplate" at (0, -600); later
            // dialog, move and morph entries find it by that name.
            scenarioEvent.AddEntry(new CreatureSpawnEvent("blackmage", "blackmageTemplate", new Vector2(0, -600.0f)));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Good.  Good!"));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0));
            // The walk south at delay 4 keeps running until the next entry switches the same
            // character to idle.
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 4.0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 1));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Fixer."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I didn't expect to see you here.  I thought the plan was to meet at Dagny to hand over the Runic Magia."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Oh, it was indeed."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "But, you see.  I had some urgent business come up.  So I thought I'd meet you on the way there and collect what is rightfully mine before joining my colleagues in Vallie."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Now, if you would kindly hand over my Runic Magia."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "..."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Hand it over, I said!"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "You don't exactly seem anxious to hand over the payment you promised.  I don't see a lot of room in your robes for gold either."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Must we drag this out?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "You also don't seem to be carrying any supplies which makes me wonder how an old man like yourself could make a journey through troll-infested woods alone."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Your point being?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "You're not what you seem."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Bravo.  That much should be obvious."));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "So, what are you?"));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "What do you think I am?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Old."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "A Rune Lord."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Oh, you've heard of us.  How flattering!  Well, I guess there's no need to be coy..."));
            // Changes the spawned "blackmage" character with a 3.0 argument before the boss fight
            // starts.
            scenarioEvent.AddEntry(new MorphToBeastEvent("blackmage", 3.0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Surprised?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Strangely, no.  I just can't believe I signed a contract with you."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Yes.  You really should read over your contracts more carefully."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "The fine print's a killer."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.0f));
            // Spawns the second newcomer at (0, 600), the opposite y offset from the first spawn.
            scenarioEvent.AddEntry(new CreatureSpawnEvent("Mysterious Woman", "burraTempTemplate", new Vector2(0, 600.0f)));
            scenarioEvent.AddEntry(new DialogEventEntry("Mysterious Woman", "Not so fast, Rune Lord!"));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0));
            // The five-argument form sets speed multiplier 2.5 and delay 2.0; the idle entry right
            // after uses the four-argument form, which puts the multiplier back to 1.0.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Mysterious Woman", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 2.5f, 2.0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Mysterious Woman", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "You again!"));
            scenarioEvent.AddEntry(new DialogEventEntry("Mysterious Woman", "No time for chatter.  We have business to take care of."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I can't argue with that."));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Yeah!"));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0));
            // Adds a Vixen to the party; "BossBattleEnd" then addresses that character by the name
            // "Vixen".
            scenarioEvent.AddEntry(new AddToPartyEvent(CreatureTypes.Vixen, SpiceTypes.PureSportPlus));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "How foolish.  You underestimate the power of Runic Magia."));
            // Queues the encounter built in AddEncounters and then the closing event, tying the
            // fight's end to "BossBattleEnd".
            scenarioEvent.AddEntry(new QueueBattleEvent("BossBattle"));
            scenarioEvent.AddEntry(new QueueEvent("BossBattleEnd"));
            eventList.Add(scenarioEvent);
            
            // this is the BossBattleEnd
            scenarioEvent = new ScenarioEvent("BossBattleEnd");
            // Repeats the statue KillBlink pair with no condition, since this event runs only
            // after being queued.
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill", 0));
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill2", 2));
            // Non-zero delays such as 0.5 and 1 on idle turns space out the characters' facing
            // changes between lines of dialog.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "We did it!  We beat him."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Listen..."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "My name's Freya.  I'm sorry I attacked you earlier in the forest."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "I just thought you were working for the Rune Lords..."));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "We were."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0.5f));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "We just didn't know it at the time."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I guess greed got the better of me.  I knew his deal seemed too good to be true..."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.5f));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "I wonder what that Rune Lord was planning to do in Vallie."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "What?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "He said something about Vallie?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Yeah.  He said something about meeting his colleagues in Vallie."));
            // Walks east at double speed with a 0.25 delay; the idle entry after it stops the walk
            // and restores speed 1.0.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Walk, FieldCharacterDirection.E, 2f, 0.25f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "We need to go there now!"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "What are you talking about?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "We need to get to Vallie as soon as we can."));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Isn't Vallie just a bunch of ruins?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Not just that.  It's a secret camp for other rebels like me who are fighting against the Rune Lords."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "It's also the hiding place of a large cache of Runic Magia."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "We have to go there now!  Before it's too late..."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I understand.  Let's go."));
            scenarioEvent.AddEntry(new DialogEventEntry("", "Freya joined your party!"));
            // Unlocks CyprusTemple before the scenario is cleared, so the unlock is in place when
            // the clear runs.
            scenarioEvent.AddEntry(new UnlockLocationEvent(WorldLocation.CyprusTemple));
            scenarioEvent.AddEntry(new ClearScenarioEvent(false));
            eventList.Add(scenarioEvent);
            // Replaces any event list the ScenarioData already held.
            scenarioData.Events = eventList;
        }
    }
}
