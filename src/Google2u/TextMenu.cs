/*
 * A fixed table from menu text keys to English strings, built once when the class is first used
 * and read through GetText.
 */
using System.Collections.Generic;

namespace Google2u {
	/// <summary>
	/// Menu texts (the combat action buttons) by key.
	/// </summary>
	public class TextMenu {
		/// <summary>
		/// Keys match exactly, case included, under the default string comparer;
		/// FTK_proficiencyTable looks up the three target keys here for its battle buttons.
		/// </summary>
		static readonly Dictionary<string, string> gRows = new Dictionary<string, string> {
			{ "STR_battleButtonsStandardAttack", "Standard attack" },
			{ "STR_battleButtonsTargetSelf", "Target: self" },
			{ "STR_battleButtonsEliteFlee", "Elite Flee" },
			{ "STR_battleButtonsFlee", "Flee" },
			{ "STR_battleButtonsLeaveCombat", "Leave combat" },
			{ "STR_battleButtonsSingleTarget", "Target: single enemy" },
			{ "STR_battleButtonsTargetAll", "Target: all enemies" },
			{ "STR_battleButtonsDrawAttention", "Draw the enemies' attention" },
			{ "STR_battleButtonsEquipWeapon", "Equip Weapon" },
			{ "STR_battleButtonsPartyHeal", "Party Heal" },
			{ "STR_battleButtonsTargetParty", "Target: party" },
			{ "STR_battleButtonsPartyHealGodsbeard", "Use a godsbeard to heal the party" },
			{ "STR_battleButtonsReloadWeapon", "Reload Weapon" },
			{ "STR_battleButtonsYouMustReloadWeapon", "You must reload your weapon" },
			{ "STR_equipWeaponDescription", "Swap in a weapon from your pack" },
		};

		/// <summary>The text for _key, or null when the table has no such row.</summary>
		public static string GetText(string _key) {
			string text;
			// TryGetValue avoids the exception the indexer throws on a missing key, though a null
			// _key still throws ArgumentNullException.
			return gRows.TryGetValue(_key, out text) ? text : null;
		}
	}
}
