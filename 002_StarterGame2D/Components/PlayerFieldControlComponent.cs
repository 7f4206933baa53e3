/*
 * Turns controller input into field actions for the player object each tick, choosing one of three
 * modes from global state. While the status screen is open, buttons close it or cycle the equipped
 * spice and current character. While a scenario event is active, buttons advance the event or, in
 * trial mode, start a purchase. Otherwise the left stick walks or idles the character, and buttons
 * open the status screen or start a purchase. Registration adds the tick callback and caches the
 * sibling FieldCharacterComponent, which must be on the same owner before ticks run.
 */
using System;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.MathUtil;

namespace StarterGame2D.Components
{
  [TorqueXmlSchemaType]
  public class PlayerFieldControlComponent : T2DControlComponent, ITickObject
  {
    /// <summary>
    /// A stick counts as a walk command only when X or Y deflection exceeds 0.25; smaller values
    /// fall in the dead zone and idle the character.
    /// </summary>
    private float _stickThreshold = 0.25f;
    /// <summary>
    /// Cleared through SetControlEnabled to stop stick walking; the character is then set idle each
    /// tick, but the field buttons still work.
    /// </summary>
    private bool _controlEnabled = true;
    private FieldCharacterComponent _fieldCharacterComponent;
    /// <summary>
    /// Seconds left before another cycling button is accepted, 0 meaning ready. With dt 0.2 a press
    /// sets 0.5, and the timer reads 0.3, 0.1 and then 0 at the end of the press tick and the next
    /// two ticks, so a new press is accepted on the fourth tick.
    /// </summary>
    private float _bumperPressTimer;

    public T2DSceneObject SceneObject
    {
      get { return Owner as T2DSceneObject; }
    }

    #region ITickObject Members

    public virtual void ProcessTick(Move move, float dt)
    {
      // The status screen takes precedence over events and field movement; only one of the three
      // branches runs per tick.
      if (StarterGame2D.Dialog.StatusScreenSystem.IsActive())
      {
        // A null move means no input this tick: the buttons are skipped, but the cooldown below
        // still counts down.
        if (move != null)
        {
          if (move.Buttons[1].Pushed)
          {
            Dialog.StatusScreenSystem.CloseStatusScreen();
          }

          // Buttons 2, 4 and 5 share one cooldown. If two are pushed in the same tick, only the
          // first one checked runs, because it sets the timer before the next check.
          if (move.Buttons[2].Pushed && _bumperPressTimer == 0.0f)
          {
            Dialog.StatusScreenSystem.IncrementEquippedSpice();
            _bumperPressTimer = 0.5f;
          }

          if (move.Buttons[4].Pushed && _bumperPressTimer == 0.0f)
          {
            Dialog.StatusScreenSystem.DecrementCurrentCharacter();
            _bumperPressTimer = 0.5f;
          }

          if (move.Buttons[5].Pushed && _bumperPressTimer == 0.0f)
          {
            Dialog.StatusScreenSystem.IncrementCurrentCharacter();
            _bumperPressTimer = 0.5f;
          }
        }
      }
      else if (StarterGame2D.WorldInfo.ScenarioInfoSystem.IsEventActive())
      {
        // Button 0 advances the event; the trial-mode purchase on button 2 is checked only when
        // button 0 is not pushed in the same tick.
        if (move.Buttons[0].Pushed)
        {
          StarterGame2D.WorldInfo.ScenarioInfoSystem.PressEventButton();
        }
        else if (move.Buttons[2].Pushed && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
        {
          Profile.CurrentProfileHandler.AttemptPurchase();
        }
      }
      else
      {
        // While the status screen or a full-screen transition is animating, this whole block is
        // skipped: movement, the position record and both buttons. The character keeps its last
        // walk or idle state.
        if (!Dialog.StatusScreenSystem.IsTransitioning() && !ScreenEffects.FullScreenTransition.Transitioning())
        {
          if (((Math.Abs(move.Sticks[0].X) > _stickThreshold) || (Math.Abs(move.Sticks[0].Y) > _stickThreshold)) && _controlEnabled)
          {
            // The same threshold is passed on, so the direction is picked using the dead zone that
            // gated the walk.
            _fieldCharacterComponent.SetWalking(_fieldCharacterComponent.GetDirectionFromVector(new Vector2(move.Sticks[0].X, move.Sticks[0].Y), _stickThreshold));
          }
          else
          {
            _fieldCharacterComponent.SetIdle();
          }

          // Writes the owner's position into shared scenario state on every field tick, whether
          // the character is walking or idle.
          WorldInfo.ScenarioInfoSystem.LastPlayerPosition = SceneObject.Position;

        // The status screen and the purchase prompt open only while the character is standing
        // still.
        if (move.Buttons[3].Pushed && !_fieldCharacterComponent.IsMoving())
        {
          Dialog.StatusScreenSystem.OpenStatusScreen();
        }

        if (move.Buttons[2].Pushed && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode && !_fieldCharacterComponent.IsMoving())
        {
          Profile.CurrentProfileHandler.AttemptPurchase();
        }
      }
      }

      // The countdown runs after all branches, so it advances in every mode, including ticks with
      // a null move.
      if (_bumperPressTimer > 0.0f)
      {
        _bumperPressTimer -= dt;
        if (_bumperPressTimer <= 0.0f)
          _bumperPressTimer = 0.0f;
       }
    }

    public virtual void InterpolateTick(float k)
    {
    }

    #endregion

    public override void CopyTo(TorqueComponent obj)
    {
      base.CopyTo(obj);
    }

    public void SetControlEnabled(bool bEnabled)
    {
      _controlEnabled = bEnabled;
    }

    protected override bool _OnRegister(TorqueObject owner)
    {
      if (!base._OnRegister(owner) || !(owner is T2DSceneObject))
        return false;

      // Without this callback, ProcessTick is never called.
      ProcessList.Instance.AddTickCallback(Owner, this);

      // Looked up once here; ProcessTick uses this cached reference without checking it again.
      _fieldCharacterComponent = SceneObject.Components.FindComponent<FieldCharacterComponent>();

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
