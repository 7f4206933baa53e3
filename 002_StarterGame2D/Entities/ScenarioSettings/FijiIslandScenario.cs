/*
 * Fills a ScenarioData with the island's fixed content: a list of goblin encounters and a list of
 * scripted events. AddEncounters builds six encounters. AddEvents builds eight named events whose
 * entries run dialog, character movement, spawns, battles, kill-list additions and item grants in
 * list order. The two lists are linked only by strings: a QueueBattleEvent names an encounter, and
 * a QueueEvent or GoToEvent names another event, so renaming one side breaks the link. Quest items
 * granted near the end of some events feed the conditions attached to entries in earlier events,
 * and each method replaces its list on the ScenarioData outright.
 */
using System.Collections.Generic;
using StarterGame2D.WorldInfo;
using StarterGame2D.ScenarioEvents.EventConditions;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.Components;

namespace StarterGame2D.Entities.ScenarioSettings
{
    /// <summary>
    /// Holds no state; both members are static and write only into the ScenarioData passed to them,
    /// so they can be called in either order.
    /// </summary>
    public class FijiIslandScenario
    {
        /// <summary>
        /// Builds every encounter in a local list and assigns it only at the end, so Encounters is
        /// never left holding a partly built list; any list already there is replaced, not merged.
        /// </summary>
        public static void AddEncounters(ScenarioData scenarioData)
        {
            // The capacity of 4 is only a starting size; six encounters are added, so the list
            // grows past it as they go in.
            List<ScenarioEncounter> encounters = new List<ScenarioEncounter>(4);
            // One variable is reused for every encounter; each must be added to the list before
            // the next new ScenarioEncounter overwrites the reference, or it would be dropped.
            ScenarioEncounter encounter;

            // The three Random encounters pass true as the second argument, unlike the three named
            // battles. No QueueBattleEvent in AddEvents names them, and their goblin counts rise
            // from two to three to four across Random1 to Random3.
            encounter = new ScenarioEncounter("Random1", true, false);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            encounter = new ScenarioEncounter("Random2", true, false);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            encounter = new ScenarioEncounter("Random3", true, false);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            // FirstBattle, PoetryBattle and PictureBattle are the encounters that AddEvents queues
            // by name, with two, three and five goblins; their names must stay in step with those
            // QueueBattleEvent strings.
            encounter = new ScenarioEncounter("FirstBattle", false, false);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            encounter = new ScenarioEncounter("PoetryBattle", false, false);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            encounter = new ScenarioEncounter("PictureBattle", false, false);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounter.AddEnemy(CreatureTypes.Goblin);
            encounters.Add(encounter);

            // Assigning here swaps in the finished list of six encounters.
            scenarioData.Encounters = encounters;
        }

        /// <summary>
        /// Builds eight events in this order: Intro01, Intro02, PoetryBattleStart, PoetryBattleEnd,
        /// PictureBattleStart, PictureBattleEnd, BigGoblinGroup and BigGoblinClear. Intro01 hands
        /// off to Intro02, each battle-start event hands off to its end event, and BigGoblinGroup
        /// can lead to BigGoblinClear. No entry here queues PoetryBattleStart, PictureBattleStart
        /// or BigGoblinGroup.
        /// </summary>
        public static void AddEvents(ScenarioData scenarioData)
        {
            // Capacity 4 is only an initial size; the list grows to hold all eight events.
            List<ScenarioEvent> events = new List<ScenarioEvent>(4);
            ScenarioEvent evt;
            // Typed as the base ScenarioEventEntry so one variable can hold each entry kind and
            // still reach AddCondition before the entry is added.
            ScenarioEventEntry entry;

            // These four condition objects are built once, and the same instance is attached to
            // many entries: poetryCondition to three, pictureCondition to five and clearCondition
            // to eleven.
            EventCondition firstEventClearCondition = new FoundItemCondition(QuestItemTypes.FirstEventClear);
            EventCondition poetryCondition = new FoundItemCondition(QuestItemTypes.GoblinPoetry);
            EventCondition pictureCondition = new FoundItemCondition(QuestItemTypes.GoblinPicture);
            // clearCondition tests the island's scenario clear state instead of a quest item, so
            // the bigGoblin entries below follow that state rather than any item.
            EventCondition clearCondition = new ScenarioClearCondition(WorldLocation.FijiIsland);

            // Battle start
            evt = new ScenarioEvent("Intro01");

            // Prevent failure loops
            entry = new AddToKillListEvent("poetryGoblin1");
            // Each conditioned kill-list entry repeats one that PoetryBattleEnd or
            // PictureBattleEnd adds unconditionally. For example, poetryGoblin1 here pairs with
            // poetryGoblin1 there, and that same event grants GoblinPoetry, the item this
            // condition checks, so both ids must be kept identical.
            entry.AddCondition(poetryCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("poetryGoblin2");
            entry.AddCondition(poetryCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("poetryGoblin3");
            entry.AddCondition(poetryCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("pictureGoblin1");
            entry.AddCondition(pictureCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("pictureGoblin2");
            entry.AddCondition(pictureCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("pictureGoblin3");
            entry.AddCondition(pictureCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("pictureGoblin4");
            entry.AddCondition(pictureCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("pictureGoblin5");
            entry.AddCondition(pictureCondition);
            evt.AddEntry(entry);
            // The ten bigGoblin ids and bigGoblinCollider are added to the kill list only here,
            // under clearCondition; BigGoblinClear moves bigGoblin1 to bigGoblin10 but adds none
            // of them itself.
            entry = new AddToKillListEvent("bigGoblin1");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin2");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin3");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin4");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin5");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin6");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin7");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin8");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin9");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblin10");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);
            entry = new AddToKillListEvent("bigGoblinCollider");
            entry.AddCondition(clearCondition);
            evt.AddEntry(entry);

            // Skip Intro on reload
            entry = new GoToEvent("");
            // firstEventClearCondition checks the FirstEventClear item, which Intro02 grants as
            // its last entry. This GoToEvent sits after all the kill-list entries, so they come
            // first in the entry order.
            entry.AddCondition(firstEventClearCondition);
            evt.AddEntry(entry);

            // Movement
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 2.5f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.5f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.5f));

            // First dialog
            evt.AddEntry(new DialogEventEntry("Sidekick", "Do you really think there's a Runic Magia here?"));
            // The dialog lines in this block are interleaved with move entries, so the characters
            // turn between lines rather than while one is being spoken.
            evt.AddEntry(new DialogEventEntry("Hero", "There is according to the old man who hired us."));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.25f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.NW, 0.25f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "What do you suppose the goblins here do with it?"));
            evt.AddEntry(new DialogEventEntry("Hero", "Do with what?"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "The Runic Magia."));
            evt.AddEntry(new DialogEventEntry("Hero", "How should I know?  Eat it.  Worship it.  Use it to cover up their stink."));
            evt.AddEntry(new DialogEventEntry("Hero", "All I know is that we get the Runic Magia and we get paid."));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.5f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.NW, 0.25f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Now that you mention it..."));
            evt.AddEntry(new DialogEventEntry("Sidekick", "It doesn't smell as bad here as I expected."));
            evt.AddEntry(new DialogEventEntry("Sidekick", "You know.  Goblin stink and all."));
            evt.AddEntry(new DialogEventEntry("Hero", "..."));

            // Battle
            evt.AddEntry(new CreatureSpawnEvent("firstGoblin01", "fieldGoblinTemplate", new Microsoft.Xna.Framework.Vector2(40.0f, -460.0f)));
            evt.AddEntry(new CreatureSpawnEvent("firstGoblin02", "fieldGoblinTemplate", new Microsoft.Xna.Framework.Vector2(65.0f, -435.0f)));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin01", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin02", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 1.5f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin01", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin02", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Maybe they use it as a fertility--"));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new DialogEventEntry("Hero", "Shut it!  We've got company!"));
            // These two use the five-argument overload; both share 3.0 as the fourth argument,
            // while the fifth is 0.0 for firstGoblin01 and 0.75 for firstGoblin02.
            evt.AddEntry(new CharacterMoveEvent("firstGoblin01", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("firstGoblin02", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.75f));
            // Queues the two-goblin FirstBattle encounter from AddEncounters, and then Intro02 is
            // queued after it. The post-battle dialog therefore lives in a separate event rather
            // than in more entries here.
            evt.AddEntry(new QueueBattleEvent("FirstBattle"));

            // Next scenario
            evt.AddEntry(new QueueEvent("Intro02"));
            events.Add(evt);

            // First battle clear
            evt = new ScenarioEvent("Intro02");
            // In this method, only the QueueEvent at the end of Intro01 leads to Intro02.
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.5f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "That wasn't too bad!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "You know, if you want to use different magic, you can change your equipped Runic Magia " +
                "from the Status Screen."));
            // The embedded newlines split this text into four lines within a single dialog entry.
            evt.AddEntry(new DialogEventEntry("Sidekick", "Press Y to open the Status Screen.\nPress X to change your equipped rune.\n" +
                "Press LB or RB to change characters.\nPress B to close the Status Screen."));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1.0f));
            evt.AddEntry(new DialogEventEntry("Hero", "Sometimes I have no idea what you're talking about."));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Did I say something?"));
            // A pause entry that names no character, placed between two Hero and Sidekick lines.
            evt.AddEntry(new DelayEventEntry(1.0f));
            evt.AddEntry(new DialogEventEntry("Hero", "Nevermind.  Let's go."));

            // Intro clear
            evt.AddEntry(new GetItemEvent(QuestItemTypes.FirstEventClear));
            // The FirstEventClear grant sits after all of Intro02's dialog and is the item that
            // firstEventClearCondition in Intro01 tests.
            events.Add(evt);

            // Poetry battle
            evt = new ScenarioEvent("PoetryBattleStart");
            // Same two-step pattern as Intro01's ending: the battle is queued first and then the
            // end event, so PoetryBattleEnd follows the three-goblin PoetryBattle encounter.
            evt.AddEntry(new QueueBattleEvent("PoetryBattle"));
            evt.AddEntry(new QueueEvent("PoetryBattleEnd"));
            events.Add(evt);

            // Poetry clear
            evt = new ScenarioEvent("PoetryBattleEnd");
            // These three ids match the poetryCondition entries in Intro01; the GoblinPoetry grant
            // comes after them within this same event.
            evt.AddEntry(new AddToKillListEvent("poetryGoblin1"));
            evt.AddEntry(new AddToKillListEvent("poetryGoblin2"));
            evt.AddEntry(new AddToKillListEvent("poetryGoblin3"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "That took care of them!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Hey, look!  One of them dropped something."));

            // Find poetry
            evt.AddEntry(new GetItemEvent(QuestItemTypes.GoblinPoetry));
            // The quoted poem is one dialog string with a single newline break, placed right after
            // the GoblinPoetry grant.
            evt.AddEntry(new DialogEventEntry("Sidekick", "'The light of the campfire reflects in your deep black eyes.\nAs a bead of sweat drips from the scales of your...'"));
            evt.AddEntry(new DialogEventEntry("Hero", "Please, don't."));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Sorry..."));
            events.Add(evt);

            // Picture battle
            evt = new ScenarioEvent("PictureBattleStart");
            // Queues the five-goblin PictureBattle encounter and then PictureBattleEnd, mirroring
            // the poetry pair above.
            evt.AddEntry(new QueueBattleEvent("PictureBattle"));
            evt.AddEntry(new QueueEvent("PictureBattleEnd"));
            events.Add(evt);

            // Picture clear
            evt = new ScenarioEvent("PictureBattleEnd");
            // These five ids pair with the five pictureCondition entries in Intro01; renaming one
            // in only one place would break that pairing.
            evt.AddEntry(new AddToKillListEvent("pictureGoblin1"));
            evt.AddEntry(new AddToKillListEvent("pictureGoblin2"));
            evt.AddEntry(new AddToKillListEvent("pictureGoblin3"));
            evt.AddEntry(new AddToKillListEvent("pictureGoblin4"));
            evt.AddEntry(new AddToKillListEvent("pictureGoblin5"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "No sweat!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "I found something!  It looks like some sort of scroll..."));

            // Find pictures
            evt.AddEntry(new GetItemEvent(QuestItemTypes.GoblinPicture));
            // The GoblinPicture grant comes just before this line, and it is one of the two items
            // BigGoblinGroup's GoToEvent checks.
            evt.AddEntry(new DialogEventEntry("Sidekick", "Ooh, pictures!"));
            events.Add(evt);

            // Big goblin battle
            evt = new ScenarioEvent("BigGoblinGroup");
            // The party is positioned and turned before the GoToEvent check, so these moves come
            // first in the entry order whether or not that entry's conditions hold.
            evt.AddEntry(new PositionPartyEvent(0.5f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 1.0f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.5f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0.5f));

            // Switch to clear scenario
            entry = new GoToEvent("BigGoblinClear");
            // This GoToEvent carries two conditions, one for GoblinPoetry and one for
            // GoblinPicture, the items granted by PoetryBattleEnd and PictureBattleEnd. They are
            // new FoundItemCondition instances built with the same item types as poetryCondition
            // and pictureCondition. The three dialog lines below follow it in the entry order.
            entry.AddCondition(new FoundItemCondition(QuestItemTypes.GoblinPoetry));
            entry.AddCondition(new FoundItemCondition(QuestItemTypes.GoblinPicture));
            evt.AddEntry(entry);

            // Enter the bad guys
            evt.AddEntry(new DialogEventEntry("Sidekick", "That's a lot of goblins..."));
            evt.AddEntry(new DialogEventEntry("Hero", "We won't be able to take them all out head-on."));
            evt.AddEntry(new DialogEventEntry("Hero", "We need to find some way to distract them..."));
            events.Add(evt);

            // Big goblin clear
            evt = new ScenarioEvent("BigGoblinClear");
            // In these methods, BigGoblinClear is reached only through BigGoblinGroup's GoToEvent.
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0.5f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Hey goblins!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Who likes dirty stories?"));
            // Odd-numbered goblins turn after the first Sidekick line and even-numbered ones after
            // the second. In each group, only the last entry has a nonzero final value (1.0), and
            // bigGoblin7 onward in the first group and bigGoblin6 onward in the second face SE
            // instead of S.
            evt.AddEntry(new CharacterMoveEvent("bigGoblin1", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin3", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin5", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin7", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin9", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 1.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "And who likes naked pictures?"));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin2", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin4", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin6", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin8", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin10", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 1.0f));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Come and get 'em!"));

            // Mass Exodus
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 1.0f));
            // Every goblin walks S with 3.0 as the fourth argument. The fifth is 0.1 for
            // bigGoblin4, 6 and 8, 1.0 for bigGoblin10, and 0.0 for the rest.
            evt.AddEntry(new CharacterMoveEvent("bigGoblin1", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin2", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin3", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin4", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin5", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin6", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin7", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin8", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin9", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 0.0f));
            evt.AddEntry(new CharacterMoveEvent("bigGoblin10", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 3.0f, 1.0f));
            // The Hero turns through NE, E, SE and S, each step with 0.1.
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.NE, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0.1f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1.0f));
            // The Sidekick walks N with 7.0, the largest value given to any move entry here,
            // bracketed by two idle entries of 1.0.
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 7.0f));
            evt.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1.0f));

            // Clear conversation
            evt.AddEntry(new DialogEventEntry("Hero", "Did you manage to lose them?"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Yep!"));
            evt.AddEntry(new DialogEventEntry("Sidekick", "I had to drop most of the poetry and the scrolls though."));
            evt.AddEntry(new DialogEventEntry("Sidekick", "Don't worry.  I managed to keep the best ones for myself."));
            // A 0.5 pause, half the length of the one in Intro02.
            evt.AddEntry(new DelayEventEntry(0.5f));
            evt.AddEntry(new DialogEventEntry("Hero", "I'll do my best to pretend I didn't hear that."));
            evt.AddEntry(new DialogEventEntry("Hero", "Anyway, the path is clear now.  Let's move out and get that Runic Magia."));

            // End
            evt.AddEntry(new UnlockLocationEvent(WorldLocation.FijiVillage));
            // The FijiVillage unlock is placed just ahead of ClearScenarioEvent, and these are the
            // last two entries of the last event in the list.
            evt.AddEntry(new ClearScenarioEvent(false));
            events.Add(evt);

            // Assigning here swaps in the eight-event list, replacing any list ScenarioData
            // already held.
            scenarioData.Events = events;
        }
    }
}
