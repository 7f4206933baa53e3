/*
 * When activated, spawns a field creature by cloning a named scene object template, registering
 * the clone, giving its character component the configured ID and placing it relative to the main
 * camera. The event finishes on its first update.
 */
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using StarterGame2D.Components;

namespace StarterGame2D.ScenarioEvents
{
    public class CreatureSpawnEvent : ScenarioEventEntry
    {
        string _creatureID;
        string _templateName;
        Vector2 _relativePosition;
        public CreatureSpawnEvent(string creatureID, string templateName, Vector2 relativePosition)
        {
            _creatureID = creatureID;
            _templateName = templateName;
            _relativePosition = relativePosition;
        }
        override protected void _OnActivate()
        {
            base._OnActivate();
            // spawn the monster in the correct place on the map
            T2DSceneObject npcTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(_templateName);
            // The template itself is left in place and only the registered clone becomes the new
            // creature, so one template can back many spawns.
            T2DSceneObject newNpc = (T2DSceneObject)npcTemplate.Clone();
            TorqueObjectDatabase.Instance.Register(newNpc);
            FieldCharacterComponent npcComponent = newNpc.Components.FindComponent<FieldCharacterComponent>();
            npcComponent.ID = _creatureID;
            
            List<T2DSceneCamera> cameraList = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>();
            // The first camera found is treated as the main one, so at least one camera must
            // exist.
            T2DSceneCamera mainCamera = cameraList[0];

            // The stored offset is added to the camera's current position, so placement follows
            // the view rather than fixed world coordinates.
            newNpc.Position = _relativePosition + mainCamera.Position;
        }
        override protected bool _OnUpdate(GameTime gameTime)
        {
            base._OnUpdate(gameTime);
            return true;
        }
    }
}
