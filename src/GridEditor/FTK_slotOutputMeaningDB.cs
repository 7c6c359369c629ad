using System;
using System.Collections.Generic;

namespace GridEditor {
	public class FTK_slotOutputMeaningDB {
		static FTK_slotOutputMeaningDB gDB;
		/// <summary>Outcomes that open a panel of their own (loot, fight) rather than HUD text.</summary>
		static readonly FTK_slotOutputMeaning.ID[] gBypassHud = {
			FTK_slotOutputMeaning.ID.TreasureChest, FTK_slotOutputMeaning.ID.RoyalChest,
			FTK_slotOutputMeaning.ID.GainItem, FTK_slotOutputMeaning.ID.Fight
		};
		Dictionary<FTK_slotOutputMeaning.ID, FTK_slotOutputMeaning> m_Entries = new Dictionary<FTK_slotOutputMeaning.ID, FTK_slotOutputMeaning>();

		public static FTK_slotOutputMeaningDB GetDB() {
			if (gDB == null) {
				gDB = new FTK_slotOutputMeaningDB();
				foreach (FTK_slotOutputMeaning.ID id in Enum.GetValues(typeof(FTK_slotOutputMeaning.ID))) {
					gDB.m_Entries[id] = new FTK_slotOutputMeaning { m_ID = id, m_BypassOnlineHud = Array.IndexOf(gBypassHud, id) >= 0 };
				}
			}
			return gDB;
		}

		public FTK_slotOutputMeaning GetEntry(FTK_slotOutputMeaning.ID _id) {
			return m_Entries[_id];
		}

		public static FTK_slotOutputMeaning Get(FTK_slotOutputMeaning.ID _id) {
			return GetDB().GetEntry(_id);
		}
	}
}
