/*
 * Builds the Denali Forest scenario by filling the ScenarioData passed in. AddEncounters sets its
 * Encounters list to four troll fights and one vixen fight. AddEvents sets its Events list to
 * three scripted sequences. The pieces refer to one another only through string names and the
 * ThirdEventClear quest item: Intro02 grants that item, and Intro01's first entry tests for it.
 * Renaming an encounter, an event or a character therefore means changing every place that uses
 * the string.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.Util;

using StarterGame2D.WorldInfo;
using StarterGame2D.Components;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.ScenarioEvents.EventConditions;

namespace StarterGame2D.Entities.ScenarioSettings
{
	public class DenaliForestScenario
	{
		public static void AddEncounters(ScenarioData scenarioData)
		{
			// The list starts with a capacity of 4 but receives five encounters. List<T> grows as
			// needed, so the capacity only sets the initial allocation.
			List<ScenarioEncounter> encounters = new List<ScenarioEncounter>(4);
			ScenarioEncounter encounter;

			// Random1 to Random4 hold 1, 2, 2 and 3 trolls. Each takes the same two constructor
			// flags.
			encounter = new ScenarioEncounter("Random1", true, false);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounters.Add(encounter);

			encounter = new ScenarioEncounter("Random2", true, false);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounters.Add(encounter);

			encounter = new ScenarioEncounter("Random3", true, false);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounters.Add(encounter);

			encounter = new ScenarioEncounter("Random4", true, false);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounter.AddEnemy(CreatureTypes.Troll);
			encounters.Add(encounter);

			// This encounter's first flag is false, unlike the random ones. It is started by name
			// from Intro01's QueueBattleEvent("VixenBattle").
			encounter = new ScenarioEncounter("VixenBattle", false, false);
			encounter.AddEnemy(CreatureTypes.EnemyVixen);
			encounters.Add(encounter);

			// Assigning the list replaces any encounters already on scenarioData rather than
			// adding to them.
			scenarioData.Encounters = encounters;
		}


		public static void AddEvents(ScenarioData scenarioData)
		{
			List<ScenarioEvent> events = new List<ScenarioEvent>(4);
			ScenarioEvent scenarioEvent;
			ScenarioEventEntry eventEntry;

			// The two conditions are built once and reused. mainEventCondition tests for the item
			// that Intro02 grants at its end. scenarioClearCondition tests whether DenaliForest
			// has been cleared.
			EventCondition mainEventCondition = new FoundItemCondition(QuestItemTypes.ThirdEventClear);
			EventCondition scenarioClearCondition = new ScenarioClearCondition(WorldLocation.DenaliForest);

			scenarioEvent = new ScenarioEvent("Intro01");
			// The empty-target GoToEvent carries the found-item condition, so Intro01's opening
			// entry depends on whether ThirdEventClear has already been obtained.
			eventEntry = new GoToEvent("");
			eventEntry.AddCondition(mainEventCondition);
			scenarioEvent.AddEntry(eventEntry);
			scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.5f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.5f));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Welcome to the Delena Forest."));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Keep an eye out for rock trolls.  They tend to hunt in this area."));
			// This spawn creates the character "enemyVixen" from the "enemyBurraTemplate" template
			// at (700, -200). Every later entry that names "enemyVixen" refers to this spawned
			// character.
			scenarioEvent.AddEntry(new CreatureSpawnEvent("enemyVixen", "enemyBurraTemplate", new Vector2(700f, -200f)));
			scenarioEvent.AddEntry(new CharacterMoveEvent("enemyVixen", CharacterMoveEventType.Walk, FieldCharacterDirection.W, 2f, 3.3f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("enemyVixen", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 1f));
			scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Wow.  Rock trolls are a lot prettier than I expected!"));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "That's not a troll, you idiot."));
			scenarioEvent.AddEntry(new DialogEventEntry("enemyVixen", "Dogs of the Rune Lords.  I will not let you claim another Runic Magia!"));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Rune Lords?  What are you talking about?"));
			scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Yeah, we have no idea what a Rune Lord even is."));
			scenarioEvent.AddEntry(new DialogEventEntry("enemyVixen", "You can not fool me with your lies!"));
			scenarioEvent.AddEntry(new DialogEventEntry("enemyVixen", "Prepare yourselves!"));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "*Sigh*  Here we go again...."));
			// The entries run in the order added, so the battle is queued only after the vixen's
			// final walk.
			scenarioEvent.AddEntry(new CharacterMoveEvent("enemyVixen", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3f, 0.4f));
			// The battle and the follow-up event are queued by name. The strings must match
			// "VixenBattle" in AddEncounters and the ScenarioEvent named "Intro02" below.
			scenarioEvent.AddEntry(new QueueBattleEvent("VixenBattle"));
			scenarioEvent.AddEntry(new QueueEvent("Intro02"));
			events.Add(scenarioEvent);

			scenarioEvent = new ScenarioEvent("Intro02");
			scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
			// Intro02 spawns "enemyVixen" again, this time at (50, -100), before the post-battle
			// dialog.
			scenarioEvent.AddEntry(new CreatureSpawnEvent("enemyVixen", "enemyBurraTemplate", new Vector2(50f, -100f)));
			scenarioEvent.AddEntry(new CharacterMoveEvent("enemyVixen", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 1f));
			scenarioEvent.AddEntry(new DialogEventEntry("enemyVixen", "You're stronger than you look."));
			scenarioEvent.AddEntry(new DialogEventEntry("enemyVixen", "I won't forget this!"));
			scenarioEvent.AddEntry(new CharacterMoveEvent("enemyVixen", CharacterMoveEventType.Walk, FieldCharacterDirection.E, 4f, 0f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 1f, 0.5f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0f));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Wait..."));
			scenarioEvent.AddEntry(new DelayEventEntry(1f));
			scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Who was that?"));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I have no idea..."));
			scenarioEvent.AddEntry(new DelayEventEntry(1f));
			scenarioEvent.AddEntry(new CharacterMoveEvent("enemyVixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0f));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "We'd better get moving.  I'd rather not be in these woods after nightfall."));
			// Granting ThirdEventClear makes mainEventCondition true. This is how Intro01's
			// opening GoToEvent sees that the intro has been completed.
			scenarioEvent.AddEntry(new GetItemEvent(QuestItemTypes.ThirdEventClear));
			events.Add(scenarioEvent);

			scenarioEvent = new ScenarioEvent("EndScenario");
			eventEntry = new GoToEvent("");
			// EndScenario is gated by the scenario-clear condition for DenaliForest, in the same
			// way Intro01 is gated by the found item.
			eventEntry.AddCondition(scenarioClearCondition);
			scenarioEvent.AddEntry(eventEntry);
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Looks like there's a clearing ahead."));
			scenarioEvent.AddEntry(new DialogEventEntry("Hero", "The Runic Magia must be nearby."));
			// Clearing this scenario unlocks WorldLocation.DenaliCenter before ClearScenarioEvent
			// runs with its flag set to false.
			scenarioEvent.AddEntry(new UnlockLocationEvent(WorldLocation.DenaliCenter));
			scenarioEvent.AddEntry(new ClearScenarioEvent(false));
			events.Add(scenarioEvent);

			// Like Encounters, this replaces the Events list on scenarioData.
			scenarioData.Events = events;
		}
	}
}
