/*
 * Runs the scenario events of ScenarioInfoSystem on a simulated field and checks the dialog text,
 * music, party, world flags and scene objects each event leaves behind. The static Field class
 * builds that field. Setup clears the last test's state, starts an idle scene, resets world and
 * party, initializes the chosen location's scenario and adds the party as sprites. Run starts an
 * event and steps it with A held until it ends, recording each new dialog line and music change
 * into the shared Texts and Music lists, which it clears first. Each test coroutine begins with
 * Setup and ends with Cleanup because all of this state is static. An event already queued is
 * started with CheckEventQueue before Run(null).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ExtensionLib.GameScene;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.ScenarioEvents;
using StarterGame2D.Sound;
using StarterGame2D.WorldInfo;
using Xunit;

namespace StarterGame2D.Tests
{
    public class ScenarioEventTests
    {
        [Fact]
        public void InitializeFromLocationLoadsEachScenariosEventsAndQueuesItsIntro()
        {
            GameHost.Run(LoadsEachScenario());
        }

        [Fact]
        public void CyprusIntroAndStatuesDrainOnlyForRunesFoundAndGrantTheMissingRune()
        {
            GameHost.Run(CyprusStatues());
        }

        [Fact]
        public void CyprusFinaleLinesUpThePartyGoesToTheBattleAndClearsTheGame()
        {
            GameHost.Run(CyprusFinale());
        }

        [Fact]
        public void DenaliCenterSpawnsTheRuneLordAddsFreyaUnlocksTheTempleAndClears()
        {
            GameHost.Run(DenaliCenter());
        }

        [Fact]
        public void FijiIslandReturnRemovesBeatenGoblinsAndAQueuedEventWaitsForItsBattle()
        {
            GameHost.Run(FijiIslandReturn());
        }

        private IEnumerator LoadsEachScenario()
        {
            // With Unidentified, Setup skips InitializeFromLocation and adds no party, so the loop
            // below starts from a bare field.
            yield return Field.Setup(WorldLocation.Unidentified);
            // Covers each location whose value lies from FijiIsland up to but not including MAX,
            // initializing one after another with no Cleanup in between.
            for (WorldLocation location = WorldLocation.FijiIsland; location < WorldLocation.MAX; location++)
            {
                ScenarioData scenario = EntityDatabase.GetScenario(location);
                // Each call must replace the previous scenario's map name and events, which the
                // assertions below check.
                ScenarioInfoSystem.InitializeFromLocation(location);
                Assert.Equal(scenario.FieldMap, ScenarioInfoSystem.ScenarioMapName);
                foreach (ScenarioEvent evt in scenario.Events)
                {
                    // Assert.Same demands the very ScenarioEvent object held by EntityDatabase,
                    // not an equal copy.
                    Assert.Same(evt, ScenarioInfoSystem.GetEvent(evt.Name));
                }
                // ChallengeFinalBoss must be found for CyprusTemple and nowhere else, so events of
                // a previously loaded scenario may not linger after reinitializing.
                Assert.Equal(location == WorldLocation.CyprusTemple, ScenarioInfoSystem.GetEvent("ChallengeFinalBoss") != null);

                // the field starts the intro it finds queued
                Assert.True(ScenarioInfoSystem.IsEventQueued());
                // CheckEventQueue turns the queued intro into the active event and empties the
                // queue, as the next assertion shows.
                ScenarioInfoSystem.CheckEventQueue();
                Assert.True(ScenarioInfoSystem.IsEventActive() && !ScenarioInfoSystem.IsEventQueued());
            }
            yield return Field.Cleanup();
        }

        private IEnumerator CyprusStatues()
        {
            // Freya and Jack speak in the intro, so the party of three is set up before the temple
            // objects are added.
            yield return Field.Setup(WorldLocation.CyprusTemple, CreatureTypes.Hero, CreatureTypes.Sidekick, CreatureTypes.Vixen);
            // Only the Fiji rune is owned, so the intro should drain only the Fiji statue pair.
            PartyInfoSystem.AddPartySpice(SpiceTypes.Fiji);
            // Temple comes after Setup because Setup's Cleanup deletes everything in _made; the
            // statues must exist before the queued intro starts.
            Field.Temple();

            // first visit: only the statue of the rune found is drained, then the intro plays
            ScenarioInfoSystem.CheckEventQueue();
            yield return Field.Run(null);
            // Drained means the fill sprite is no longer visible; both fills of the rune pair must
            // go.
            Assert.True(Field.Drained("fijiStatueFill") && Field.Drained("fijiStatueFill2"));
            Assert.False(Field.Drained("denaliStatueFill") || Field.Drained("cyprusStatueFill2"));
            // Temple started every effect, so only the Fiji effect is expected to stop while
            // Denali's keeps playing.
            Assert.False(Field.Playing("fijiEffect"));
            Assert.True(Field.Playing("denaliEffect"));
            Assert.Equal("Freya:   No...", Field.Texts[0]);
            Assert.Contains("Jack:   Don't give up hope yet.", Field.Texts);
            Assert.Equal("Freya:   I'm ready.  Let's go.", Field.Texts[Field.Texts.Count - 1]);
            // The intro marks FourthEventClear as found once it finishes.
            Assert.True(WorldInfoSystem.IsFound(QuestItemTypes.FourthEventClear));

            // the intro is not played again, nor a statue already drained
            yield return Field.Run("Intro01");
            Assert.Empty(Field.Texts);
            yield return Field.Run("FijiSpice");
            Assert.Empty(Field.Texts);

            // The Cyprus rune is not yet owned, so its statue event still runs, grants the rune
            // and drains the pair.
            yield return Field.Run("CyprusSpice");
            Assert.Equal(new[] { "You place your hands on the statue and close yours eyes.",
                "The power of Runic Magia flows from the statue into your hands.", "You got the Runic Magia of Vallie!" }, Field.Texts);
            Assert.True(Field.Drained("cyprusStatueFill") && Field.Drained("cyprusStatueFill2"));
            Assert.False(Field.Playing("cyprusEffect"));
            Assert.Contains(EntityDatabase.GetSpice(SpiceTypes.Cyprus), PartyInfoSystem.PartySpice);
            yield return Field.Cleanup();
        }

        private IEnumerator CyprusFinale()
        {
            yield return Field.Setup(WorldLocation.CyprusTemple, CreatureTypes.Hero, CreatureTypes.Sidekick, CreatureTypes.Vixen);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Fiji);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Denali);
            PartyInfoSystem.AddPartySpice(SpiceTypes.Cyprus);
            Field.Temple();
            // The lord component carries the size and animation the morph must apply; the
            // assertions below compare the mage sprite against these same objects.
            SpiceLordComponent lord = new SpiceLordComponent();
            lord.TargetSize = new Vector2(256, 256);
            lord.MorphToBeastAnimation = new T2DAnimationData();
            // Both the mage and its collider sit at (0, -400); after the battle both must be
            // unregistered.
            T2DAnimatedSprite mage = Field.Add("blackmage", CreatureTypes.SpiceLord2, 0, -400, lord);
            T2DAnimatedSprite collider = Field.Add("spiceLordCollider", CreatureTypes.SpiceLord2, 0, -400);
            FieldCharacterComponent hero = ScenarioInfoSystem.GetCharacter("Hero");
            T2DSceneObject sidekick = ScenarioInfoSystem.GetCharacter("Sidekick").SceneObject;
            T2DSceneObject vixen = ScenarioInfoSystem.GetCharacter("Vixen").SceneObject;
            // Emptying the queue drops the intro that InitializeFromLocation queued, so the finale
            // can be started directly.
            ScenarioInfoSystem.QueueEvent(""); // the intro has played

            // three runes: the party lines up beside the hero, walks south, faces north, and is told to come back
            yield return Field.Run("ChallengeFinalBoss");
            // Sidekick ends 80 to the right of the hero and Vixen 80 to the left, on the hero's
            // row within 1 unit.
            Assert.Equal(hero.SceneObject.Position.X + 80, sidekick.Position.X);
            Assert.Equal(hero.SceneObject.Position.X - 80, vixen.Position.X);
            Assert.InRange(vixen.Position.Y - hero.SceneObject.Position.Y, -1, 1);
            // The hero starts at (0, 0), so a Y above 30 shows the walk happened; zero velocity
            // shows it stopped.
            Assert.True(hero.SceneObject.Position.Y > 30);
            Assert.Equal(Vector2.Zero, hero.SceneObject.Physics.Velocity);
            Assert.Equal(FieldCharacterDirection.N, hero.CurrentDirection);
            Assert.Equal(FieldCharacterDirection.E, ScenarioInfoSystem.GetCharacter("Vixen").CurrentDirection);
            Assert.Equal(new[] { "Freya:   His aura is too strong.  We need more powerful Runic Magia in order to challenge him.",
                "Freya:   Maybe some of the Runic Magia here has yet to be drained..." }, Field.Texts);
            // With only three runes the event ends without queuing the battle's prelude.
            Assert.False(ScenarioInfoSystem.IsEventQueued());

            // four runes: the event goes to the battle's prelude, which ends with the morph and the queued battle
            PartyInfoSystem.AddPartySpice(SpiceTypes.Matterhorn);
            yield return Field.Run("ChallengeFinalBoss");
            // No dialog shows during this run; the prelude is only queued, and CheckEventQueue
            // starts it.
            Assert.Empty(Field.Texts);
            ScenarioInfoSystem.CheckEventQueue();
            yield return Field.Run(null);
            Assert.Equal("Freya:   Your time has come, Rune Lord!", Field.Texts[0]);
            Assert.Equal("Rune Lord Maximus:   As you wish.", Field.Texts[Field.Texts.Count - 1]);
            // The morph gives the mage the lord's TargetSize (256 by 256) and its
            // MorphToBeastAnimation object.
            Assert.Equal(lord.TargetSize, mage.Size);
            Assert.Same(lord.MorphToBeastAnimation, mage.AnimationData);
            // A battle is pending and an after-battle event waits in the queue.
            Assert.True(ScenarioInfoSystem.IsTimeForBattle() && ScenarioInfoSystem.IsEventQueued());

            // back from the battle: the lord goes, the statues drain, the music changes, the game is cleared
            ScenarioInfoSystem.ResetBattleStatus();
            ScenarioInfoSystem.CheckEventQueue();
            yield return Field.Run(null);
            Assert.False(mage.IsRegistered || collider.IsRegistered);
            foreach (string rune in Field.Runes)
            {
                Assert.True(Field.Drained(rune + "StatueFill") && Field.Drained(rune + "StatueFill2"));
                Assert.False(Field.Playing(rune + "Effect"));
            }
            // Music starts with the field music Setup played, then lists each change in order,
            // ending with the clear music.
            Assert.Equal(new[] { SoundDefs.CyprusFieldMusic, SoundDefs.WorldMusic, SoundDefs.TitleMusic, SoundDefs.ScenarioClearMusic }, Field.Music);
            Assert.Equal("Denny:   We did it!", Field.Texts[0]);
            Assert.Equal("FINAL SCENARIO CLEARED!", Field.Texts[Field.Texts.Count - 1]);
            // The game is cleared only when CyprusTemple is marked cleared and the scenario asks
            // to exit.
            Assert.True(WorldInfoSystem.IsCleared(WorldLocation.CyprusTemple) && ScenarioInfoSystem.IsTimeToExit());
            yield return Field.Cleanup();
        }

        private IEnumerator DenaliCenter()
        {
            yield return Field.Setup(WorldLocation.DenaliCenter, CreatureTypes.Hero, CreatureTypes.Sidekick);
            // Fiji statue fills are placed as blinking field characters for the event to act on.
            Field.Add("fijiStatueFill", CreatureTypes.Hero, 300, -300, new BlinkingComponent());
            Field.Add("fijiStatueFill2", CreatureTypes.Hero, 300, -300, new BlinkingComponent());
            SpiceLordComponent lord = new SpiceLordComponent();
            lord.TargetSize = new Vector2(256, 256);
            // The template carries the name override "Fixer", which appears as the speaker in the
            // dialog checked below.
            Field.Template("blackmageTemplate", CreatureTypes.SpiceLord1, "Fixer", lord);
            Field.Template("burraTempTemplate", CreatureTypes.EnemyVixen, "");
            // Freya starts at 0 experience and the first party member at 500; joining is expected
            // to give her the same 500.
            HeroData freya = (HeroData)EntityDatabase.GetCreature(CreatureTypes.Vixen);
            PartyInfoSystem.PartyMembers[0].ExperiencePoints = 500;
            freya.ExperiencePoints = 0;
            // The camera position is taken before the event; the lord is expected to spawn 600
            // above it, at camera + (0, -600).
            Vector2 camera = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>()[0].Position;
            Vector2? spawned = null;

            // The callback runs after every step and keeps the mage's position on the first step
            // it is listed, before it moves.
            yield return Field.Run("TheOldeSpice", () =>
            {
                FieldCharacterComponent mage = ScenarioInfoSystem.GetCharacter("blackmage");
                if (spawned == null && mage != null)
                {
                    spawned = mage.SceneObject.Position;
                }
            });
            Assert.Equal(camera + new Vector2(0, -600), spawned);
            Assert.Equal("Jack:   The Runic Magia of Delena.", Field.Texts[0]);
            Assert.Contains("Fixer:   Good.  Good!", Field.Texts);
            Assert.Contains("Mysterious Woman:   Not so fast, Rune Lord!", Field.Texts);
            // Freya joins last, after Jack and Denny, in the party list.
            Assert.Equal(new[] { "Jack", "Denny", "Freya" }, PartyInfoSystem.PartyMembers.ConvertAll(m => m.HeroName));
            Assert.Same(EntityDatabase.GetSpice(SpiceTypes.PureSportPlus), freya.EquippedSpice);
            Assert.Equal(500, freya.ExperiencePoints);
            Assert.True(ScenarioInfoSystem.IsTimeForBattle() && ScenarioInfoSystem.IsEventQueued());

            // back from the battle the field holds Freya too
            ScenarioInfoSystem.ResetBattleStatus();
            // Named "Vixen" as Setup would name it, so the after-battle event can find Freya on
            // the field.
            Field.Add("Vixen", CreatureTypes.Vixen, -80, 0);
            ScenarioInfoSystem.CheckEventQueue();
            yield return Field.Run(null);
            // GetRange takes the last two recorded lines, the join notice and the clear banner.
            Assert.Equal(new[] { "Freya joined your party!", "SCENARIO CLEARED!" }, Field.Texts.GetRange(Field.Texts.Count - 2, 2));
            Assert.True(WorldInfoSystem.IsUnlocked(WorldLocation.CyprusTemple) && WorldInfoSystem.IsCleared(WorldLocation.DenaliCenter));
            Assert.True(ScenarioInfoSystem.IsTimeToExit());

            // once cleared the statue event is skipped
            yield return Field.Run("TheOldeSpice");
            Assert.Empty(Field.Texts);
            yield return Field.Cleanup();
        }

        private IEnumerator FijiIslandReturn()
        {
            yield return Field.Setup(WorldLocation.FijiIsland, CreatureTypes.Hero, CreatureTypes.Sidekick);
            // First event cleared and goblin poetry found: a return visit after the poetry goblin
            // was beaten.
            WorldInfoSystem.SetFound(QuestItemTypes.FirstEventClear);
            WorldInfoSystem.SetFound(QuestItemTypes.GoblinPoetry);
            T2DAnimatedSprite poet = Field.Add("poetryGoblin2", CreatureTypes.Goblin, 0, -300);
            T2DAnimatedSprite painter = Field.Add("pictureGoblin2", CreatureTypes.Goblin, 100, -300);

            // The queued intro removes the poetry goblin, leaves the picture goblin visible and
            // shows no text.
            ScenarioInfoSystem.CheckEventQueue();
            yield return Field.Run(null);
            Assert.False(poet.IsRegistered);
            Assert.True(painter.IsRegistered && painter.Visible);
            Assert.Empty(Field.Texts);

            yield return Field.Run("PictureBattleStart");
            Assert.True(ScenarioInfoSystem.IsTimeForBattle());
            // While a battle is pending, CheckEventQueue leaves the queued event inactive.
            ScenarioInfoSystem.CheckEventQueue();
            Assert.False(ScenarioInfoSystem.IsEventActive());

            // After the flag is cleared, the queued event runs, removes the painter and grants the
            // picture scrolls.
            ScenarioInfoSystem.ResetBattleStatus();
            ScenarioInfoSystem.CheckEventQueue();
            yield return Field.Run(null);
            Assert.False(painter.IsRegistered);
            Assert.Equal(new[] { "You got Suggestive Goblin Picture Scrolls!", "Denny:   Ooh, pictures!" }, Field.Texts.GetRange(Field.Texts.Count - 2, 2));
            Assert.True(WorldInfoSystem.IsFound(QuestItemTypes.GoblinPicture));
            yield return Field.Cleanup();
        }
    }

    /// <summary>
    /// What a field level holds for the events (party, statues, effects, templates); events run through
    /// ScenarioInfoSystem at 60 updates a frame, the player holding A, the texts and music recorded.
    /// </summary>
    public static class Field
    {
        /// <summary>
        /// Rune prefixes used by Temple to name the statue fills and effects, and by the finale's
        /// loop over them.
        /// </summary>
        public static readonly string[] Runes = { "fiji", "denali", "cyprus", "matterhorn" };
        /// <summary>
        /// Each distinct dialog line in the order shown; a line shown over many steps is recorded
        /// once. Run clears it.
        /// </summary>
        public static readonly List<string> Texts = new List<string>();
        /// <summary>
        /// The last-music value after each step, with consecutive repeats collapsed, so the list
        /// holds the changes; its first entry is what was playing when Run began.
        /// </summary>
        public static readonly List<SoundDefs> Music = new List<SoundDefs>();
        /// <summary>
        /// Every sprite from _Make and every effect from Temple; Cleanup deletes them and Drained
        /// looks names up here.
        /// </summary>
        private static readonly List<TorqueObject> _made = new List<TorqueObject>();

        /// <summary>
        /// Cleanup comes first to end the previous test's events and objects; the location must be
        /// chosen before the scenario is initialized from it.
        /// </summary>
        public static IEnumerator Setup(WorldLocation location, params CreatureTypes[] party)
        {
            yield return Cleanup();
            yield return GameHost.StartScene(new IdleScene());
            WorldInfoSystem.Reset();
            WorldInfoSystem.SetChosenWorldLocation(location);
            PartyInfoSystem.ResetParty();
            if (location != WorldLocation.Unidentified)
            {
                ScenarioInfoSystem.InitializeFromLocation(location);
                // Plays the scenario's field music, which becomes Music's first entry in the next
                // Run.
                SoundSystem.Play(ScenarioInfoSystem.FieldMusic);
            }
            for (int i = 0; i < party.Length; i++)
            {
                PartyInfoSystem.AddPartyMember(party[i]);
                // Member i goes to (300 i, 300 i): the first at (0, 0), the second at (300, 300).
                // Each is named by its enum name, such as "Hero", which GetCharacter uses, and
                // only the first gets player control.
                Add(party[i].ToString(), party[i], 300 * i, 300 * i, i == 0 ? new PlayerFieldControlComponent() : null);
            }
        }

        public static IEnumerator Cleanup()
        {
            // Closes the status screen, then clears the current event, queue, battle and exit
            // flags and the character list, so the next Setup starts from none of them.
            if (StatusScreenSystem.IsActive())
            {
                StatusScreenSystem.CloseStatusScreen();
            }
            ScenarioInfoSystem.CancelCurrentEvent();
            ScenarioInfoSystem.QueueEvent("");
            ScenarioInfoSystem.ResetBattleStatus();
            ScenarioInfoSystem.ClearExitStatus();
            ScenarioInfoSystem.ClearCharacterList();
            foreach (T2DSceneObject obj in TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>())
            {
                // Deletes what Field made, templates included, plus any other non-template object
                // carrying a FieldCharacterComponent.
                if (_made.Contains(obj) || (!obj.IsTemplate && obj.Components.FindComponent<FieldCharacterComponent>() != null))
                {
                    obj.MarkForDelete = true;
                }
            }
            _made.Clear();
            // Yields one frame after marking the objects for delete.
            yield return null;
        }

        /// <summary>A field character, registered (so listed by ScenarioInfoSystem).</summary>
        public static T2DAnimatedSprite Add(string id, CreatureTypes type, float x, float y, TorqueComponent more = null)
        {
            // The components go on before Register, so the character is listed by
            // ScenarioInfoSystem as soon as it is registered.
            T2DAnimatedSprite sprite = _Make(id, type, "", more);
            sprite.Name = id;
            sprite.Position = new Vector2(x, y);
            TorqueObjectDatabase.Instance.Register(sprite);
            return sprite;
        }

        public static void Template(string name, CreatureTypes type, string nameOverride, TorqueComponent more = null)
        {
            // Template sprites get an empty ID and no position; events spawn from them by name,
            // and IsTemplate keeps Cleanup's component check from matching them.
            T2DAnimatedSprite sprite = _Make("", type, nameOverride, more);
            sprite.Name = name;
            sprite.IsTemplate = true;
            TorqueObjectDatabase.Instance.Register(sprite);
        }

        /// <summary>The Cyprus temple's blinking statue fills and rune effects.</summary>
        public static void Temple()
        {
            // For each of the four runes: two blinking fills at (0, -300) and a registered
            // particle effect started at once.
            foreach (string rune in Runes)
            {
                Add(rune + "StatueFill", CreatureTypes.Hero, 0, -300, new BlinkingComponent());
                Add(rune + "StatueFill2", CreatureTypes.Hero, 0, -300, new BlinkingComponent());
                T2DParticleEffect effect = new T2DParticleEffect();
                effect.Name = rune + "Effect";
                TorqueObjectDatabase.Instance.Register(effect);
                effect.PlayEffect(false);
                // Effects are not made by _Make, so they are added to _made here for Cleanup to
                // delete.
                _made.Add(effect);
            }
        }

        public static bool Drained(string statue)
        {
            // Looks the name up in _made only; a name not made here gives null, and reading
            // Visible on it throws.
            return !((T2DSceneObject)_made.Find(o => o.Name == statue)).Visible;
        }

        public static bool Playing(string effect)
        {
            // Looks the effect up by name in the object database.
            return TorqueObjectDatabase.Instance.FindObject<T2DParticleEffect>(effect).IsEffectPlaying;
        }

        /// <summary>Starts the event (null: the one started already) and runs it to its end, then 1.5 s more.</summary>
        public static IEnumerator Run(string eventName, Action each = null)
        {
            // Both lists are cleared first, so each Run's assertions see only that run's text and
            // music.
            Texts.Clear();
            Music.Clear();
            if (eventName != null)
            {
                ScenarioInfoSystem.StartEvent(eventName);
            }
            // The condition is tested before the first step, so an event that never became active
            // runs no steps.
            for (int frame = 1; ScenarioInfoSystem.IsEventActive(); frame++)
            {
                _Step(true);
                if (each != null)
                {
                    each();
                }
                // Sixty steps make one host frame.
                if (frame % 60 == 0)
                {
                    yield return null;
                }
                // 60 × 600 = 36000 steps is the limit before the event is reported as never
                // ending.
                if (frame > 60 * 600)
                {
                    throw new TimeoutException(eventName + " did not end");
                }
            }
            // Then 90 more steps without A, the 1.5 s of the summary, let what the event started
            // settle.
            for (int frame = 0; frame < 90; frame++)
            {
                _Step(false);
            }
            yield return null;
        }

        /// <summary>The text of the dialog of this type, null when it is closed.</summary>
        public static string DialogText(DialogTypes type)
        {
            // Reads DialogSystem's private static _dialogs array at the type's index; an empty
            // slot or a closed dialog gives null.
            object dialog = ((Array)typeof(DialogSystem).GetField("_dialogs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetValue((int)type);
            if (dialog == null || DialogSystem.IsDialogClosed(type))
            {
                return null;
            }
            // Otherwise the text comes from the dialog's public TextComponent field.
            return ((SpriteFontComponent)dialog.GetType().GetField("TextComponent").GetValue(dialog)).Text;
        }

        private static void _Step(bool pressA)
        {
            // Each step advances ScenarioInfoSystem by GameHost.FrameTime, then ticks the host
            // with A held (the three-argument MoveOf) or released.
            ScenarioInfoSystem.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(GameHost.FrameTime)));
            GameHost.Tick(pressA ? GameHost.MoveOf(0, 0, 0) : GameHost.MoveOf(0, 0));
            string text = DialogText(DialogTypes.StandardText);
            // A line is added only when it differs from the last one, so two identical lines in a
            // row are recorded once.
            if (text != null && (Texts.Count == 0 || Texts[Texts.Count - 1] != text))
            {
                Texts.Add(text);
            }
            // Reads SoundSystem's private static _lastMusic after each step.
            SoundDefs music = (SoundDefs)typeof(SoundSystem).GetField("_lastMusic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (Music.Count == 0 || Music[Music.Count - 1] != music)
            {
                Music.Add(music);
            }
        }

        private static T2DAnimatedSprite _Make(string id, CreatureTypes type, string nameOverride, TorqueComponent more)
        {
            // A 64 by 64 sprite with a field character walking at 60 and an optional extra
            // component. It is kept in _made but not registered, since callers name it and
            // register it.
            T2DAnimatedSprite sprite = new T2DAnimatedSprite();
            sprite.Size = new Vector2(64, 64);
            FieldCharacterComponent character = new FieldCharacterComponent();
            character.ID = id;
            character.CreatureType = type;
            character.NameOverride = nameOverride;
            character.WalkSpeed = 60;
            sprite.Components.AddComponent(character);
            if (more != null)
            {
                sprite.Components.AddComponent(more);
            }
            _made.Add(sprite);
            return sprite;
        }
    }
}
