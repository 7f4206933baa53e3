/*
 * Tests the world map scene. After the scene starts, the tests register sprites carrying
 * WorldLocationComponent and a map cursor, as the level would hold them, then drive the cursor
 * with stick and button ticks. Every location gets the same three animation objects for locked,
 * unlocked and chosen, so Assert.Same on a sprite's AnimationData tells its state. Every
 * registered object is recorded in _levelObjects, and the finally blocks of the scene and cloud
 * tests run _EndLevel to mark them for deletion and close the location text. A further test checks
 * the cloud component's random placement, size and drift under a fixed seed.
 */
using System.Collections;
using System.Collections.Generic;
using ExtensionLib.Utilities;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using StarterGame2D.Components;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.Scenes;
using StarterGame2D.WorldInfo;
using Xunit;

namespace StarterGame2D.Tests
{
    /// <summary>
    /// The world map: its locations and cursor registered as the level WorldMap holds them.
    /// </summary>
    public class WorldMapTests
    {
        /// <summary>
        /// Empty animation data, used only for identity: which of the three a location holds shows
        /// its state.
        /// </summary>
        private readonly T2DAnimationData _locked = new T2DAnimationData();
        private readonly T2DAnimationData _unlocked = new T2DAnimationData();
        private readonly T2DAnimationData _chosen = new T2DAnimationData();
        /// <summary>
        /// xUnit builds a new instance for each test, so this list holds only the current test's
        /// objects.
        /// </summary>
        private readonly List<T2DSceneObject> _levelObjects = new List<T2DSceneObject>();

        [Fact]
        public void CursorMovesBetweenUnlockedLocationsAndChoosingOneSavesThenStartsItsScenario()
        {
            bool trial = Guide.IsTrialMode;
            // In trial, the save that follows a choice is refused and no save file is written; the
            // earlier value is restored in finally.
            Guide.IsTrialMode = true;
            try
            {
                FieldTests.RunField(ChooseSteps());
            }
            finally
            {
                Guide.IsTrialMode = trial;
                GameHost.Run(_EndLevel());
            }
        }

        private IEnumerator ChooseSteps()
        {
            FieldTests.SetupField(WorldLocation.FijiVillage, QuestItemTypes.SecondEventClear);
            // Marking the village cleared makes its text end with CLEARED!.
            WorldInfoSystem.SetCleared(WorldLocation.FijiVillage);
            yield return GameHost.StartScene(new WorldMapScene());
            // Registered after the map scene starts; the array is indexed by WorldLocation value.
            T2DAnimatedSprite[] locations = _RegisterLevel();
            Assert.Same(_locked, locations[(int)WorldLocation.DenaliForest].AnimationData);
            Assert.Same(_unlocked, locations[(int)WorldLocation.FijiVillage].AnimationData);

            // the cursor starts on the default location and shows its scenario
            yield return GameHost.Until(() => _DialogShown("Scenario 1\nThe Goblins of Jani\n"), 300, "first location's text");

            // up leads only to a locked location: the cursor stays
            GameHost.Tick(GameHost.MoveOf(0, 1));
            // The selection stays on FijiIsland: the only location above it is DenaliForest, which
            // is locked.
            Assert.Equal(WorldLocation.FijiIsland, WorldInfoSystem.DefaultWorldLocationSelection);
            Assert.True(_DialogShown("Scenario 1\nThe Goblins of Jani\n"));

            // right leads to the unlocked, cleared village
            GameHost.Tick(GameHost.MoveOf(1, 0));
            Assert.Equal(WorldLocation.FijiVillage, WorldInfoSystem.DefaultWorldLocationSelection);
            yield return GameHost.Until(() => _DialogShown("Scenario 2\nGuardian of the Jani Spice\n\nCLEARED!"), 300, "village text");
            // The cursor is the last object registered, and it now sits on the village.
            Assert.Equal(locations[(int)WorldLocation.FijiVillage].Position, _levelObjects[_levelObjects.Count - 1].Position);

            // A chooses it: saving (refused in trial), then its scenario with the party at its start
            GameHost.Tick(GameHost.MoveOf(0, 0, 0));
            // The chosen animation is set on the same tick as the A press.
            Assert.Same(_chosen, locations[(int)WorldLocation.FijiVillage].AnimationData);
            // The steps come in order: the save scene, its trial refusal, then the village
            // scenario, active.
            yield return GameHost.Until(() => GameHost.Top is WriteSaveDataScene, 600, "saving");
            yield return GameHost.Until(FieldTests.SavingRefused, 300, "trial saving message");
            yield return GameHost.Until(() => GameHost.Top is ScenarioScene && GameHost.Top.IsActive(), 900, "scenario");
            ScenarioData village = EntityDatabase.GetScenario(WorldLocation.FijiVillage);
            Assert.Contains(village.FieldMap, GameHost.Game.SceneLoader.LoadedScenes);
            // The hero is placed at the scenario's start position.
            Assert.Equal(village.StartPosition, FieldTests.Character(EntityDatabase.HERO_ID).SceneObject.Position);
        }

        [Fact]
        public void CancellingReturnsToTheTitle()
        {
            try
            {
                GameHost.Run(CancelSteps());
            }
            finally
            {
                GameHost.Run(_EndLevel());
            }
        }

        private IEnumerator CancelSteps()
        {
            // Reset clears any chosen location, so the map starts from its default and the check
            // below proves cancelling records none.
            WorldInfoSystem.Reset();
            yield return GameHost.StartScene(new WorldMapScene());
            _RegisterLevel();
            yield return GameHost.Until(() => _DialogShown("Scenario 1\nThe Goblins of Jani\n"), 300, "first location's text");
            // Button 1 (B) cancels the map.
            GameHost.Tick(GameHost.MoveOf(0, 0, 1));
            yield return GameHost.Until(() => GameHost.Top is TitleScene, 300, "title");
            Assert.Equal(WorldLocation.Unidentified, WorldInfoSystem.GetChosenWorldLocation());
        }

        [Fact]
        public void CloudsDriftWithTheWindSmallerAndSlowerTheHigherTheyFly()
        {
            try
            {
                GameHost.Run(CloudSteps());
            }
            finally
            {
                GameHost.Run(_EndLevel());
            }
        }

        private IEnumerator CloudSteps()
        {
            // A 200 by 100 sprite centred at (400, 300) before the component places it.
            T2DStaticSprite cloud = GameHost.Sprite("cloud", new Vector2(200, 100));
            cloud.Position = new Vector2(400, 300);
            WorldMapCloudComponent drift = new WorldMapCloudComponent();
            drift.PositionVariation = new Vector2(100, 40);
            drift.AltitudeVariation = 4;
            cloud.Components.AddComponent(drift);
            // The seed is set before registering, since the asserts right after _Register show
            // that placement and scaling have already been drawn by then.
            RandomNumber.Seed(7);
            _Register(cloud);

            // this seed puts the cloud two levels up: 0.75 * 0.75 of its size and of the wind's speed
            Assert.InRange(cloud.Position.X, 350, 450);
            Assert.InRange(cloud.Position.Y, 280, 320);
            // 0.5625 is 0.75 * 0.75, so the size becomes (112.5, 56.25).
            Assert.Equal(new Vector2(200, 100) * 0.5625f, cloud.Size);
            // Two frames pass before the velocity is checked.
            yield return GameHost.Frames(2);
            Assert.Equal(WorldInfoSystem.GetWindVelocity() * 0.5625f, cloud.Physics.Velocity);
            Vector2 from = cloud.Position;
            yield return GameHost.Frames(60);
            // Within half a unit of the start plus one velocity after 60 frames, so the cloud
            // really moves at that speed instead of only holding it.
            Assert.True(Vector2.Distance(from + cloud.Physics.Velocity, cloud.Position) < 0.5f);
        }

        /// <summary>The locations (DenaliCenter, FijiIsland, FijiVillage in a row; DenaliForest above FijiIsland,
        /// CyprusTemple below) and, last, the cursor.</summary>
        private T2DAnimatedSprite[] _RegisterLevel()
        {
            // Indexed by WorldLocation value. Index 0 gets no sprite, so locations[0] stays null
            // and positions[0] is unused.
            Vector2[] positions = { Vector2.Zero, new Vector2(0, 0), new Vector2(200, 0), new Vector2(0, -200), new Vector2(-200, 0), new Vector2(0, 200) };
            T2DAnimatedSprite[] locations = new T2DAnimatedSprite[positions.Length];
            for (int i = 1; i < positions.Length; i++)
            {
                locations[i] = new T2DAnimatedSprite();
                locations[i].Position = positions[i];
                WorldLocationComponent location = new WorldLocationComponent();
                // Each sprite's location is the enum value of its index.
                location.Location = (WorldLocation)i;
                location.LockedAnimation = _locked;
                location.UnlockedAnimation = _unlocked;
                location.ChosenAnimation = _chosen;
                locations[i].Components.AddComponent(location);
                _Register(locations[i]);
            }

            T2DStaticSprite cursor = GameHost.Sprite("mapCursor", new Vector2(32, 32));
            MapCursorComponent control = new MapCursorComponent();
            // The cursor's input threshold, selection cone in degrees and move time, fixed for the
            // test.
            control.InputThreshold = 0.5f;
            control.SelectionConeAngle = 90;
            control.TransitionTime = 0.25f;
            cursor.Components.AddComponent(control);
            _Register(cursor);
            return locations;
        }

        private void _Register(T2DSceneObject obj)
        {
            TorqueObjectDatabase.Instance.Register(obj);
            // Recorded so _EndLevel can mark the object for deletion.
            _levelObjects.Add(obj);
        }

        private IEnumerator _EndLevel()
        {
            foreach (T2DSceneObject obj in _levelObjects)
            {
                // Only marked here; the yielded frame below gives the engine a frame to act on the
                // marks.
                obj.MarkForDelete = true;
            }
            // Closes the location text so the next test starts with no StandardText dialog open.
            DialogSystem.CloseDialog(DialogTypes.StandardText, Vector2.Zero);
            yield return null;
        }

        /// <summary>The location text shown and still: the cursor takes input.</summary>
        private static bool _DialogShown(string text)
        {
            // True only once the text is shown and its dialog has stopped transitioning, which is
            // when the cursor takes input.
            return FieldTests.Showing(text) && !DialogSystem.IsDialogTransitioning(DialogTypes.StandardText);
        }
    }
}
