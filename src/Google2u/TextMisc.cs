using System.Collections.Generic;

namespace Google2u {
	/// <summary>
	/// Miscellaneous game texts (HUD comments, proficiency titles, loot panels) by key.
	/// </summary>
	public class TextMisc {
		static readonly Dictionary<string, string> gRows = new Dictionary<string, string> {
			{ "STR_HudEncourage", "Encouraged!" },
			{ "STR_HudDistract", "Distracted!" },
			{ "STR_ImmuneHud", "Immune!" },
			{ "STR_profTaunt", "Taunt" },
			{ "STR_profTauntDesc", "Draw the enemies' attacks" },
			{ "STR_profSweep", "Sweep" },
			{ "STR_profSweepDesc", "Strike every enemy" },
			{ "STR_profAimedShot", "Aimed Shot" },
			{ "STR_profAimedShotDesc", "A careful shot for more damage" },
			{ "STR_profHealParty", "Heal Party" },
			{ "STR_profHealPartyDesc", "Heal every party member" },
			{ "STR_TreasureChest", "Treasure Chest" },
			{ "STR_TreasureChestMsg", "You open the chest." },
			{ "STR_ItemReceived", "Item Received" },
			{ "STR_ItemReceivedMsg", "You receive an item." },
		};

		/// <summary>The text for _key, or null when the table has no such row.</summary>
		public static string GetText(string _key) {
			string text;
			return gRows.TryGetValue(_key, out text) ? text : null;
		}
	}
}
