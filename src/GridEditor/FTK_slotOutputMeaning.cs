namespace GridEditor {
	/// <summary>
	/// What a slot roll's outcome does; m_BypassOnlineHud outcomes open their own panel instead of
	/// showing HUD text.
	/// </summary>
	public class FTK_slotOutputMeaning {
		public enum ID {
			None, ChaosUp, ChaosDown, ResetChaos, MaxChaos, LifePoolUp, LifePoolDown,
			Unlucky, Feeble, Blind, Foolish, Clumsy, Unwell, Lethargic, RandomCurse,
			Damage, Death, GainHP, FullHeal, FullPartyHeal, GainXP, LoseXP, NextLevel, Poison,
			GainAllFocus, LoseAllFocus, DoubleGold, LoseAllGold, SkipTurn, MaxFocus, LoseAllXP,
			LoseBeltItem, LosePackItem, LoseEquippedItem, LoseGold, GainGold, ShipDamage, ShipRepair,
			AddMovement, LoseMovement, PartyCurse, PartyDeath, PartyDamage,
			TreasureChest, RoyalChest, GainItem, Fight, RandomHex, ShipWreck, DungeonBack, DungeonForward
		}

		public ID m_ID;
		public bool m_BypassOnlineHud;
	}
}
