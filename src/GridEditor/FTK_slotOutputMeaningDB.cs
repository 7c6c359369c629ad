using System;

namespace GridEditor {
	public class FTK_slotOutputMeaningDB : FTK_DB<FTK_slotOutputMeaningDB, FTK_slotOutputMeaning.ID, FTK_slotOutputMeaning> {
		/// <summary>Outcomes that open a panel of their own (loot, fight) rather than HUD text.</summary>
		static readonly FTK_slotOutputMeaning.ID[] gBypassHud = {
			FTK_slotOutputMeaning.ID.TreasureChest, FTK_slotOutputMeaning.ID.RoyalChest,
			FTK_slotOutputMeaning.ID.GainItem, FTK_slotOutputMeaning.ID.Fight
		};

		protected override void Fill() {
			foreach (FTK_slotOutputMeaning.ID id in Enum.GetValues(typeof(FTK_slotOutputMeaning.ID))) {
				m_Entries[id] = new FTK_slotOutputMeaning { m_ID = id, m_BypassOnlineHud = Array.IndexOf(gBypassHud, id) >= 0 };
			}
		}
	}
}
