namespace FTK {
	/// <summary>
	/// Keys of rows in the Google2u.TextMisc table.
	/// </summary>
	public static class TextMisc {
		public const string STR_TreasureChest = "STR_TreasureChest";
		public const string STR_TreasureChestMsg = "STR_TreasureChestMsg";
		public const string STR_ItemReceived = "STR_ItemReceived";
		public const string STR_ItemReceivedMsg = "STR_ItemReceivedMsg";
	}
}
