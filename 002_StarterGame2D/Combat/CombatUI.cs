/*
 * Lays combat creature avatars out in fixed formations, puts the active-creature and
 * current-target rings under their avatars, and spawns floating damage numbers. Initialize fills
 * the layout table and looks up the scene objects it needs. Update then runs each frame: it places
 * both sides from their creature counts, then reads CombatEngine's current creature and target to
 * move or hide the two rings. All lookups and layouts sit in static fields, so several instances
 * share them, and the static DisplayDamage works only once some instance has been initialized.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.Utility;

namespace StarterGame2D.Combat
{
    public class CombatUI
    {
        /// <summary>
        /// Must run before the first Update, which uses both ring objects found here.
        /// </summary>
        public bool Initialize()
        {
            _InitializeLayoutPositions();
            _InitializeDamageDisplay();
            _InitializeActiveCreatureDisplay();

            return true;
        }

        public bool FadeIn(GameTime gameTime)
        {
            return true;
        }

        /// <summary>
        /// Each creature's slot depends on how many creatures stand on its side and on its list
        /// index, so a side must not outgrow the layout table: four players, five enemies. Example:
        /// with two players, player 1 goes to (75, 120).
        /// </summary>
        public void Update(GameTime gameTime, List<CreatureInstance> playerCreatures, List<CreatureInstance> enemyCreatures)
        {
            for (int iPlayer = 0; iPlayer < playerCreatures.Count; iPlayer++)
            {
                _SetCreaturePosition(CombatAllegiance.Player, playerCreatures.Count, iPlayer, playerCreatures[iPlayer]);
            }

            for (int iEnemy = 0; iEnemy < enemyCreatures.Count; iEnemy++)
            {
                _SetCreaturePosition(CombatAllegiance.Monster, enemyCreatures.Count, iEnemy, enemyCreatures[iEnemy]);
            }

            _UpdateCurrentCreatureDisplay();
        }

        public bool FadeOut(GameTime gameTime)
        {
            return true;
        }

        /// <summary>
        /// Only the rings are dropped. The damage template and the layout table stay static, so a
        /// later Initialize finds the rings again but reuses the rest.
        /// </summary>
        public bool Cleanup()
        {
            _activeCreatureDisplay = null;
            _currentTargetDisplay = null;
            return true;
        }

        private void _InitializeDamageDisplay()
        {
            if (_damageDisplayTemplate != null)
                return; // Since the template is static, just make sure we only do this once

            // Looked up by name in the object database. DisplayDamage clones this object and never
            // shows it directly.
            _damageDisplayTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("damageDisplay");
        }

        private void _InitializeActiveCreatureDisplay()
        {
            // Get the "active combatant ring" component so we can control its visibility and location
            if (_activeCreatureDisplay == null)
            {
                // Each ring is looked up and blended only while its static field is null, so this
                // happens once per Cleanup cycle, not once per instance.
                _activeCreatureDisplay = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("activeCombatant");
                SpiceHelper.MakeSpriteColorBlended(_activeCreatureDisplay as T2DStaticSprite);
            }
            if (_currentTargetDisplay == null)
            {
                _currentTargetDisplay = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("currentTarget");
                SpiceHelper.MakeSpriteColorBlended(_currentTargetDisplay as T2DStaticSprite);
            }

            // Hide it until we need it
            _activeCreatureDisplay.Visible = false;
            _currentTargetDisplay.Visible = false;
        }

        public static void DisplayDamage(Vector2 position, int damageAmount, bool bIsHealing)
        {
            // Each call clones the template and registers the clone, so every damage number is its
            // own scene object. The template must already have been found by Initialize and must
            // carry a DamageDisplayComponent.
            T2DSceneObject damageObject = (T2DSceneObject)_damageDisplayTemplate.Clone();
            DamageDisplayComponent damageComponent = damageObject.Components.FindComponent<DamageDisplayComponent>();

            damageComponent.SetDamageAmount(damageAmount, bIsHealing);

            TorqueObjectDatabase.Instance.Register(damageObject);
            damageObject.Position = position; // Force the position after registering
            // Notice we don't touch the snap position!
        }

        /// <summary>
        /// Both rings go through the same steps: match the avatar size, drop the ring by a quarter
        /// of its own height, and hide it when CombatEngine reports no creature. Example: an avatar
        /// 64 high at (0, 120) gets its ring at (0, 136).
        /// </summary>
        private void _UpdateCurrentCreatureDisplay()
        {
            CreatureInstance currentCreature = CombatEngine.CurrentCreature;
            
            if (currentCreature != null)
            {
                _activeCreatureDisplay.Size = currentCreature.AvatarSize;
                Vector2 activePosition = currentCreature.AvatarPosition; // Get position of current creature's representation
                activePosition.Y += _activeCreatureDisplay.Size.Y * 0.25f; // Shift down a bit under the creature so it's visible behind them
                _activeCreatureDisplay.Position = activePosition;      // Then move the ring over to their location
                                                               // we don't move the snap position because they are in local space .. 
                _activeCreatureDisplay.Visible = true;             // And then turn it on. 
            }
            else
            {
                _activeCreatureDisplay.Visible = false;
            }

            CreatureInstance currentTarget = CombatEngine.CurrentTarget;
            
            if (currentTarget != null)
            {
                _currentTargetDisplay.Size = currentTarget.AvatarSize;
                Vector2 targetPosition = currentTarget.AvatarPosition; // Get position of current creature's representation
                targetPosition.Y += _currentTargetDisplay.Size.Y * 0.25f; // Shift down a bit under the creature so it's visible behind them
                _currentTargetDisplay.Position = targetPosition;      // Then move the ring over to their location
                // we don't move the snap position because they are in local space .. 
                _currentTargetDisplay.Visible = true;             // And then turn it on. 
            }
            else
            {
                _currentTargetDisplay.Visible = false;
            }
        }

        private void _InitializeLayoutPositions()
        {
            // Keep from running twice if more than one CombatUI is created
            if (_creaturePositions != null)
                return;

            // Allocate placement positions
            _creaturePositions = new List<Vector2>[(int)CombatAllegiance.MAX][];
            // The outer index is the allegiance cast to int and the inner index is the creature
            // count minus one. Each entry lists one position per slot.
            for (int iAllegiance = 0; iAllegiance < (int)CombatAllegiance.MAX; ++iAllegiance)
            {
                _creaturePositions[iAllegiance] = new List<Vector2>[MAX_LAYOUT_SIZE];
            }

            #region Player Layouts
            // Player formations sit at positive Y and enemy formations mirror them at negative Y.
            // Only the enemy row has a five-creature layout, so the fifth player entry stays null.
            _creaturePositions[0][0] = new List<Vector2>(1) { new Vector2(0.0f, 120.0f) };
            _creaturePositions[0][1] = new List<Vector2>(2) { new Vector2(-75.0f, 120.0f), new Vector2(75.0f, 120.0f) };
            _creaturePositions[0][2] = new List<Vector2>(3) { new Vector2(0.0f, 100.0f), new Vector2(100.0f, 120.0f), new Vector2(-100.0f, 120.0f) };
            _creaturePositions[0][3] = new List<Vector2>(4) { 
                new Vector2(-75.0f, 100.0f), new Vector2(75.0f, 100.0f), new Vector2(175.0f, 120.0f), new Vector2(-175.0f, 120.0f),
            };

            #endregion
            #region Enemy Layout
            _creaturePositions[1][0] = new List<Vector2>(1) { new Vector2(0.0f, -120.0f) };
            _creaturePositions[1][1] = new List<Vector2>(2) { new Vector2(75.0f, -120.0f), new Vector2(-75.0f, -120.0f) };
            _creaturePositions[1][2] = new List<Vector2>(3) { new Vector2(0.0f, -100.0f), new Vector2(100.0f, -120.0f), new Vector2(-100.0f, -120.0f) };
            _creaturePositions[1][3] = new List<Vector2>(4) { 
                new Vector2(75.0f, -100.0f), new Vector2(-75.0f, -100.0f), new Vector2(175.0f, -120.0f), new Vector2(-175.0f, -120.0f) 
            };
            _creaturePositions[1][4] = new List<Vector2>(5) { 
                new Vector2(0.0f, -120.0f), new Vector2(-100.0f, -100.0f), new Vector2(100.0f, -100.0f), new Vector2(-200.0f, -120.0f), new Vector2(200.0f, -120.0f)
            };
            #endregion
        }

        private void _SetCreaturePosition(CombatAllegiance allegiance, int creatureCount, int creatureIndex, CreatureInstance creature)
        {
            // Example: three enemies, creature at index 2, reads the third entry of the
            // three-creature enemy layout, (-100, -120).
            creature.SetAvatarPosition(_creaturePositions[(int)allegiance][creatureCount - 1][creatureIndex]);
        }

        /// <summary>
        /// Writes one debug text line per creature with its stats. The creature CombatEngine marks
        /// as current gets a " &gt;[" prefix instead of "  [" so it stands out, and dead creatures
        /// get a **DEAD** suffix.
        /// </summary>
        private void DisplayCreatureList(List<CreatureInstance> creatureList)
        {
            foreach (CreatureInstance creature in creatureList)
            {
                string displayPrefix;
                if (creature == CombatEngine.CurrentCreature)
                    displayPrefix = " >[";
                else
                    displayPrefix = "  [";

                ExtensionLib.Utilities.DebugText.Output(
                    displayPrefix + 
                    creature.DisplayName +"] HP: " +
                    creature.HP + "/" + creature.MaxHP + " MP: " +
                    creature.MP + "/" + creature.MaxMP + " Attack: " +
                    creature.Attack + " Defense: " + creature.Defense +
                    " Initiative: " + creature.Initiative + " Affinity: " + creature.Affinity +
                    (creature.IsAlive ? "" : "**DEAD**"));
            }
        }

        /// <summary>
        /// Shared jagged table filled once by _InitializeLayoutPositions. Indexing it as
        /// [allegiance][count - 1] gives the formation for that many creatures.
        /// </summary>
        static List<Vector2>[][] _creaturePositions;

        /// <summary>
        /// Formations per allegiance. A side with more creatures than this has no layout.
        /// </summary>
        const int MAX_LAYOUT_SIZE = 5;

        // Less elegant, but helps testing/development - use of explicit images instead of shapes
        static T2DSceneObject _damageDisplayTemplate;
        static T2DSceneObject _activeCreatureDisplay;
        static T2DSceneObject _currentTargetDisplay;
    }
}
