/*
 * Drives field scenarios of the game through GameHost. StartField registers the heroes' field
 * templates, resets world, party and scenario state for a location, pushes a ScenarioScene and
 * waits until no event is active or queued. Movement comes from Walk, which ticks the process list
 * directly with a stick move, so one call advances objects by whole 1/60 s ticks within a single
 * coroutine step. Collisions come from Collide, which calls the game's delegates by hand. RunField
 * wraps every test so that EndField runs even after a failure, and each test starts from an idle
 * scene.
 */
using System.Collections;
using ExtensionLib.GameScene;
using ExtensionLib.Utilities;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using StarterGame2D.Combat;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.Scenes;
using StarterGame2D.WorldInfo;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// Field scenarios: ScenarioScene with the party's field characters cloned from the templates the levels hold.
    /// Collisions are not detected by the engine stand-in: the tests call the game's collision delegates.
    /// </summary>
    public class FieldTests
    {
        /// <summary>
        /// Copied into both templates' WalkSpeed; the tests derive distances from it: 120 px a
        /// second is 2 px a tick.
        /// </summary>
        private const float WalkSpeed = 120.0f;

        [Fact]
        public void PartySpawnsAndFollowsTheHeroWhoWalksAndFaces()
        {
            RunField(WalkSteps());
        }

        private IEnumerator WalkSteps()
        {
            yield return StartField(WorldLocation.FijiIsland, QuestItemTypes.FirstEventClear);
            Vector2 start = EntityDatabase.GetScenario(WorldLocation.FijiIsland).StartPosition;
            T2DSceneCamera camera = TorqueObjectDatabase.Instance.FindObject<T2DSceneCamera>("Camera");
            FieldCharacterComponent hero = Character(EntityDatabase.HERO_ID);
            FieldCharacterComponent follower = Character(EntityDatabase.SIDEKICK_ID);
            Assert.Equal(start, hero.SceneObject.Position);
            // The follower is placed 40 px east of the start position, not on top of the hero.
            Assert.Equal(start + new Vector2(40, 0), follower.SceneObject.Position);
            Assert.Equal(start, camera.Position);

            // a stick inside the dead zone does not move the hero
            Walk(0.2f, 0.2f, 5);
            Assert.Equal(FieldCharacterState.Idle, hero.CurrentState);
            Assert.Equal(start, hero.SceneObject.Position);

            // up the stick: north, which is up the screen
            Walk(0, 1, 30);
            Assert.Equal(FieldCharacterState.Walking, hero.CurrentState);
            Assert.Equal(FieldCharacterDirection.N, hero.CurrentDirection);
            // 30 ticks at 2 px make 60 px, and north subtracts from Y, so the hero stands 60 px
            // above the start.
            Near(start - new Vector2(0, WalkSpeed * 0.5f), hero.SceneObject.Position);
            // LastPlayerPosition trails the hero by one tick's 2 px of movement.
            Near(hero.SceneObject.Position + new Vector2(0, WalkSpeed / 60), ScenarioInfoSystem.LastPlayerPosition);
            // A single tick with the stick up and to the left is enough to turn the hero NW.
            Walk(-1, 1, 1);
            Assert.Equal(FieldCharacterDirection.NW, hero.CurrentDirection);

            // the follower walks after the hero, then stops near it facing as the hero does
            Walk(0, 1, 60);
            // After 60 more ticks north the follower is still walking; Until then gives it up to
            // 300 frames to stop.
            Assert.Equal(FieldCharacterState.Walking, follower.CurrentState);
            yield return GameHost.Until(() => follower.CurrentState == FieldCharacterState.Idle, 300, "follower arrival");
            // The template sets FollowDistance to 60, and the check accepts any distance up to 80.
            Assert.InRange(Vector2.Distance(hero.SceneObject.Position, follower.SceneObject.Position), 0, 80);
            Assert.Equal(hero.CurrentDirection, follower.CurrentDirection);
            // The camera sits on the hero's position, so it has followed the whole walk.
            Assert.Equal(hero.SceneObject.Position, camera.Position);

            // an obstruction of the level (its blocking is the engine's collision) sets its top part at its place,
            // on its layer plus the offset
            T2DStaticSprite top = GameHost.Sprite("treeTop", new Vector2(64, 64));
            // The top piece is a template, so the obstruction places a clone of it, not the object
            // itself.
            top.IsTemplate = true;
            T2DStaticSprite tree = GameHost.Sprite("tree", new Vector2(64, 128));
            tree.Position = new Vector2(300, 500);
            tree.Layer = 10;
            FieldObstructionComponent obstruction = new FieldObstructionComponent();
            obstruction.TopObjectTemplate = top;
            obstruction.TopObjectLayerOffset = -5;
            tree.Components.AddComponent(obstruction);
            // The template is registered before the tree, so it already exists when the tree's
            // component registers and places the top.
            TorqueObjectDatabase.Instance.Register(top);
            TorqueObjectDatabase.Instance.Register(tree);
            // The template and its clone are both named treeTop; FindLast takes the last match,
            // and the IsTemplate check confirms that it is the clone.
            T2DSceneObject placed = TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>().FindLast(o => o.Name == "treeTop");
            Assert.False(placed.IsTemplate);
            Assert.Equal(tree.Position, placed.Position);
            // Layer 10 plus the offset of -5 gives 5.
            Assert.Equal(5, placed.Layer);
            // Deletes the template, the tree and the clone so the scene is left as StartField made
            // it.
            top.MarkForDelete = tree.MarkForDelete = placed.MarkForDelete = true;
        }

        [Fact]
        public void StepsBringRandomBattlesAfterWhichThePartyRespawnsWhereItWas()
        {
            RunField(BattleSteps());
        }

        private IEnumerator BattleSteps()
        {
            yield return StartField(WorldLocation.FijiIsland, QuestItemTypes.FirstEventClear);
            // Kept to check that the battle is pushed over this same scene and that the scenario
            // comes back to it.
            ScenarioScene scene = (ScenarioScene)GameHost.Top;
            // The hero's object before the battle; after the respawn it must be unregistered and
            // replaced by a new object.
            T2DSceneObject oldHero = Character(EntityDatabase.HERO_ID).SceneObject;
            // A fixed seed makes the battle roll repeatable, and a chance of 100 turns on the
            // random battles that SetupField set to 0.
            RandomNumber.Seed(11);
            ScenarioInfoSystem.RandomBattleChance = 100;

            // no battle before a whole step; a step brings one (once any cooldown of an earlier battle is over)
            Walk(1, 0, 10);
            // 10 ticks make 20 px, less than a whole step, so no battle is due yet.
            Assert.False(ScenarioInfoSystem.IsTimeForBattle());
            // Walks east for at most 200 ticks, or 400 px, until the first battle comes due.
            WalkUntilBattle(200);

            // The battle scene must be on top within 5 frames of the battle coming due.
            yield return GameHost.Until(() => GameHost.Top is BattleScene, 5, "battle");
            Assert.Same(scene, GameHost.Scenes[GameHost.Scenes.Count - 2]);
            Vector2 last = ScenarioInfoSystem.LastPlayerPosition;
            ScenarioData fiji = EntityDatabase.GetScenario(WorldLocation.FijiIsland);
            // The saved position is more than 10 px east of the start, so it was taken during the
            // walk and not at spawn.
            Assert.True(last.X > fiji.StartPosition.X + 10);
            Assert.Equal(fiji.BattleMap, CombatEngine.BattleGroundPath);
            Assert.InRange(CombatEngine.MonsterCombatants.Count, 2, 4);
            Assert.True(CombatEngine.RetreatIsPossible);

            // the battle ends (popped before it runs: it needs the battle levels' avatars); the scenario starts
            // again with the party where the player last stood
            GameHost.Stack.Pop();
            // Waits up to 600 frames for GetCharacter to return a hero again; one more frame
            // passes before the checks.
            yield return GameHost.Until(() => Character(EntityDatabase.HERO_ID) != null, 600, "respawn");
            yield return null;
            Assert.False(oldHero.IsRegistered);
            Assert.Same(scene, GameHost.Top);
            // The new hero stands at the saved position, with the follower 40 px east of it, as at
            // the first spawn.
            Assert.Equal(last, Character(EntityDatabase.HERO_ID).SceneObject.Position);
            Assert.Equal(last + new Vector2(40, 0), Character(EntityDatabase.SIDEKICK_ID).SceneObject.Position);
            // Once the scenario restarts, the battle that was due is no longer due.
            Assert.False(ScenarioInfoSystem.IsTimeForBattle());
            // Control returns only when no event is active or queued, the same wait StartField
            // uses.
            yield return GameHost.Until(() => !ScenarioInfoSystem.IsEventActive() && !ScenarioInfoSystem.IsEventQueued(), 600, "control");

            // ten steps of cooldown before the next random battle
            Walk(1, 0, 150);
            // 150 ticks make 300 px east without a battle, which shows the cooldown holds even
            // with a chance of 100.
            Assert.False(ScenarioInfoSystem.IsTimeForBattle());
            // Within 40 more ticks the cooldown ends and a battle comes due.
            WalkUntilBattle(40);
            // Clears the due battle before the test ends.
            ScenarioInfoSystem.ResetBattleStatus();
        }

        [Fact]
        public void EventTriggerStartsItsEventAndItsBattleButNeitherTriggerHeedsFollowersOrADueBattle()
        {
            RunField(TriggerSteps());
        }

        private IEnumerator TriggerSteps()
        {
            yield return StartField(WorldLocation.FijiIsland, QuestItemTypes.FirstEventClear);
            // A field character whose collision starts the PoetryBattleStart event; its name and
            // ID are the same.
            T2DAnimatedSprite goblin = new T2DAnimatedSprite();
            goblin.Name = "poetryGoblin1";
            FieldCharacterComponent goblinCharacter = new FieldCharacterComponent();
            goblinCharacter.ID = "poetryGoblin1";
            goblinCharacter.CollisionEvent = "PoetryBattleStart";
            goblin.Components.AddComponent(goblinCharacter);
            TorqueObjectDatabase.Instance.Register(goblin);
            // A plain object on the exit side; the exit delegate receives it as its own object.
            T2DSceneObject exit = new T2DSceneObject();
            T2DOnCollisionDelegate onEvent = StarterGame2D.Game.OnEventTriggerCollisionDelegate;
            T2DOnCollisionDelegate onExit = StarterGame2D.Game.OnScenarioExitCollisionDelegate;
            T2DSceneObject hero = Character(EntityDatabase.HERO_ID).SceneObject;
            T2DSceneObject follower = Character(EntityDatabase.SIDEKICK_ID).SceneObject;

            // Collisions between the follower and either trigger must have no effect.
            Collide(onEvent, goblin, follower);
            Collide(onExit, exit, follower);
            // While a battle is queued, neither trigger reacts, even to the hero.
            ScenarioInfoSystem.QueueBattle("Random1");
            Collide(onEvent, goblin, hero);
            Collide(onExit, exit, hero);
            Assert.False(ScenarioInfoSystem.IsEventActive());
            Assert.False(ScenarioInfoSystem.IsTimeToExit());
            // Clears the queued battle so that the next hero collision can start the event.
            ScenarioInfoSystem.ResetBattleStatus();

            Collide(onEvent, goblin, hero);
            Assert.True(ScenarioInfoSystem.IsEventActive());
            yield return GameHost.Until(() => GameHost.Top is BattleScene, 120, "poetry battle");
            // The poetry battle has three monsters and no retreat, unlike the random battle.
            Assert.Equal(3, CombatEngine.MonsterCombatants.Count);
            Assert.False(CombatEngine.RetreatIsPossible);

            // after the battle the event it queued runs, not the scenario's intro
            GameHost.Stack.Pop();
            // Waits up to 900 frames for a live dialog frame to show this line.
            yield return GameHost.Until(() => Showing("Denny:   That took care of them!"), 900, "PoetryBattleEnd");
            goblin.MarkForDelete = true;
        }

        [Theory]
        [InlineData(WorldLocation.FijiIsland)]
        [InlineData(WorldLocation.CyprusTemple)]
        public void ExitTriggerLeadsThroughSavingToTheWorldMapOrOnceCyprusIsClearedToThus(WorldLocation location)
        {
            // Trial mode is forced so that the save step refuses and moves on; the previous value
            // is restored in the finally block.
            bool trial = Guide.IsTrialMode;
            Guide.IsTrialMode = true;
            try
            {
                RunField(ExitSteps(location));
            }
            finally
            {
                Guide.IsTrialMode = trial;
            }
        }

        private IEnumerator ExitSteps(WorldLocation location)
        {
            // Cyprus needs the fourth event's item to skip its intro, while Fiji needs the first.
            yield return StartField(location, location == WorldLocation.CyprusTemple ? QuestItemTypes.FourthEventClear : QuestItemTypes.FirstEventClear);
            if (location == WorldLocation.CyprusTemple)
            {
                // Marking Cyprus as cleared after the start sends the exit to Thus instead of the
                // save and the world map.
                WorldInfoSystem.SetCleared(WorldLocation.CyprusTemple);
            }
            T2DSceneObject hero = Character(EntityDatabase.HERO_ID).SceneObject;
            // The exit delegate is called with a fresh object as the exit and the hero as the
            // object touching it.
            Collide(StarterGame2D.Game.OnScenarioExitCollisionDelegate, new T2DSceneObject(), hero);
            Assert.True(ScenarioInfoSystem.IsTimeToExit());

            if (location == WorldLocation.CyprusTemple)
            {
                yield return GameHost.Until(() => GameHost.Top is ThusScene && GameHost.Top.IsActive(), 900, "Thus");
            }
            else
            {
                yield return GameHost.Until(() => GameHost.Top is WriteSaveDataScene, 900, "saving");
                // Either refusal message counts, because a storage device may or may not be
                // selected.
                yield return GameHost.Until(SavingRefused, 300, "trial saving message");
                yield return GameHost.Until(() => GameHost.Top is WorldMapScene && GameHost.Top.IsActive(), 900, "world map");
            }
            // One frame after the new scene, the scenario's hero is no longer registered.
            yield return null;
            Assert.False(hero.IsRegistered);
        }

        /// <summary>Starts the scenario as the world map does; waits for control (intro skipped by the item).</summary>
        internal static IEnumerator StartField(WorldLocation location, QuestItemTypes introDone)
        {
            SetupField(location, introDone);
            // StartScene clears the stack and closes the dialogs before pushing the scenario.
            yield return GameHost.StartScene(new ScenarioScene());
            yield return GameHost.Until(() => !ScenarioInfoSystem.IsEventActive() && !ScenarioInfoSystem.IsEventQueued(), 900, "control");
        }

        internal static void SetupField(WorldLocation location, QuestItemTypes introDone)
        {
            // Templates come first, so they exist when the scenario spawns the party from them.
            RegisterFieldTemplates();
            WorldInfoSystem.Reset();
            WorldInfoSystem.SetFound(introDone);
            WorldInfoSystem.SetChosenWorldLocation(location);
            PartyInfoSystem.Reset();
            ScenarioInfoSystem.InitializeFromLocation(location);
            // Random battles are off, so only tests that raise the chance themselves get one.
            ScenarioInfoSystem.RandomBattleChance = 0;
        }

        /// <summary>The heroes' field character templates, as the scenario levels hold them.</summary>
        internal static void RegisterFieldTemplates()
        {
            // The templates are registered once per game run; a later call finds one of them by
            // name and returns.
            if (TorqueObjectDatabase.Instance.FindObject("blacknight_fieldTemplate") != null)
            {
                return;
            }
            CreatureTypes[] heroes = { CreatureTypes.Hero, CreatureTypes.Sidekick };
            T2DAnimationData walk = new T2DAnimationData();
            // One walk animation of 0.25 s is shared by all eight directions.
            walk.AnimationDuration = 0.25f;
            for (int i = 0; i < heroes.Length; i++)
            {
                T2DAnimatedSprite sprite = new T2DAnimatedSprite();
                // The sprite takes the field template name that the creature's hero data gives.
                sprite.Name = ((HeroData)EntityDatabase.GetCreature(heroes[i])).FieldCharacterTemplate;
                sprite.Size = new Vector2(32, 48);
                sprite.IsTemplate = true;
                FieldCharacterComponent character = new FieldCharacterComponent();
                character.ID = heroes[i].ToString();
                character.CreatureType = heroes[i];
                character.NameOverride = "";
                // Only the first entry, the hero, is the player character and gets player control;
                // the sidekick follows.
                character.IsPlayerCharacter = i == 0;
                character.WalkSpeed = WalkSpeed;
                character.IdleAnimation = new T2DAnimationData();
                foreach (string direction in new string[] { "E", "NE", "N", "NW", "W", "SW", "S", "SE" })
                {
                    // Sets WalkAnimationE through WalkAnimationSE by reflection, one property per
                    // direction.
                    typeof(FieldCharacterComponent).GetProperty("WalkAnimation" + direction).SetValue(character, walk);
                }
                sprite.Components.AddComponent(character);
                if (i == 0)
                {
                    sprite.Components.AddComponent(new PlayerFieldControlComponent());
                }
                else
                {
                    FollowerFieldControlComponent follow = new FollowerFieldControlComponent();
                    // The sidekick follows the character whose ID is EntityDatabase.HERO_ID,
                    // keeping 60 px with a turn threshold of 0.3.
                    follow.FollowTargetID = EntityDatabase.HERO_ID;
                    follow.FollowDistance = 60;
                    follow.TurnThreshold = 0.3f;
                    sprite.Components.AddComponent(follow);
                }
                TorqueObjectDatabase.Instance.Register(sprite);
            }
        }

        /// <summary>Leaves the field: an idle scene, no field characters, events or battles.</summary>
        internal static IEnumerator EndField()
        {
            yield return GameHost.StartScene(new IdleScene());
            yield return Field.Cleanup();
            // Closes the standard text dialog that an event may have left open.
            DialogSystem.CloseDialog(DialogTypes.StandardText, Vector2.Zero);
        }

        internal static void RunField(IEnumerator steps)
        {
            try
            {
                // The steps run first; EndField then runs as a second coroutine even when the
                // steps throw.
                GameHost.Run(steps);
            }
            finally
            {
                GameHost.Run(EndField());
            }
        }

        internal static FieldCharacterComponent Character(string id)
        {
            return ScenarioInfoSystem.GetCharacter(id);
        }

        internal static void Walk(float x, float y, int ticks)
        {
            // Each tick moves the objects one 1/60 s step through the process list, inside the
            // driver's own tick. GameHost's _inStep flag keeps the driver from advancing the test
            // coroutine during these nested ticks.
            for (int i = 0; i < ticks; i++)
            {
                GameHost.Tick(GameHost.MoveOf(x, y));
            }
        }

        private static void WalkUntilBattle(int maxTicks)
        {
            // Stops at the first tick where a battle is due; the assert fails the test if maxTicks
            // pass first.
            for (int i = 0; i < maxTicks && !ScenarioInfoSystem.IsTimeForBattle(); i++)
            {
                GameHost.Tick(GameHost.MoveOf(1, 0));
            }
            Assert.True(ScenarioInfoSystem.IsTimeForBattle());
        }

        internal static void Collide(T2DOnCollisionDelegate onCollision, T2DSceneObject ours, T2DSceneObject theirs)
        {
            // The delegate's ref outputs and the collision info are left empty; the tests use only
            // its side effects.
            T2DResolveCollisionDelegate resolve = null;
            T2DCollisionMaterial material = null;
            onCollision(ours, theirs, new T2DCollisionInfo(), ref resolve, ref material);
        }

        /// <summary>Whether a dialog shows this text.</summary>
        internal static bool Showing(string text)
        {
            // Live dialogs are clones of the frameCC template that GameHost registers, so
            // templates and objects marked for delete are skipped.
            return TorqueObjectDatabase.Instance.FindObjects<T2DSceneObject>().Exists(o => !o.IsTemplate && !o.MarkForDelete && o.Name == "frameCC"
                && o.Components.FindComponent<SpriteFontComponent>().Text == text);
        }

        /// <summary>WriteSaveDataScene refusing in trial, with or without a storage device.</summary>
        internal static bool SavingRefused()
        {
            return Showing("Saving is disabled in Trial Mode.") || Showing("No storage device selected. Saving is disabled.");
        }

        private static void Near(Vector2 expected, Vector2 actual)
        {
            // A tolerance of 0.1 px absorbs float rounding in the tick-by-tick movement.
            Assert.True(Vector2.Distance(expected, actual) < 0.1f, "expected " + expected + ", got " + actual);
        }
    }
}
