/*
 * Shows a floating damage, healing or miss label over a 2D scene object, then fades it out and
 * deletes the object. It extends the sprite-font text component. SetDamageAmount chooses the label
 * and its color, and registration starts a two-second timer. Each tick first lets the base class
 * push text, color and position to the drawable. It then counts the timer down, lowers text and
 * shadow alpha over the last half second, and marks the owning scene object for deletion once the
 * timer drops below zero.
 */
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Platform;
using GarageGames.Torque.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ExtensionLib.TextRendering;

namespace StarterGame2D.Components
{
    [TorqueXmlSchemaType]
    public class DamageDisplayComponent : SpriteFontComponent
    {
        /// <summary>
        /// Seconds from registration until deletion; alpha is only touched once the remaining time
        /// falls to FADE_TIME or less.
        /// </summary>
        private const System.Single DISPLAY_TIME = 2.0f;
        private const System.Single FADE_TIME = 0.5f;

        private Vector3 _damageColor;
        private Vector3 _healingColor;
        private Vector3 _missColor;
        private System.Single _displayTimer;

        public Vector3 DamageColor
        {
            get { return _damageColor; }
            set { _damageColor = value; }
        }

        public Vector3 HealingColor
        {
            get { return _healingColor; }
            set { _healingColor = value; }
        }

        public Vector3 MissColor
        {
            get { return _missColor; }
            set { _missColor = value; }
        }

        #region ITickObject Implementation

        public override void ProcessTick(Move move, float dt)
        {
            // base.ProcessTick copies the current alpha into the drawable before the new fade
            // value is set below, so each alpha change becomes visible on the following tick.
            base.ProcessTick(move, dt);
            _displayTimer -= dt;
            if (_displayTimer <= FADE_TIME)
            {
                // Remaining time as a fraction of the fade window: with 0.25 s left, 0.25 / 0.5
                // gives 0.5, which the base class draws as alpha byte 127.
                System.Single val = _displayTimer / FADE_TIME;
                TextAlpha = val;
                DropShadowAlpha = val;
            }
            if (_displayTimer < 0)
            {
                // Removal goes through the owner's MarkForDelete flag rather than through this
                // component directly.
                SceneObject.MarkForDelete = true;
            }
        }

        public override void InterpolateTick(float k)
        {
        }

        #endregion

        #region TorqueObject Implementation

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            DamageDisplayComponent component = obj as DamageDisplayComponent;

            component.HealingColor = HealingColor;
            component.DamageColor = DamageColor;
            component.MissColor = MissColor;
        }

        #endregion
        
        /// <summary>
        /// A zero amount is always shown as a miss, even when bIsHealing is true. Otherwise the
        /// sign comes from bIsHealing, so 12 shows as "+12" when healing and "-12" as damage.
        /// </summary>
        public void SetDamageAmount(System.Int32 damageAmount, System.Boolean bIsHealing)
        {
            if (damageAmount == 0)
            {
                Text = "MISS!";
                TextColor = _missColor;
            }
            else if (bIsHealing)
            {
                Text = "+" + damageAmount.ToString();
                TextColor = _healingColor;
            }
            else
            {
                Text = "-" + damageAmount.ToString();
                TextColor = _damageColor;
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            if (false == base._OnRegister(owner))
            {
                return false;
            }

            if (!(owner is T2DSceneObject))
            {
                return false;
            }

            // The countdown restarts on every registration, including for copies made through
            // CopyTo, which carry over the three colors but not the timer.
            _displayTimer = DISPLAY_TIME;

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
