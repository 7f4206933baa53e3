/*
 * Drives the field's status screen through simulated pad input. A standing leader opens it with Y,
 * and the bumpers, X and B then switch the shown party member, change that member's rune and close
 * the screen. Each test coroutine starts with InTheField, which sets up the field and resets the
 * static party, then ticks buttons through GameHost and reads the screen's dialogs by DialogTypes.
 * Expected texts are built from the hero's own stats, so they hold whatever those numbers are.
 * Each coroutine ends by closing the screen, waiting for the rune list dialog to close and
 * cleaning up the field.
 */
using System.Collections;
using System.Collections.Generic;
using StarterGame2D.Dialog;
using StarterGame2D.Entities;
using StarterGame2D.ScreenEffects;
using StarterGame2D.WorldInfo;
using Xunit;

namespace StarterGame2D.Tests
{
    public class StatusTests
    {
        /// <summary>
        /// The rune list while Jack is shown at the start: one line per rune, each led by a space,
        /// with the equipped one marked. The marker follows the shown character's rune, so Denny
        /// with no rune shows no marker, and after he equips the first rune the text equals this
        /// again.
        /// </summary>
        private const string StartingRunes = " Burn [EQUIPPED]\n Aqua\n Stone\n Solace";

        [Fact]
        public void YInTheFieldOpensTheStatusScreenWhenStandingWithStatsSpellsAndRunes()
        {
            GameHost.Run(Opens());
        }

        [Fact]
        public void BumpersSwitchCharacterXCyclesTheRuneAndBCloses()
        {
            GameHost.Run(SwitchesCyclesCloses());
        }

        private IEnumerator Opens()
        {
            yield return InTheField();
            HeroData jack = PartyInfoSystem.PartyMembers[0];

            // Button 3 is Y. Pressed with the stick pushed right it leaves the screen shut; the
            // same press with the stick at rest opens it.
            GameHost.Tick(GameHost.MoveOf(1, 0, 3));
            Assert.False(StatusScreenSystem.IsActive());
            GameHost.Tick(GameHost.MoveOf(0, 0, 3));
            Assert.True(StatusScreenSystem.IsActive());

            Assert.Equal("Jack", Field.DialogText(DialogTypes.StatusCharacterHeader));
            // Built from Jack's own fields, so the check holds whatever his starting numbers are;
            // note the blank line after the level.
            Assert.Equal("Level: " + jack.Level + "\n\nExp: " + jack.ExperiencePoints + "\nNext: " + jack.ExperienceForNextLevel,
                Field.DialogText(DialogTypes.StatusCharacterLevel));
            Assert.Equal("HP: " + jack.MaxHP + "\nMP: " + jack.MaxMP + "\nAttack: " + jack.Attack + "\nDefense: " + jack.Defense +
                "\nAgility: " + jack.Agility + "\nElement: Fire\n", Field.DialogText(DialogTypes.StatusCharacterStats));
            string spells = Field.DialogText(DialogTypes.StatusSpellList);
            Assert.StartsWith("Learned Spells:\n", spells);
            Assert.EndsWith("\nRune Spells:\n Fire Wave I [" + jack.GetSpellKnowledge(EntityDatabase.GetSpell(SpellTypes.FireWave1)) +
                "/100] Learn Rate: x1\n", spells);
            Assert.Equal(" Party Runes", Field.DialogText(DialogTypes.StatusSpiceHeader));
            Assert.Equal(StartingRunes, Field.DialogText(DialogTypes.StatusSpiceList));

            StatusScreenSystem.CloseStatusScreen();
            // Closing takes time; waiting up to 60 for the rune list dialog to close lets Cleanup
            // run only after the screen has gone.
            yield return GameHost.Until(() => DialogSystem.IsDialogClosed(DialogTypes.StatusSpiceList), 60);
            yield return Field.Cleanup();
        }

        private IEnumerator SwitchesCyclesCloses()
        {
            yield return InTheField();
            HeroData denny = PartyInfoSystem.PartyMembers[1];
            // Clearing Denny's rune gives the no-rune case: element None and an empty Rune Spells
            // section.
            denny.EquippedSpice = null;

            // LB from the first character wraps to the last: Denny, without a rune
            GameHost.Tick(GameHost.MoveOf(0, 0, 3));
            // Button 4 (LB) is pressed on the tick right after Y opened the screen on Jack.
            GameHost.Tick(GameHost.MoveOf(0, 0, 4));
            Assert.Equal("Denny", Field.DialogText(DialogTypes.StatusCharacterHeader));
            Assert.EndsWith("Element: None\n", Field.DialogText(DialogTypes.StatusCharacterStats));
            Assert.EndsWith("\nRune Spells:\n", Field.DialogText(DialogTypes.StatusSpellList));
            Assert.DoesNotContain("[EQUIPPED]", Field.DialogText(DialogTypes.StatusSpiceList));

            // X right after a bumper is held off; half a second later it equips the first rune
            GameHost.Tick(GameHost.MoveOf(0, 0, 2));
            Assert.Null(denny.EquippedSpice);
            // Thirty-one frames outlast the hold-off after the bumper, so the next X is taken.
            yield return GameHost.Frames(31);
            GameHost.Tick(GameHost.MoveOf(0, 0, 2));
            // With runes in the party, X equips the first, and the element and rune spells then
            // follow it.
            Assert.Same(EntityDatabase.GetSpice(SpiceTypes.RedZone), denny.EquippedSpice);
            Assert.Equal(StartingRunes, Field.DialogText(DialogTypes.StatusSpiceList));
            Assert.EndsWith("Element: Fire\n", Field.DialogText(DialogTypes.StatusCharacterStats));
            Assert.Contains("Rune Spells:\n Fire Wave I [", Field.DialogText(DialogTypes.StatusSpellList));

            // RB from the last wraps to the first
            yield return GameHost.Frames(31);
            // Button 5 is RB, pressed after another 31-frame wait.
            GameHost.Tick(GameHost.MoveOf(0, 0, 5));
            Assert.Equal("Jack", Field.DialogText(DialogTypes.StatusCharacterHeader));

            // with no runes, X leaves the rune as it is
            PartyInfoSystem.PartySpiceTypes = new List<SpiceTypes>();
            // The list is emptied before the wait, so the X press finds no runes and Jack keeps
            // RedZone.
            yield return GameHost.Frames(31);
            GameHost.Tick(GameHost.MoveOf(0, 0, 2));
            Assert.Same(EntityDatabase.GetSpice(SpiceTypes.RedZone), PartyInfoSystem.PartyMembers[0].EquippedSpice);

            // B closes
            GameHost.Tick(GameHost.MoveOf(0, 0, 1));
            Assert.False(StatusScreenSystem.IsActive());
            // Button 1 (B) closed the screen at once; the dialogs still need up to 60 to finish
            // closing.
            yield return GameHost.Until(() => DialogSystem.IsDialogClosed(DialogTypes.StatusSpiceList), 60);
            yield return Field.Cleanup();
        }

        /// <summary>The starting party, its leader standing in the field under player control.</summary>
        private IEnumerator InTheField()
        {
            yield return Field.Setup(WorldLocation.Unidentified, CreatureTypes.Hero);
            // Reset runs after Setup and restores the static party, undoing changes from the other
            // test such as Denny's cleared rune and the emptied rune list.
            PartyInfoSystem.Reset();
            // Waits up to 300 until the full-screen transition ends and no status header is open,
            // so the leader is under control and no status screen from an earlier run remains.
            yield return GameHost.Until(() => !FullScreenTransition.Transitioning() && DialogSystem.IsDialogClosed(DialogTypes.StatusCharacterHeader), 300);
        }
    }
}
