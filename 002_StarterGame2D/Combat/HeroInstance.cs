using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;

using StarterGame2D.Combat.Actions;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;

using Microsoft.Xna.Framework;

namespace StarterGame2D.Combat
    {
    /// <summary>
    /// Player-controlled combatant. Its action is picked through a chain of TextMenu dialogs:
    /// action, then spell, then target, then Done. Each step waits for the previous dialog's
    /// transition to finish.
    /// </summary>
    public class HeroInstance : CreatureInstance
        {
        List<CreatureInstance> _currentTargetList;
        HeroPromptState _promptState;
        HeroPromptState _nextPromptState;

        /// <summary>
        /// Constructor
        /// </summary>
        public HeroInstance(CombatAllegiance allegiance, CreatureData creatureData) :
            base(allegiance, creatureData)
            {
            // Done has no case in UpdateDecision, so the instance stays idle until PromptForAction
            // is called.
            _promptState = HeroPromptState.Done;
            }

        /// <summary>
        /// Lets the creature know that it has action choices to make.
        /// </summary>
        /// <param name="allyList">A list of this creature's allies</param>
        /// <param name="enemyList">A list of this creature's enemies</param>
        public override void PromptForAction(List<CreatureInstance> allyList, List<CreatureInstance> enemyList)
            {
            _PromptForActionCommon(allyList, enemyList);
            _promptState = HeroPromptState.Starting;
            _nextPromptState = HeroPromptState.Starting;
            

            // let's show the action choices
            ChangePromptState(HeroPromptState.SelectingAction, false);
            }

        /// <summary>
        /// A non-instant change only records the target state and parks in WaitingOnDialog.
        /// UpdateDecision applies it once the TextMenu stops transitioning, so a new dialog never
        /// opens while the old one is still closing. An instant change builds and opens that
        /// state's dialog at once.
        /// </summary>
        void ChangePromptState(HeroPromptState newPrompt, bool bInstant)
            {
            if (bInstant)
                {
                _promptState = newPrompt;
                _nextPromptState = newPrompt;

                switch (_promptState)
                    {
                    case HeroPromptState.WaitingOnDialog:
                        {
                        break;
                        }
                    case HeroPromptState.SelectingAction:
                        {
                        string dialogString = "";
                        // The loop walks the enum in order, so option index equals the
                        // HeroActionChoice value. SetOptionEnabled((int)HeroActionChoice.Magic)
                        // depends on this.
                        int lastChoiceIndex = 0;
                        for (int choiceIndex = 0; choiceIndex < (int)HeroActionChoice.MAX; choiceIndex++)
                            {
                            lastChoiceIndex = choiceIndex;
                            dialogString += _GetActionString((HeroActionChoice)choiceIndex);

                            // add a note indicating if they can't use this action
                            if (choiceIndex == (int)HeroActionChoice.Magic && !HasCastableSpells())
                                {
                                dialogString += NoSpellsAtAll() ? " [NO SPELLS]" : " [MP TOO LOW]";
                                }

                            // No newline after the last entry. Otherwise the text would have one
                            // more line than there are options.
                            if (choiceIndex < (int)(HeroActionChoice.MAX - 1))
                                {
                                dialogString += "\n";
                                }
                            }

                        // open the dialog we'll use for selecting an action
                        _OpenDialog(lastChoiceIndex + 1, dialogString);
                        break;
                        }
                    case HeroPromptState.SelectingSpell:
                        {
                        string dialogString = "";

                        // build the dialog
                        for (int spellIndex = 0; spellIndex < SpellList.Count; spellIndex++)
                            {
                            // Newlines go only between entries. An empty spell list gives an empty
                            // string and a zero-option dialog.
                            if (dialogString != "")
                                {
                                dialogString += "\n";
                                }

                            dialogString += SpellList[spellIndex].DisplayName;

                            // add a note indicating if they can't use this spell
                            if (SpellList[spellIndex].MPCost > MP)
                                {
                                dialogString += " [MP TOO LOW]";
                                }
                            else
                                {
                                dialogString += " [" + SpellList[spellIndex].MPCost + " MP]";
                                }
                            }
                        // open the dialog we'll use for selecting an action
                        _OpenDialog(SpellList.Count, dialogString);
                        break;
                        }
                    case HeroPromptState.SelectingTarget:
                        {
                        // make sure we're picking the right target list
                        if (_currentAction.TargetAllies)
                            {
                            _currentTargetList = _allyList;
                            }
                        else
                            {
                            _currentTargetList = _enemyList;
                            }

                        string dialogString = "";
                        for (int targetIndex = 0; targetIndex < _currentTargetList.Count; targetIndex++)
                            {
                            if (dialogString != "")
                                {
                                dialogString += "\n";
                                }

                            dialogString += _currentTargetList[targetIndex].DisplayName;
                            }

                        // open the dialog we'll use to select a target
                        _OpenDialog(_currentTargetList.Count, dialogString);
                        break;
                        }
                    case HeroPromptState.Done:
                        {
                        // Set only when Done is entered after the wait. DecidedOnAction also
                        // checks that the dialog has finished transitioning.
                        _decidedOnAction = true;
                        break;
                        }
                    }
                }
            else
                {
                _promptState = HeroPromptState.WaitingOnDialog;
                _nextPromptState = newPrompt;
                }
            }

        /// <summary>
        /// Updates the current decision the character is making.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public override void UpdateDecision(GameTime gameTime)
            {
            // Starting and Done have no case and do nothing here.
            switch (_promptState)
                {
                case HeroPromptState.WaitingOnDialog:
                    {
                    // are we clear to move on to the next prompt state, yet?
                    if (!DialogSystem.IsDialogTransitioning(DialogTypes.TextMenu))
                        {
                        // time to make the next prompt
                        ChangePromptState(_nextPromptState, true);
                        }
                    break;
                    }
                case HeroPromptState.SelectingAction:
                    {
                    // check for a choice made
                    if (DialogSystem.ChoiceMade())
                        {
                        _EvaluateActionChoice();
                        }
                    else
                        {
                        // if we're not transitioning, evaluate options' enable states
                        if (!DialogSystem.IsDialogTransitioning(DialogTypes.TextMenu))
                            {
                            // check our options - can't select magic without having enough MP for a spell
                            if (!HasCastableSpells())
                                {
                                // This runs every frame while the menu is not transitioning. It
                                // only ever disables options, never re-enables them.
                                DialogSystem.SetOptionEnabled((int)HeroActionChoice.Magic, false);
                                }

                            // check our options - can't retreat if retreat is not possible
                            if (!CombatEngine.RetreatIsPossible)
                                {
                                DialogSystem.SetOptionEnabled((int)HeroActionChoice.Run, false);
                                }
                            }
                        }
                    break;
                    }
                case HeroPromptState.SelectingSpell:
                    {
                    // check for a choice made
                    if (DialogSystem.ChoiceMade())
                        {
                        _EvaluateSpellChoice();
                        }
                    // check for a user cancellation
                    else if (DialogSystem.ChoiceCanceled())
                        {
                        _CancelToActionChoice();
                        }
                    else
                        {
                        // if we're not transitioning, evaluate options' enable states
                        if (!DialogSystem.IsDialogTransitioning(DialogTypes.TextMenu))
                            {
                            // check our options - can't select a spell unless the MP cost is less than our MP
                            for (int spellIndex = 0; spellIndex < SpellList.Count; spellIndex++)
                                {
                                if (SpellList[spellIndex].MPCost > MP)
                                    {
                                    // Option index matches the SpellList index because the dialog
                                    // lists spells in list order.
                                    DialogSystem.SetOptionEnabled(spellIndex, false);
                                    }
                                }
                            }
                        }
                    break;
                    }
                case HeroPromptState.SelectingTarget:
                    {
                    // check for a choice made
                    if (DialogSystem.ChoiceMade())
                        {
                        // This also moves the prompt toward Done. The highlighted target is
                        // cleared below either way.
                        _EvaluateTargetChoice();

                        // clear the current target - we don't need to display it anymore
                        CombatEngine.CurrentTarget = null;
                        }
                    // check for a user cancellation
                    else if (DialogSystem.ChoiceCanceled())
                        {
                        // Cancel from the spell or target menu returns to the action menu. The
                        // half-built _currentAction is left in place and gets replaced by the next
                        // choice.
                        _CancelToActionChoice();

                        // clear the current target - we don't need to display it anymore
                        CombatEngine.CurrentTarget = null;
                        }
                    else
                        {
                        // get the index of the target being selected
                        int targetIndex = DialogSystem.GetCursorIndex();

                        // update the current target in the combat engine to make the scene object selectable
                        CombatEngine.CurrentTarget = _currentTargetList[targetIndex];
                        }
                    break;
                    }
                }   // end of switch
            }

        /// <summary>
        /// Displays a dialog
        /// </summary>
        /// <param name="choiceCount">How many options/choices/cursor positions there should be</param>
        /// <param name="dialogString">The string describing the dialog</param>
        void _OpenDialog(int choiceCount, string dialogString)
            {
            // Height grows with the option count plus 10 of padding. For example, 4 options give 4
            // * OptionHeight + 10. The dialog is anchored at AvatarPosition with the given offset.
            DialogSystem.OpenDialog(DialogTypes.TextMenu, AvatarPosition,
                new Vector2(0.0f, 55.0f), new Vector2(400, (DialogSystem.OptionHeight * choiceCount) + 10), dialogString);
            }

        /// <summary>
        /// Handles a player/user action choice.
        /// </summary>
        void _EvaluateActionChoice()
            {
            // The dialog is closed first. The next prompt state is deferred, so the next menu
            // opens only after this close finishes.
            DialogSystem.CloseDialog(DialogTypes.TextMenu, AvatarPosition);

            // here's our selected action
            HeroActionChoice actionChoice = (HeroActionChoice)DialogSystem.GetChosenIndex();

            // check what the choice is and build the creature instance's action 
            // for the combat engine to execute after it has made its decision
            switch (actionChoice)
                {
                case HeroActionChoice.Attack:
                    {
                    // instantiate the action
                    _currentAction = new AttackAction();

                    // now figure out the target
                    _currentAction.Instigator = this;

                    // select a target
                    ChangePromptState(HeroPromptState.SelectingTarget, false);
                    break;
                    }
                case HeroActionChoice.Defend:
                    {
                    // instantiate the action
                    _currentAction = new DefendAction();

                    // we're not trying to defend someone else, so owner/target are same
                    _currentAction.Instigator = this;
                    // Self-targeted, so no target menu is needed.
                    _currentAction.Target = this;

                    // we're done
                    ChangePromptState(HeroPromptState.Done, false);
                    break;
                    }
                // No action is created yet. _EvaluateSpellChoice builds it from the chosen spell.
                case HeroActionChoice.Magic:
                    {
                    // select from the current spell list
                    ChangePromptState(HeroPromptState.SelectingSpell, false);
                    break;
                    }
                case HeroActionChoice.Run:
                    {
                    // attempt to escape from the battle
                    _currentAction = new RunAction();

                    // owner/target are same
                    _currentAction.Instigator = this;
                    // Self-targeted. Whether a retreat is possible is shown in the menu text, and
                    // the option is disabled when it is not.
                    _currentAction.Target = this;

                    // we're done
                    ChangePromptState(HeroPromptState.Done, false);
                    break;
                    }
                }

            // reset the choice
            DialogSystem.ResetChoice();
            }

        /// <summary>
        /// Handles a spell choice.
        /// </summary>
        void _EvaluateSpellChoice()
            {
            // get the index in the list of current spells of what the user selected
            int spellIndex = DialogSystem.GetChosenIndex();

            // create the action instance
            _currentAction = SpellList[spellIndex].GetActionInstance();
            // The target is filled in later by _EvaluateTargetChoice.
            _currentAction.Instigator = this;

            // close the dialog
            DialogSystem.CloseDialog(DialogTypes.TextMenu, AvatarPosition);

            // reset choice
            DialogSystem.ResetChoice();

            // select a target
            ChangePromptState(HeroPromptState.SelectingTarget, false);
            }

        /// <summary>
        /// Handles a target choice.
        /// </summary>
        void _EvaluateTargetChoice()
            {
            // get the index in the list of current targets of what the user selected
            int targetIndex = DialogSystem.GetChosenIndex();

            // set the target
            _currentAction.Target = _currentTargetList[targetIndex];

            // close the dialog
            DialogSystem.CloseDialog(DialogTypes.TextMenu, AvatarPosition);

            // reset choice
            DialogSystem.ResetChoice();

            // we're done
            ChangePromptState(HeroPromptState.Done, false);
            }

        /// <summary>
        /// Cancels a target or spell selection and returns to the action selection dialog prompt
        /// </summary>
        void _CancelToActionChoice()
            {
            // close the dialog
            DialogSystem.CloseDialog(DialogTypes.TextMenu, AvatarPosition);

            // prompt again for an action
            ChangePromptState(HeroPromptState.SelectingAction, false);
            }

        /// <summary>
        /// Gets a displayable string for the action type.
        /// </summary>
        /// <param name="actionChoice">The action type</param>
        /// <returns>The string version of the type</returns>
        string _GetActionString(HeroActionChoice actionChoice)
            {
            switch (actionChoice)
                {
                case HeroActionChoice.Attack:
                    return "Attack";
                case HeroActionChoice.Magic:
                    // The Magic action is labelled "Rune" in the menu.
                    return "Rune";
                case HeroActionChoice.Defend:
                    return "Defend";
                case HeroActionChoice.Run:
                    string runString = "Flee";
                    // The label gets a marker when escape is impossible; the option is also
                    // disabled in UpdateDecision.
                    if (!CombatEngine.RetreatIsPossible)
                        {
                        runString += " [NO ESCAPE!]";
                        }
                    return runString;
                default:
                    // Reached only for MAX or out-of-range values.
                    return "DUMMY STRING";
                }
            }

        /// <summary>
        /// Gets a value indicating whether the creature has made an action decision.
        /// </summary>
        /// <returns></returns>
        public override bool DecidedOnAction()
            {
            // Both conditions are needed, so combat does not proceed while the last menu is still
            // closing.
            return _decidedOnAction && !DialogSystem.IsDialogTransitioning(DialogTypes.TextMenu);
            }

        }
    }
