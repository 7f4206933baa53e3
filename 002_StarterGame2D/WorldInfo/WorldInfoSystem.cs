/*
 * Holds the world map's state in static fields. Unlocked and cleared locations, found quest items
 * and the default location selection are read and written through the current WorldSaveData, so
 * replacing it through the property or through Reset swaps all of them at once. The chosen
 * location, the cancel flag, the registered location components and the wind live apart from it
 * and are not touched by Reset.
 */
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.Entities;

namespace StarterGame2D.WorldInfo
{
    public static class WorldInfoSystem
    {
        private static WorldSaveData _worldSaveData = new WorldSaveData();
        private static WorldLocation _chosenWorldLocation = WorldLocation.Unidentified;
        private static bool _worldLocationChoiceCanceled = false;
        /// <summary>
        /// One slot per location, indexed by the enum value, so a location must be below MAX; an
        /// empty slot means no component is registered.
        /// </summary>
        private static WorldLocationComponent[] _worldLocations = new WorldLocationComponent[(int)WorldLocation.MAX];
        private static Vector2 _windVelocity = new Vector2(10.0f, 0.0f);

        public static WorldSaveData WorldSaveData
        {
            get { return _worldSaveData; }
            set { _worldSaveData = value; }
        }

        public static WorldLocation DefaultWorldLocationSelection
        {
            get { return _worldSaveData._DefaultWorldLocationSelection; }
            set { _worldSaveData._DefaultWorldLocationSelection = value; }
        }

        public static void Reset()
        {
            _worldSaveData = new WorldSaveData();
        }

        public static bool IsUnlocked(WorldLocation location)
        {
            return _worldSaveData._LocationUnlocked[(int)location];
        }

        public static void SetUnlocked(WorldLocation location)
        {
            _worldSaveData._LocationUnlocked[(int)location] = true;
        }

        public static bool IsCleared(WorldLocation location)
        {
            return _worldSaveData._LocationCleared[(int)location];
        }

        public static void SetCleared(WorldLocation location)
        {
            _worldSaveData._LocationCleared[(int)location] = true;
        }

        public static bool IsFound(QuestItemTypes item)
        {
            return _worldSaveData._QuestItemFound[(int)item];
        }

        public static void SetFound(QuestItemTypes item)
        {
            _worldSaveData._QuestItemFound[(int)item] = true;
        }

        public static void SetChosenWorldLocation(WorldLocation location)
        {
            _chosenWorldLocation = location;
        }

        public static WorldLocation GetChosenWorldLocation()
        {
            return _chosenWorldLocation;
        }

        public static void SetWorldLocationChoiceCanceled(bool canceled)
        {
            _worldLocationChoiceCanceled = canceled;
        }

        public static bool GetWorldLocationChoiceCanceled()
        {
            return _worldLocationChoiceCanceled;
        }

        public static void RegisterWorldLocation(WorldLocationComponent worldLocation)
        {
            // A later registration for the same location replaces the earlier one.
            _worldLocations[(int)worldLocation.Location] = worldLocation;
        }

        public static void UnregisterWorldLocation(WorldLocationComponent worldLocation)
        {
            // Clears the slot only if it still holds this component, so an older component
            // unregistering cannot remove a newer one of the same location.
            if (_worldLocations[(int)worldLocation.Location] == worldLocation)
            {
                _worldLocations[(int)worldLocation.Location] = null;
            }
        }

        public static WorldLocationComponent GetWorldLocation(WorldLocation location)
        {
            // Null when no component is registered for the location.
            return _worldLocations[(int)location];
        }

        public static Vector2 GetWindVelocity()
        {
            // Always the value set at startup, since nothing here changes it.
            return _windVelocity;
        }
    }
}
