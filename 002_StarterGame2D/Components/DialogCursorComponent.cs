/*
 * Turns controller input into dialog cursor actions while a dialog is shown. The component only
 * attaches to a T2DSceneObject, and on registration it adds itself to the tick process list, so
 * ProcessTick runs every tick. Each tick, the left stick moves the cursor, button 0 chooses,
 * button 1 cancels, and button 2 starts a purchase in trial mode. All effects go through static
 * calls on DialogSystem and CurrentProfileHandler.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Util;

using StarterGame2D.Dialog;
using StarterGame2D.Profile;

namespace StarterGame2D.Components
{
	[TorqueXmlSchemaType]
	public class DialogCursorComponent : T2DControlComponent, ITickObject
	{
		/// <summary>
		/// Stick deflection on Y must reach this magnitude before the cursor moves. The move is not
		/// edge-triggered, so a held stick moves the cursor on every tick.
		/// </summary>
		private const float INPUT_SENSITIVITY = 0.5f;

		public T2DSceneObject SceneObject
		{
			get
			{
				return Owner as T2DSceneObject;
			}
		}

		public virtual void ProcessTick(Move move, float dt)
		{
			MoveStick leftStick = move.Sticks[0];
			if (Math.Abs(leftStick.Y) >= INPUT_SENSITIVITY)
			{
				// Positive Y (stick up) moves the cursor back one index and negative Y moves it
				// forward. For example, Y = 0.7 decrements, Y = -0.6 increments, and Y = 0.3 does
				// nothing.
				if (move.Sticks[0].Y >= INPUT_SENSITIVITY)
				{
					DialogSystem.DecrementCursorIndex();
				}
				else if (move.Sticks[0].Y <= -INPUT_SENSITIVITY)
				{
					DialogSystem.IncrementCursorIndex();
				}
			}

			ReadOnlyArray<MoveButton> buttons = move.Buttons;
			MoveButton buttonA = buttons[0];
			if (buttonA.Pushed)
			{
				DialogSystem.ChooseCurrentIndex();
			}

			MoveButton buttonB = buttons[1];
			if (buttonB.Pushed)
			{
				DialogSystem.CancelChoice();
			}

			// Button 2 only does anything while the game runs as a trial; otherwise it is ignored.
			if (move.Buttons[2].Pushed)
			{
				if (Guide.IsTrialMode)
				{
					CurrentProfileHandler.AttemptPurchase();
				}
			}
		}

		public virtual void InterpolateTick(float k)
		{
		}

		public override void CopyTo(TorqueComponent obj)
		{
			base.CopyTo(obj);
		}

		protected override bool _OnRegister(TorqueObject owner)
		{
			// Refusing a non-T2DSceneObject owner keeps SceneObject non-null for registered
			// instances.
			if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
			{
				return false;
			}

			ProcessList.Instance.AddTickCallback(Owner, this);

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
