/*
 * Shows a line of dialog for a field character and waits for the player to dismiss it, and also
 * defines an event that grants the party a spice with a fixed message. Activation builds the text,
 * clears any earlier event-button press and opens the dialog. Updates hold the dialog for a
 * minimum time, close it on the event button, then wait for the close to finish before reporting
 * done. An empty dialog string turns the event into a no-op that finishes on its first update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using StarterGame2D.Components;
using StarterGame2D.WorldInfo;
using StarterGame2D.Dialog;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Core;
using StarterGame2D.Entities;

namespace StarterGame2D.ScenarioEvents
{
    public class DialogEventEntry : CharacterEventEntry
    {
        /// <summary>
        /// _minimumTimer blocks dismissal for the first 0.75 s, and _endTimer is the 0.75 s wait
        /// that starts on the first dismiss press. _exitButtonPressed keeps later presses from
        /// restarting that wait.
        /// </summary>
        bool _exitButtonPressed;
        float _minimumTimer;
        float _endTimer;
        string _dialog;
                
        public DialogEventEntry(string targetCharacter, string dialog) : base(targetCharacter, 0.0f)
        {
            _dialog = dialog;
        }
        protected string Dialog
        {
            get { return _dialog; }
            set { _dialog = value; }
        }
        protected float MinimumTime
        {
            get { return _minimumTimer; }
            set { _minimumTimer = value; }
        }
        override protected void _OnActivate()
        {
            base._OnActivate();
            if (_dialog != "")
            {
                List<T2DSceneCamera> cameraList = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>();
                T2DSceneCamera mainCamera = cameraList[0];
                Vector2 cameraPosition = mainCamera.Position;
                // Clears any press left from earlier input, so it cannot dismiss the new dialog.
                ScenarioInfoSystem.ResetEventButtonPressed();
                _minimumTimer = 0.75f;
                string dialogText = "";
                // The speaker prefix comes from NameOverride when it is not empty, and from the
                // creature's display name otherwise, giving "Name:   " before the text; with no
                // character there is no prefix.
                if (Character != null)
                {
                    if (Character.NameOverride != "")
                    {
                        dialogText = Character.NameOverride + ":   ";
                    }
                    else
                    {
                        CreatureData crData = EntityDatabase.GetCreature(Character.CreatureType);
                        dialogText = crData.GetDisplayName() + ":   ";
                    }
                }
                dialogText += _dialog;
                _exitButtonPressed = false;
                // The anchor is the character's offset from the camera, or the origin when there
                // is no character, with an extra (0, -180) offset and a 500 by 200 window.
                DialogSystem.OpenDialog(DialogTypes.StandardText, (Character != null) ? (Character.SceneObject.Position - cameraPosition) : Vector2.Zero,
                                        new Vector2(0.0f, -180.0f), new Vector2(500.0f, 200.0f), dialogText);
            }
        }
        override protected void _OnDeactivate()
        {
            base._OnDeactivate();
        }

        override protected bool _OnUpdate(GameTime gameTime)
        {
            // The inherited delay update runs but its result is ignored, because this event's
            // delay is zero and completion is decided below.
            base._OnUpdate(gameTime);

            if (_dialog != "")
            {
                if (_minimumTimer <= 0.0f)
                {
                    // event button would be A button
                    if (ScenarioInfoSystem.IsEventButtonPressed())
                    {
                        List<T2DSceneCamera> cameraList = TorqueObjectDatabase.Instance.FindObjects<T2DSceneCamera>();
                        T2DSceneCamera mainCamera = cameraList[0];
                        Vector2 cameraPosition = mainCamera.Position;

                        // Every press after the minimum time calls close again, but only the first
                        // press starts the end timer.
                        DialogSystem.CloseDialog(DialogTypes.StandardText, (Character != null) ? 
                                                    (Character.SceneObject.Position - cameraPosition) : Vector2.Zero);

                        if (!_exitButtonPressed)
                        {
                            // extra buffer time to allow exit animation to finish
                            _endTimer = 0.75f;
                            _exitButtonPressed = true;
                        }
                    }

                }
                else
                {
                    _minimumTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (_minimumTimer < 0.0f)
                    {
                        _minimumTimer = 0.0f;
                    }
                }
                if (_endTimer > 0.0f)
                {
                    _endTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (_endTimer < 0.0f)
                    {
                        _endTimer = 0.0f;
                    }
                }
                // Before any press _endTimer is already 0, so completion also needs the dialog to
                // report that it is closed.
                return (_endTimer == 0.0f && DialogSystem.IsDialogClosed(DialogTypes.StandardText));
            }
            else
            {
                return true;
            }
        }
    }

    class GrantSpiceEvent : DialogEventEntry
   {
       SpiceTypes _newSpice;
        public GrantSpiceEvent(SpiceTypes spiceType) : base("", "")
        {
            _newSpice = spiceType;
        }
        override protected void _OnActivate()
        {
            // Dialog is set before base._OnActivate so that its non-empty check sees the message
            // and opens the window. The spice is added at activation, before the message is
            // dismissed.
            Dialog = "You got the Runic Magia of " + EntityDatabase.GetSpice(_newSpice).DisplayName + "!";
            base._OnActivate();
            WorldInfo.PartyInfoSystem.AddPartySpice(_newSpice);
        }
    }
}
