/*
 * Static controller for the status screen. Opening builds six dialogs around a shared center. They
 * show one party member's name, level and experience, stats and spells, plus a header and list of
 * the party's runes. _currCharacter indexes PartyInfoSystem.PartyMembers. Changing the member, or
 * cycling that member's equipped rune through PartySpice, rewrites the five member-dependent
 * dialogs through _UpdateCharacterDisplay. The runes header stays unchanged. IsActive and
 * IsTransitioning report only on the header dialog, which stands in for the whole group.
 */
using System;
using System.Linq;
using System.Text;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using StarterGame2D.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using StarterGame2D.WorldInfo;
using StarterGame2D.Utility;
using StarterGame2D.ScreenEffects;

namespace StarterGame2D.Dialog
{
	/// <summary>
	/// Analogous to the equipment screen
	/// </summary>
	public static class StatusScreenSystem
	{
		private static int _currCharacter = 0;

		#region Public Interface

		public static void OpenStatusScreen()
		{
			// Opening always starts at the first party member, so the party must hold at least one
			// member.
			_currCharacter = 0;

			HeroData currPlayerData = _GetCurrCharacter();

			Vector2 screenCenter = Vector2.Zero;
			// Every dialog is positioned relative to this shifted center. CloseStatusScreen
			// repeats the same (-25, -75) offset so the dialogs close toward the same point.
			Vector2 dialogOffset = new Vector2(-25f, -75f);

			screenCenter += dialogOffset;
			DialogSystem.OpenDialog(
				DialogTypes.StatusCharacterHeader,
				screenCenter,
				screenCenter + new Vector2(-391f, -210f),
				new Vector2(202f, DialogSystem.OptionHeight),
				currPlayerData.HeroName);

			DialogSystem.OpenDialog(
				DialogTypes.StatusCharacterLevel,
				screenCenter,
				screenCenter + new Vector2(-391f, -112.5f),
				new Vector2(202f, DialogSystem.OptionHeight * 4f),
				_GetCharLevelString( currPlayerData ) );

			DialogSystem.OpenDialog(
				DialogTypes.StatusCharacterStats,
				screenCenter,
				screenCenter + new Vector2(-126.5f, -138.5f),
				new Vector2(270f, DialogSystem.OptionHeight * 6f),
				_GetCharStatsString( currPlayerData ) );

			// The spell box height comes from _GetSpellListHeight (18 option rows) plus 40 for
			// padding.
			DialogSystem.OpenDialog(
				DialogTypes.StatusSpellList,
				screenCenter,
				screenCenter + new Vector2(310f, 45f),
				new Vector2(560f, _GetSpellListHeight(currPlayerData) + 40f),
				_GetCharSpellListString( currPlayerData ) );

			DialogSystem.OpenDialog(
				DialogTypes.StatusSpiceHeader,
				screenCenter,
				screenCenter + new Vector2(-248f, -14f),
				new Vector2(494f, DialogSystem.OptionHeight),
				" Party Runes");

			DialogSystem.OpenDialog(
				DialogTypes.StatusSpiceList,
				screenCenter,
				screenCenter + new Vector2(-248f, 199f),
				new Vector2(494f, _GetSpiceListHeight()+10f),
				_GetSpiceList(currPlayerData));

			ButtonGuideUI.SetGuideText( GuideStrings.StatusScreen );
		}

		public static void CloseStatusScreen()
		{
			// Must match the center used in OpenStatusScreen.
			Vector2 screenCenter = Vector2.Zero;
			Vector2 dialogOffset = new Vector2(-25f, -75f);
			
			screenCenter += dialogOffset;
			DialogSystem.CloseDialog(DialogTypes.StatusCharacterHeader, screenCenter);
			DialogSystem.CloseDialog(DialogTypes.StatusCharacterLevel, screenCenter);
			DialogSystem.CloseDialog(DialogTypes.StatusCharacterStats, screenCenter);
			DialogSystem.CloseDialog(DialogTypes.StatusSpellList, screenCenter);
			DialogSystem.CloseDialog(DialogTypes.StatusSpiceHeader, screenCenter);
			DialogSystem.CloseDialog(DialogTypes.StatusSpiceList, screenCenter);

			ButtonGuideUI.SetGuideText( GuideStrings.UseLSToMove );
		}

		public static bool IsTransitioning()
		{
			return DialogSystem.IsDialogTransitioning(DialogTypes.StatusCharacterHeader);
		}

		public static bool IsActive()
		{
			return DialogSystem.IsDialogOpen(DialogTypes.StatusCharacterHeader);
		}

		public static void DecrementCurrentCharacter()
		{
			// Wraps backward: in a three-member party, index 0 becomes -1 and then 2.
			_currCharacter--;
			if (_currCharacter < 0)
			{
				_currCharacter = PartyInfoSystem.PartyMembers.Count - 1;
			}

			_UpdateCharacterDisplay();
		}

		public static void IncrementCurrentCharacter()
		{
			_currCharacter++;
			// Wraps forward: in a three-member party, index 2 becomes 3 and then 0.
			if (_currCharacter >= PartyInfoSystem.PartyMembers.Count)
			{
				_currCharacter = 0;
			}

			_UpdateCharacterDisplay();
		}

		public static void IncrementEquippedSpice()
		{
			HeroData currChar = _GetCurrCharacter();
			// Stays -1 when nothing is equipped or the equipped rune is not in the party list, so
			// the increment below selects entry 0.
			int equippedSpiceIndex = -1;
			for (int iter = 0; iter < PartyInfoSystem.PartySpice.Count; ++iter)
			{
				if( PartyInfoSystem.PartySpice[iter] == currChar.EquippedSpice )
				{
					equippedSpiceIndex = iter;
					break;
				}
			}

			equippedSpiceIndex++;
			// Example with three runes: equipped index 2 becomes 3, which wraps to 0.
			if( equippedSpiceIndex >= PartyInfoSystem.PartySpice.Count )
			{
				equippedSpiceIndex = 0;
			}

			// With no runes the wrapped index 0 is still out of range, so the equipped rune is
			// left as it was.
			if( PartyInfoSystem.PartySpice.Count > 0 )
			{
				currChar.EquippedSpice = PartyInfoSystem.PartySpice[ equippedSpiceIndex ];
			}

			_UpdateCharacterDisplay();
		}

		#endregion

		#region Implementation

		private static void _UpdateCharacterDisplay()
		{
			HeroData currCharacter = _GetCurrCharacter();
			DialogSystem.UpdateDialogContents(DialogTypes.StatusCharacterHeader, currCharacter.HeroName);
			DialogSystem.UpdateDialogContents(DialogTypes.StatusCharacterLevel, _GetCharLevelString(currCharacter));
			DialogSystem.UpdateDialogContents(DialogTypes.StatusCharacterStats, _GetCharStatsString(currCharacter));
			DialogSystem.UpdateDialogContents(DialogTypes.StatusSpellList, _GetCharSpellListString(currCharacter));
			DialogSystem.UpdateDialogContents(DialogTypes.StatusSpiceList, _GetSpiceList(currCharacter));
		}

		private static HeroData _GetCurrCharacter()
		{
			return PartyInfoSystem.PartyMembers[_currCharacter];
		}

		private static string _GetCharLevelString(HeroData currCharacter)
		{
			string charLevel = "Level: " + currCharacter.Level + "\n\n";
			charLevel += "Exp: " + currCharacter.ExperiencePoints + "\n";
			charLevel += "Next: " + currCharacter.ExperienceForNextLevel;
			
			return charLevel;
		}

		private static string _GetCharStatsString(HeroData currCharacter)
		{
			string currChar = "HP: " + currCharacter.MaxHP + "\n";
			currChar += "MP: " + currCharacter.MaxMP + "\n";
			currChar += "Attack: " + currCharacter.Attack + "\n";
			currChar += "Defense: " + currCharacter.Defense + "\n";
			currChar += "Agility: " + currCharacter.Agility + "\n";
			// A member with no rune equipped shows None as their element.
			currChar += "Element: " + (currCharacter.EquippedSpice != null ? currCharacter.EquippedSpice.Affinity : ElementalAffinity.None).ToString() + "\n";

			return currChar;
		}

		private static float _GetSpellListHeight(HeroData currCharacter)
		{
			// Fixed at 12 + 3 + 3 = 18 option heights, whatever the member.
			return (DialogSystem.OptionHeight * 12) + (DialogSystem.OptionHeight * 3) + (DialogSystem.OptionHeight * 3);
		}

		/// <summary>
		/// Counts the member's inherent spells plus those granted by the equipped rune, if any.
		/// </summary>
		private static int _GetCharSpellListCount(HeroData currCharacter)
		{
			int spellCount = 0;

			spellCount += currCharacter.InherentSpellList.Count;
			if (currCharacter.EquippedSpice != null)
			{
				spellCount += currCharacter.EquippedSpice.SpellList.Count;
			}

			return spellCount;
		}

		private static string _GetCharSpellListString(HeroData currCharacter)
		{
			string spellList = "Learned Spells:" + "\n";

			foreach (SpellData spell in currCharacter.InherentSpellList)
			{
				spellList += " " + spell.DisplayName + "\n";
			}

			spellList += "\n";

			spellList += "Rune Spells:" + "\n";
			if (currCharacter.EquippedSpice != null)
			{
				foreach( SpiceSpellData spell in currCharacter.EquippedSpice.SpellList )
				{
					// Shows the member's knowledge of each rune spell out of 100. The learn rate
					// is truncated to an integer, so 1.5 prints as x1.
					spellList += " " + spell.SpellData.DisplayName + " [" + currCharacter.GetSpellKnowledge(spell.SpellData) + "/100]";
					spellList += " Learn Rate: x" + (int)spell.LearnRate + "\n";
				}
			}

			return spellList;
		}

		private static float _GetSpiceListHeight()
		{
			return DialogSystem.OptionHeight * 12.0f;
		}

		private static string _GetSpiceList(HeroData currCharacter)
		{
			string spiceString = "";
			foreach (SpiceData spice in PartyInfoSystem.PartySpice)
			{
				// A newline goes only between entries, so the string has no trailing newline and
				// is empty when the party has no runes.
				if (spiceString != "")
				{
					spiceString += "\n";
				}

				spiceString += " " + spice.DisplayName;
				// Marks whichever list entry equals the member's equipped rune.
				if (currCharacter.EquippedSpice == spice)
				{
					spiceString += " [EQUIPPED]";
				}
			}

			return spiceString;
		}

		#endregion
	}
}
