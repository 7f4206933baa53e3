/*
 * Shows a menu from the component's text, one option per line, and moves a cursor sprite beside
 * the option that DialogSystem reports as selected. Registration counts the lines, passes the
 * count to DialogSystem, and clones the cursor template into a registered instance; unregistering
 * marks that clone for deletion. Each tick moves the cursor toward the selected line. While a
 * transition countdown runs, dialog input stays disabled and new selections are not read.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using StarterGame2D.Dialog;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ExtensionLib.Utilities;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class FontMenuComponent : SpriteFontComponent
    {

        //----------------------------------------
        // Properties

        float _TransitionTime;

        /// <summary>Time to transition cursor from one position to the next</summary>
        public float TransitionTime
        {
            get { return _TransitionTime; }
            set { _TransitionTime = value; }
        }

        float _CursorXOffset;

        /// <summary>Cursor's offset from x = 0, but at the opposite end of where the text is aligned. So if the text is left aligned, the cursor should be left of this anchor</summary>
        public float CursorXOffset
        {
            get { return _CursorXOffset; }
            set { _CursorXOffset = value; }
        }

        float _CursorHeight;

        /// <summary>Cursor's height, as well as the line spacing of the text</summary>
        public float CursorHeight
        {
            get { return _CursorHeight; }
            set { _CursorHeight = value; }
        }

        T2DSceneObject _CursorTemplate;

        public T2DSceneObject CursorTemplate
        {
            get { return _CursorTemplate; }
            set { _CursorTemplate = value; }
        }


        /// <summary>time remaining to reach destination for the cursor</summary>
        float _TransitionCountdown;

        int _CurrentSelection;

        /// <summary>
        /// Stored at registration for the DialogSystem setup; the tick code does not read it.
        /// </summary>
        int _OptionCount;


        T2DSceneObject _CursorInstance;

        /// <summary>
        /// Moves the cursor toward the current selection and handles selection changes.
        /// </summary>
        /// <param name="dt">Time delta, in seconds and floating point, between the last frame and this one.</param>
        public override void ProcessTick(GarageGames.Torque.Sim.Move move, float dt)
        {
            base.ProcessTick(move, dt);

            Vector2 positionDest = SceneObject.Position;
            positionDest.X += CursorXOffset;
            // Centers the cursor on the selected line: line n starts n times CursorHeight below
            // the menu's position, so height 20 and selection 2 give Y plus 50.
            positionDest.Y = SceneObject.Position.Y + 
                             CursorHeight * _CurrentSelection +
                             CursorHeight * 0.5f;

            // The lerp factor rises from near 0 to 1 as the countdown falls, and is 1 when no
            // transition runs, which snaps the cursor onto its target. Because each tick lerps
            // from the cursor's current position, the move covers most of the distance early.
            _CursorInstance.Position = Vector2.Lerp(_CursorInstance.Position, positionDest, _TransitionCountdown > 0 ? 1.0f - (_TransitionCountdown / TransitionTime) : 1.0f);

            // Input is read only when no transition is pending, so a selection change during a
            // move is picked up after it finishes.
            if (_TransitionCountdown == 0)
            {
                _ProcessInput(move, dt);
            }
            else
            {
                _HandleTransition(move, dt);
            }
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            FontMenuComponent fontMenu = (FontMenuComponent)obj;

            fontMenu.CursorTemplate = this.CursorTemplate;
            fontMenu.TransitionTime = this.TransitionTime;
            fontMenu.CursorHeight = this.CursorHeight;
            fontMenu.CursorXOffset = this.CursorXOffset;
        }

        #region Private Methods

        void _ProcessInput(GarageGames.Torque.Sim.Move move, float dt)
        {
            int newSelection = DialogSystem.GetCursorIndex();

            if (_CurrentSelection != newSelection)
            {
                _CurrentSelection = newSelection;
                _TransitionCountdown = TransitionTime;
                // Input is disabled for the move unless TransitionTime is zero or less; with zero
                // the countdown stays 0, so the next tick snaps the cursor and reads input again.
                DialogSystem.DialogInputEnabled = _TransitionCountdown <= 0;
            }
        }

        void _HandleTransition(GarageGames.Torque.Sim.Move move, float dt)
        {
            _TransitionCountdown -= dt;

            if (_TransitionCountdown <= 0f)
            {
                // Clamped to exactly 0 because ProcessTick checks for equality with 0 before
                // reading input.
                _TransitionCountdown = 0;

                DialogSystem.DialogInputEnabled = true;
            }
        }

        #endregion

        #region TorqueComponent Members

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Options are counted before base registration so DialogSystem knows the menu size;
            // the cursor starts on the first option. Text must not be null here.
            string[] options = Text.Split('\n');

            _CurrentSelection = 0;
            _OptionCount = options.Length;
            DialogSystem.SetupDialogMenuParameters(_CurrentSelection, _OptionCount, true);

            if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
                return false;

            SceneObject.Layer = -35;

            _CursorInstance = _CursorTemplate.Clone() as T2DSceneObject;
            // The cursor's layer is 5 below the menu's fixed -35, that is -40.
            _CursorInstance.Layer = SceneObject.Layer - 5;

            // The clone is registered so it exists in the scene; its deletion is requested in
            // _OnUnregister.
            TorqueObjectDatabase.Instance.Register(_CursorInstance);

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();

            _CursorInstance.MarkForDelete = true;
        }

        #endregion
    }
}
