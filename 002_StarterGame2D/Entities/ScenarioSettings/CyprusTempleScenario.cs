/*
 * Builds the Cyprus Temple scenario as plain data: AddEncounters fills scenarioData.Encounters
 * with enemy groups, and AddEvents fills scenarioData.Events with named, scripted sequences of
 * event entries. Neither method keeps state between calls. Each one builds a local list and
 * assigns it to the passed object at the end. Events point at one another and at encounters by
 * string name: ChallengeFinalBoss leads to BeginFinalBattle, which queues the FinalBattle
 * encounter and then the FinalBattleOver event, so those strings must stay in step. The statue
 * fill and effect names for the four spice types recur in the intro, in the per-spice events and
 * in the closing event.
 */
namespace StarterGame2D.Entities.ScenarioSettings
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using GarageGames.Torque.T2D;
    using StarterGame2D.WorldInfo;
    using StarterGame2D.ScenarioEvents;
    using StarterGame2D.ScenarioEvents.EventConditions;
    using StarterGame2D.Sound;
    using StarterGame2D.Components;

    /// <summary>
    /// Class for maintaining the information regarding the cyprus temple scenario, including encounters and story events.
    /// </summary>
    public class CyprusTempleScenario
    {
        /// <summary>
        /// Fills scenarioData.Encounters with four Random groups of five enemies each and one
        /// FinalBattle group. The Random groups are built with the flag pair (true, false) and
        /// FinalBattle with (false, true); what those flags mean is defined by ScenarioEncounter.
        /// scenarioData must not be null, or the assignment at the end throws
        /// NullReferenceException after the list has been built.
        /// </summary>
        public static void AddEncounters(ScenarioData scenarioData) 
        {
            // The capacity of 5 matches the five encounters added below, so the list never has to
            // grow here.
            List<ScenarioEncounter> encounters = new List<ScenarioEncounter>(5);
            // randomEncounter is reused for every group. Each group is added to the list before
            // the variable points at a new object, so the list ends up holding five distinct
            // encounter objects.
            ScenarioEncounter randomEncounter = new ScenarioEncounter("Random1", true, false);

            // Each Random group is five AddEnemy calls, and repeating a type is how several of one
            // creature are listed. Random1 works out to three Troll and two StrongGoblin.
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.StrongGoblin);
            randomEncounter.AddEnemy(CreatureTypes.StrongGoblin);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            // Add each group before reassigning randomEncounter; otherwise the group just built
            // would be lost.
            encounters.Add(randomEncounter);

            // Random2 holds one Ogre, two Troll and two StrongGoblin.
            randomEncounter = new ScenarioEncounter("Random2", true, false);
            randomEncounter.AddEnemy(CreatureTypes.Ogre);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.StrongGoblin);
            randomEncounter.AddEnemy(CreatureTypes.StrongGoblin);
            encounters.Add(randomEncounter);

            // Random3 holds one Troll, two StrongGoblin and two Ogre.
            randomEncounter = new ScenarioEncounter("Random3", true, false);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.StrongGoblin);
            randomEncounter.AddEnemy(CreatureTypes.StrongGoblin);
            randomEncounter.AddEnemy(CreatureTypes.Ogre);
            randomEncounter.AddEnemy(CreatureTypes.Ogre);
            encounters.Add(randomEncounter);

            // Random4 holds three Ogre and two Troll, and no StrongGoblin.
            randomEncounter = new ScenarioEncounter("Random4", true, false);
            randomEncounter.AddEnemy(CreatureTypes.Ogre);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.Troll);
            randomEncounter.AddEnemy(CreatureTypes.Ogre);
            randomEncounter.AddEnemy(CreatureTypes.Ogre);
            encounters.Add(randomEncounter);

            // The name FinalBattle is the key that QueueBattleEvent uses in BeginFinalBattle
            // below, so renaming one without the other breaks the link. This group holds a single
            // SpiceLord2.
            randomEncounter = new ScenarioEncounter("FinalBattle", false, true);
            randomEncounter.AddEnemy(CreatureTypes.SpiceLord2);
            encounters.Add(randomEncounter);

            // The list is handed over in one assignment, only after every group has been added.
            scenarioData.Encounters = encounters;
        }

        /// <summary>
        /// Fills scenarioData.Events with eight named ScenarioEvent objects: Intro01, one event per
        /// spice statue, ChallengeFinalBoss, BeginFinalBattle and FinalBattleOver. Each event is a
        /// list of entries appended with AddEntry in script order. Where an entry needs a
        /// condition, AddCondition is called on it before it is appended. Like AddEncounters, this
        /// method needs a non-null scenarioData.
        /// </summary>
        public static void AddEvents(ScenarioData scenarioData)
        {
            List<ScenarioEvent> events = new List<ScenarioEvent>(4);
            // finalEventCondition tests for QuestItemTypes.FourthEventClear, which is the same
            // item Intro01 grants with its last entry. The condition and the grant must name the
            // same item type.
            EventCondition finalEventCondition = new FoundItemCondition(QuestItemTypes.FourthEventClear);
            EventCondition finalBattleCondition = new ScenarioClearCondition(WorldLocation.CyprusTemple);
            // Intro01 opens with twelve conditional entries, three per spice: two statue fills and
            // one effect. Each one is guarded by the FoundSpiceCondition whose spice matches its
            // name prefix, for example fiji names with SpiceTypes.Fiji.
            ScenarioEvent scenarioEvent = new ScenarioEvent("Intro01");
            // Every statue entry in Intro01 passes 0f as the second KillBlinkEvent argument. The
            // per-spice events below pass 2f for their second fill instead.
            ScenarioEventEntry eventEntry = new KillBlinkEvent("fijiStatueFill", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Fiji));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("fijiStatueFill2", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Fiji));
            scenarioEvent.AddEntry(eventEntry);
            // Each spice's effect entry uses its own FoundSpiceCondition object rather than
            // sharing one with the two fill entries above it.
            eventEntry = new StopEffectEvent("fijiEffect");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Fiji));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("denaliStatueFill", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Denali));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("denaliStatueFill2", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Denali));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new StopEffectEvent("denaliEffect");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Denali));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("cyprusStatueFill", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Cyprus));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("cyprusStatueFill2", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Cyprus));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new StopEffectEvent("cyprusEffect");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Cyprus));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("matterhornStatueFill", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Matterhorn));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new KillBlinkEvent("matterhornStatueFill2", 0f);
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Matterhorn));
            scenarioEvent.AddEntry(eventEntry);
            eventEntry = new StopEffectEvent("matterhornEffect");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Matterhorn));
            scenarioEvent.AddEntry(eventEntry);
            // This GoToEvent carries finalEventCondition. It is the only entry in Intro01 that
            // depends on FourthEventClear, the item granted at the end of the same event.
            eventEntry = new GoToEvent("");
            eventEntry.AddCondition(finalEventCondition);
            scenarioEvent.AddEntry(eventEntry);
            // From here on, the entries carry no conditions. Delays, dialog lines and character
            // moves follow one another in script order.
            scenarioEvent.AddEntry(new DelayEventEntry(1.5f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "No..."));
            // CharacterMoveEvent takes a character name, Walk or Idle, a FieldCharacterDirection
            // and a float. Moves are often written as a Walk followed by an Idle for the same
            // character, as with Vixen here facing N.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 1.25f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "We're too late..."));
            // Hero walks N and then idles facing NW. Sidekick repeats the same pattern below, and
            // Vixen turns SE between them.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 1f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.NW, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Don't give up hope yet."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 1f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.NW, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Yeah, we can still get the guys that did this."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "You're right."));
            // This Idle entry passes 1f, where every other Idle turn in Intro01 passes 0f.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.NW, 1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "We can't let those Rune Lords take all the Runic Magia."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "I'm ready.  Let's go."));
            // The last entry of Intro01 grants FourthEventClear, the item that finalEventCondition
            // checks at the GoToEvent above.
            scenarioEvent.AddEntry(new GetItemEvent(QuestItemTypes.FourthEventClear));
            events.Add(scenarioEvent);

            // Each of the four spice events follows the same layout. It starts with a GoToEvent
            // guarded by its own spice's FoundSpiceCondition, then has narration, the two fills
            // and the effect for that statue, more narration, and finally GrantSpiceEvent for the
            // same spice.
            scenarioEvent = new ScenarioEvent("FijiSpice");
            eventEntry = new GoToEvent("");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Fiji));
            scenarioEvent.AddEntry(eventEntry);
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "You place your hands on the statue and close yours eyes."));
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill", 0f));
            // Only the second fill passes 2f; the first fill passes 0f, as all the Intro01 fills
            // do.
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill2", 2f));
            scenarioEvent.AddEntry(new StopEffectEvent("fijiEffect"));
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "The power of Runic Magia flows from the statue into your hands."));
            // GrantSpiceEvent and the FoundSpiceCondition at the top of this event use the same
            // SpiceTypes value. Keep them matched when copying this block for another statue.
            scenarioEvent.AddEntry(new GrantSpiceEvent(SpiceTypes.Fiji));
            events.Add(scenarioEvent);

            // Same layout as FijiSpice, using the denali statue names and SpiceTypes.Denali
            // throughout.
            scenarioEvent = new ScenarioEvent("DenaliSpice");
            eventEntry = new GoToEvent("");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Denali));
            scenarioEvent.AddEntry(eventEntry);
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "You place your hands on the statue and close yours eyes."));
            scenarioEvent.AddEntry(new KillBlinkEvent("denaliStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("denaliStatueFill2", 2f));
            scenarioEvent.AddEntry(new StopEffectEvent("denaliEffect"));
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "The power of Runic Magia flows from the statue into your hands."));
            scenarioEvent.AddEntry(new GrantSpiceEvent(SpiceTypes.Denali));
            scenarioEvent.AddEntry(eventEntry);
            events.Add(scenarioEvent);

            // Same layout again, using the cyprus statue names and SpiceTypes.Cyprus.
            scenarioEvent = new ScenarioEvent("CyprusSpice");
            eventEntry = new GoToEvent("");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Cyprus));
            scenarioEvent.AddEntry(eventEntry);
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "You place your hands on the statue and close yours eyes."));
            scenarioEvent.AddEntry(new KillBlinkEvent("cyprusStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("cyprusStatueFill2", 2f));
            scenarioEvent.AddEntry(new StopEffectEvent("cyprusEffect"));
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "The power of Runic Magia flows from the statue into your hands."));
            scenarioEvent.AddEntry(new GrantSpiceEvent(SpiceTypes.Cyprus));
            scenarioEvent.AddEntry(eventEntry);
            events.Add(scenarioEvent);

            // Same layout again, using the matterhorn statue names and SpiceTypes.Matterhorn.
            scenarioEvent = new ScenarioEvent("MatterhornSpice");
            eventEntry = new GoToEvent("");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Matterhorn));
            scenarioEvent.AddEntry(eventEntry);
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "You place your hands on the statue and close yours eyes."));
            scenarioEvent.AddEntry(new KillBlinkEvent("matterhornStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("matterhornStatueFill2", 2f));
            scenarioEvent.AddEntry(new StopEffectEvent("matterhornEffect"));
            scenarioEvent.AddEntry(new DialogEventEntry("",
                "The power of Runic Magia flows from the statue into your hands."));
            scenarioEvent.AddEntry(new GrantSpiceEvent(SpiceTypes.Matterhorn));
            scenarioEvent.AddEntry(eventEntry);
            events.Add(scenarioEvent);

            // ChallengeFinalBoss has no condition of its own; the only conditional entry in it is
            // the GoToEvent in the middle.
            scenarioEvent = new ScenarioEvent("ChallengeFinalBoss");
            // PositionPartyEvent with .5f comes first. Then Hero, Vixen and Sidekick walk S and
            // turn to face N. Among those six moves, only the Sidekick steps pass non-zero values
            // (1f and .5f).
            scenarioEvent.AddEntry(new PositionPartyEvent(.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 1f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, .5f));
            // The target string BeginFinalBattle matches the event defined below. This entry
            // carries four FoundSpiceCondition checks, one each for Fiji, Denali, Matterhorn and
            // Cyprus. Adding or removing a spice from the scenario means editing this list as
            // well.
            eventEntry = new GoToEvent("BeginFinalBattle");
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Fiji));
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Denali));
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Matterhorn));
            eventEntry.AddCondition(new FoundSpiceCondition(SpiceTypes.Cyprus));
            scenarioEvent.AddEntry(eventEntry);
            // The entries after the GoToEvent are Vixen's lines saying that more powerful Runic
            // Magia is needed before the challenge.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, .5f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "His aura is too strong.  We need more powerful Runic Magia in order to challenge him."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Maybe some of the Runic Magia here has yet to be drained..."));
            events.Add(scenarioEvent);

            // BeginFinalBattle is reached by name from ChallengeFinalBoss; it has no condition of
            // its own.
            scenarioEvent = new ScenarioEvent("BeginFinalBattle");
            // Vixen steps forward N for 0.25f and then idles facing N, the same Walk and Idle
            // pairing Sidekick uses below.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.25f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Your time has come, Rune Lord!"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "The Runic Magia is for everyone!  You can't just come here and take it!"));
            // blackmage turns NE, E, SE and then S. The first three turns pass .2f and the last
            // passes 0f.
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.NE, .2f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.E, .2f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, .2f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Oh, is that so?"));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.25f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Yeah, that is so!"));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "You just don't understand, do you?"));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "The Runes were never meant for the likes of you."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Runic Magia is the power to shape the world.  It is the source of all creation and destruction."));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "This sort of power should only be used by a chosen few."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.SE, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "What could you possibly accomplish with this power?"));
            // Delays of .5f separate blackmage's turn to SE, the turn to SW and the return to S.
            scenarioEvent.AddEntry(new DelayEventEntry(.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.SW, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Or you?"));
            scenarioEvent.AddEntry(new DelayEventEntry(.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("blackmage", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "Runic Magia is not meant for fools like you."));
            scenarioEvent.AddEntry(new DelayEventEntry(1f));
            // Hero steps N with the same Walk then Idle pairing used above, before speaking.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.N, 0.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I'm sick of this."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Listen, if there's one thing I can't stand, it's not getting paid."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Now, you Rune Lords have welshed on the biggest payoff in my career and I'm not about to let that go."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "So, are we going to do this or what?"));
            scenarioEvent.AddEntry(new DialogEventEntry("blackmage", "As you wish."));
            // MorphToBeastEvent on blackmage with 3f is the last step before the battle entries.
            scenarioEvent.AddEntry(new MorphToBeastEvent("blackmage", 3f));
            // The string FinalBattle must match the encounter name given in AddEncounters.
            scenarioEvent.AddEntry(new QueueBattleEvent("FinalBattle"));
            // QueueEvent names FinalBattleOver, the event defined next. It is appended after
            // QueueBattleEvent, so the battle entry comes first in the list.
            scenarioEvent.AddEntry(new QueueEvent("FinalBattleOver"));
            events.Add(scenarioEvent);

            // FinalBattleOver puts blackmage and spiceLordCollider on the kill list. It then
            // repeats the fill and effect entries for all four statues, all with 0f, in the order
            // matterhorn, cyprus, denali, fiji.
            scenarioEvent = new ScenarioEvent("FinalBattleOver");
            scenarioEvent.AddEntry(new AddToKillListEvent("blackmage"));
            scenarioEvent.AddEntry(new AddToKillListEvent("spiceLordCollider"));
            scenarioEvent.AddEntry(new KillBlinkEvent("matterhornStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("matterhornStatueFill2", 0f));
            scenarioEvent.AddEntry(new StopEffectEvent("matterhornEffect"));
            scenarioEvent.AddEntry(new KillBlinkEvent("cyprusStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("cyprusStatueFill2", 0f));
            scenarioEvent.AddEntry(new StopEffectEvent("cyprusEffect"));
            scenarioEvent.AddEntry(new KillBlinkEvent("denaliStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("denaliStatueFill2", 0f));
            scenarioEvent.AddEntry(new StopEffectEvent("denaliEffect"));
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill", 0f));
            scenarioEvent.AddEntry(new KillBlinkEvent("fijiStatueFill2", 0f));
            scenarioEvent.AddEntry(new StopEffectEvent("fijiEffect"));
            // WorldMusic is started before the closing dialog; the TitleMusic entry further down
            // replaces it.
            scenarioEvent.AddEntry(new PlayMusicEvent(SoundDefs.WorldMusic));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "We did it!"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "We defeated Rune Lord Maximus."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 2f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Thank you.  I couldn't have done this without you."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "It was our pleasure!  We're always up for helping a damsel in distress."));
            scenarioEvent.AddEntry(new DelayEventEntry(1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Damsel in distress?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "I wasn't the one working for the Rune Lords."));
            // This delay passes 1, where the other delays in this event pass float literals.
            scenarioEvent.AddEntry(new DelayEventEntry(1));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Oh!  I don't mean to imply that you're helpless or anything.  I just meant..."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I think he means to say, 'thank you too.'"));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I'm just glad it's all over."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "But is it really over?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Won't there always be people greedy enough to try and take all the power of the Runic Magia for themselves?"));
            scenarioEvent.AddEntry(new DelayEventEntry(1f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.W, 0f));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Then I guess we'll just have to be there to stop them!"));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.E, 3f));
            // This is the second PlayMusicEvent in FinalBattleOver, switching to
            // SoundDefs.TitleMusic.
            scenarioEvent.AddEntry(new PlayMusicEvent(SoundDefs.TitleMusic));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "You're right."));
            scenarioEvent.AddEntry(new DelayEventEntry(1.5f));
            // Hero walks S with 0f while Vixen and Sidekick turn S, with Sidekick's turn carrying
            // 2.5f. Vixen and Sidekick then walk S, and all three end idle facing S.
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 2.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 0.5f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Walk, FieldCharacterDirection.S, 1f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Vixen", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0f));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Sidekick", CharacterMoveEventType.Idle, FieldCharacterDirection.S, 0f));
            // The rest of the event is dialog with one Hero turn back to N, leading up to the
            // final clear entry.
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Where are you going?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Where else?  If there are other Rune Lords out there, I'm going to get them."));
            scenarioEvent.AddEntry(new CharacterMoveEvent("Hero", CharacterMoveEventType.Idle, FieldCharacterDirection.N, 1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I still haven't collected the money they owe me."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Are you serious?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "I never joke about money."));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "So, back on the road again, boss?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "You bet."));
            scenarioEvent.AddEntry(new DelayEventEntry(1f));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "Then I'm going too."));
            scenarioEvent.AddEntry(new DialogEventEntry("Vixen", "If you're going after them, I want in."));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Alright then.  What are you waiting for?"));
            scenarioEvent.AddEntry(new DialogEventEntry("Hero", "Let's move out!"));
            scenarioEvent.AddEntry(new DialogEventEntry("Sidekick", "Road trip!"));
            // ClearScenarioEvent(true) is the last entry of the last event; nothing is appended
            // after it.
            scenarioEvent.AddEntry(new ClearScenarioEvent(true));
            events.Add(scenarioEvent);

            // The list is assigned once, after all eight events have been added to it.
            scenarioData.Events = events;
        }
    }
}
