/*
 * Builds the Fiji Village scenario's content into a ScenarioData. One method fills its encounter
 * list and the other fills its scripted event list, and each replaces whatever list was there
 * before. The two halves are tied together only by strings: every QueueBattleEvent name must match
 * an encounter name, every QueueEvent name must match a ScenarioEvent name, and every
 * CharacterMoveEvent name must match a party member or a creature spawned earlier under that name.
 * Intro01 queues Intro02 and TheSyvaTix queues BossBattleEnd through these names, and the quest
 * item Intro02 grants is the one a condition inside Intro01 tests.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.ScenarioEvents.EventConditions;
using StarterGame2D.WorldInfo;

namespace StarterGame2D.Entities.ScenarioSettings
{
    public class FijiVillageScenario
    {
        /// <summary>
        /// Builds a new list and assigns it, so a second call discards earlier encounters rather
        /// than appending to them. The names "FirstBattle" and "BossBattle" are what the
        /// QueueBattleEvent entries in AddEvents look up, so renaming one here means renaming it
        /// there too.
        /// </summary>
        public static void AddEncounters(ScenarioData scenarioData)
        {
            List<ScenarioEncounter> encounters = new List<ScenarioEncounter>();

            ScenarioEncounter encounter;

            // 3 random encounter sets
            encounter = new ScenarioEncounter("Random1", true, false);
            encounter.AddEnemy(CreatureTypes.StrongGoblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            // The random sets differ only in their enemy lists: Random1 calls AddEnemy with one
            // StrongGoblin and two Goblins, Random2 with one StrongGoblin and four Goblins, and
            // Random3 with two StrongGoblins.
            encounter = new ScenarioEncounter("Random2", true, false);
            encounter.AddEnemy(CreatureTypes.StrongGoblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            encounter = new ScenarioEncounter("Random3", true, false);
            encounter.AddEnemy(CreatureTypes.StrongGoblin);
            encounter.AddEnemy(CreatureTypes.StrongGoblin);
            encounters.Add(encounter);

            // Scripted battles.
            encounter = new ScenarioEncounter("FirstBattle", false, false);
            // FirstBattle gets the same three AddEnemy calls as Random1, but it is the set queued
            // by name at the end of Intro01.
            encounter.AddEnemy(CreatureTypes.StrongGoblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            // BossBattle is the single-Ogre set queued by name from TheSyvaTix.
            encounter = new ScenarioEncounter("BossBattle", false, true);
            encounter.AddEnemy(CreatureTypes.Ogre);
            encounters.Add(encounter);

            // Set encounters
            scenarioData.Encounters = encounters;
        }

        /// <summary>
        /// Each ScenarioEvent is filled by AddEntry calls in the order written, so moving a line
        /// changes where that entry sits in its script. Like AddEncounters, this method builds a
        /// new list and replaces scenarioData.Events with it.
        /// </summary>
        public static void AddEvents(ScenarioData scenarioData)
        {
            List<ScenarioEvent> events = new List<ScenarioEvent>();

            ScenarioEvent evt;
            ScenarioEventEntry evtEntry;
            EventCondition secondEventClearCondition, clearCondition;
            // Both condition objects are built once, and the same instances are attached to
            // several entries. secondEventClearCondition tests the SecondEventClear quest item,
            // which Intro02 hands out with GetItemEvent. clearCondition is tied to FijiVillage,
            // the location this scenario covers.
            secondEventClearCondition = new FoundItemCondition(QuestItemTypes.SecondEventClear);
            clearCondition = new ScenarioClearCondition(WorldLocation.FijiVillage);
            


            evt = new ScenarioEvent("Intro01");
            // Only the first three entries of Intro01 carry conditions. The two statue
            // KillBlinkEvents use clearCondition, and they are the same pair BossBattleEnd later
            // adds with no condition.
            evtEntry = new KillBlinkEvent("fijiStatueFill", 0.0f);
            evtEntry.AddCondition(clearCondition);
            evt.AddEntry(evtEntry);
            evtEntry = new KillBlinkEvent("fijiStatueFill2", 2.0f);
            evtEntry.AddCondition(clearCondition);
            evt.AddEntry(evtEntry);
            // This empty-target GoToEvent is gated by the SecondEventClear item, which Intro02
            // grants once FirstBattle is queued. That links the intro script to its own follow-up.
            evtEntry = new GoToEvent("");
            evtEntry.AddCondition(secondEventClearCondition);
            evt.AddEntry(evtEntry);
            // The party walks north and then both members go idle facing north before the first
            // dialog line. The Sidekick turns NW to answer and turns back north afterwards.
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk,
                FieldCharacterDirection.N, 0.5f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk,
                FieldCharacterDirection.N, 2.5f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle,
                FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle,
                FieldCharacterDirection.N, 0.5f));
            evt.AddEntry(new DialogEventEntry("Hero", "The Runic Magia is up this way.  I can feel it."));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle,
                FieldCharacterDirection.NW, 0.5f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Lead the way, boss."));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle,
                FieldCharacterDirection.N, 0.0f));

            // The three goblins come from two templates at fixed field coordinates (Y of -460 and
            // -435). Their spawn names are reused by every CharacterMoveEvent that follows, so a
            // rename must change both places.
            evt.AddEntry(new CreatureSpawnEvent("firstGoblin01", "fieldGoblinTemplate", new Vector2(-40.0f, -460.0f)));
            evt.AddEntry(new CreatureSpawnEvent("firstStrongGoblin", "fieldGoblin2Template", new Vector2(40.0f, -435.0f)));
            evt.AddEntry(new CreatureSpawnEvent("firstGoblin02", "fieldGoblinTemplate", new Vector2(120.0f, -460.0f)));
            evt.AddEntry(new CharacterMoveEvent("firstStrongGoblin", CharacterMoveEventType.Walk,
                FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin01", CharacterMoveEventType.Walk,
                FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin02", CharacterMoveEventType.Walk,
                FieldCharacterDirection.S, 1.5f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin01", CharacterMoveEventType.Idle,
                FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstStrongGoblin", CharacterMoveEventType.Idle,
                FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin02", CharacterMoveEventType.Idle,
                FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new DelayEventEntry(1.50f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Oh, look!  They come in red now!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Can we keep him?"));
            evt.AddEntry(new DialogEventEntry("Hero", "It looks like he's been affected by his proximity to the Runic Magia."));
            evt.AddEntry(new DialogEventEntry("Hero", "Be careful.  The aura of the Runic Magia has probably made him stronger."));
            // These three moves use the five-argument CharacterMoveEvent overload; only
            // firstGoblin02 passes a non-zero last value (0.75).
            evt.AddEntry(new CharacterMoveEvent("firstGoblin01", CharacterMoveEventType.Walk,
                FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstStrongGoblin", CharacterMoveEventType.Walk,
                FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin02", CharacterMoveEventType.Walk,
                FieldCharacterDirection.S, 3.0f, 0.75f));

            // The battle and then the follow-up event are queued by name in this order.
            // "FirstBattle" must exist in AddEncounters and "Intro02" must exist in this list.
            evt.AddEntry(new QueueBattleEvent("FirstBattle"));
            evt.AddEntry(new QueueEvent("Intro02"));
            events.Add(evt);

            // Intro02 sets both party members idle facing north and then grants SecondEventClear,
            // the item secondEventClearCondition looks for in Intro01.
            evt = new ScenarioEvent("Intro02");
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle,
                FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle,
                 FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new GetItemEvent(QuestItemTypes.SecondEventClear));
            events.Add(evt);

            // The only condition in TheSyvaTix is clearCondition on its opening GoToEvent.
            // "offScreenOgre" is used only as a dialog speaker name and is never spawned here.
            evt = new ScenarioEvent("TheSyvaTix");
            evtEntry = new GoToEvent("");
            evtEntry.AddCondition(clearCondition);
            evt.AddEntry(evtEntry);
            evt.AddEntry(new PositionPartyEvent(0.5f));
            evt.AddEntry(new DialogEventEntry("Hero", "Here it is."));
            evt.AddEntry(new DialogEventEntry("Hero", "The Runic Magia of Jani."));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.5f));
            evt.AddEntry(new DelayEventEntry(0.5f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "So, now what?"));
            evt.AddEntry(new DelayEventEntry(0.5f));
            evt.AddEntry(new DialogEventEntry("offScreenOgre", "I WILL NEVER LET YOU TAKE THE RUNIC MAGIA!"));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 2.0f));
            evt.AddEntry(new DialogEventEntry("Hero", "We fight."));
            // This mirrors the end of Intro01: the boss encounter is queued by name, followed by
            // the event that runs after it.
            evt.AddEntry(new QueueBattleEvent("BossBattle"));
            evt.AddEntry(new QueueEvent("BossBattleEnd"));
            events.Add(evt);

            evt = new ScenarioEvent("BossBattleEnd");
            // BossBattleEnd runs the statue KillBlinkEvents without conditions, grants four
            // spices, and unlocks DenaliForest. It then ends with ClearScenarioEvent(false).
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.5f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "We did it!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "The Runic Magia is ours!"));
            evt.AddEntry(new DelayEventEntry(2.0f));
            evt.AddEntry(new DialogEventEntry("", "You place your hands on the statue and close yours eyes."));
            evt.AddEntry(new KillBlinkEvent("fijiStatueFill", 0.0f));
            evt.AddEntry(new KillBlinkEvent("fijiStatueFill2", 2.0f));
            evt.AddEntry(new DialogEventEntry("", "The power of Runic Magia flows from the statue into your hands."));
            evt.AddEntry(new DialogEventEntry("", "The Runic Magia in your possession resonates with the Runic Magia of Jani."));
            evt.AddEntry(new GrantSpiceEvent(SpiceTypes.RedZonePlus));
            evt.AddEntry(new GrantSpiceEvent(SpiceTypes.ClassicScentPlus));
            evt.AddEntry(new GrantSpiceEvent(SpiceTypes.PureSportPlus));
            evt.AddEntry(new GrantSpiceEvent(SpiceTypes.HighEndurancePlus));
            evt.AddEntry(new DelayEventEntry(1.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "So where do we go now?"));
            evt.AddEntry(new DialogEventEntry("Hero", "The next Runic Magia is in the Delena Forest."));
            evt.AddEntry(new DialogEventEntry("Hero", "After that, we meet up with our employer and get paid."));
            evt.AddEntry(new DialogEventEntry("Sidekick", "I like that last part.  So what are we waiting for?"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Let's get going!"));
            evt.AddEntry(new UnlockLocationEvent(WorldLocation.DenaliForest));
            evt.AddEntry(new ClearScenarioEvent(false));
            events.Add(evt);


            scenarioData.Events = events;
        }

    }
}
