using System.Collections.Generic;

namespace GridEditor {
	public class FTK_miniEncounterDB {
		static FTK_miniEncounterDB gDB;
		Dictionary<FTK_miniEncounter.ID, FTK_miniEncounter> m_Entries = new Dictionary<FTK_miniEncounter.ID, FTK_miniEncounter>();

		void Add(FTK_miniEncounter.ID _id, FTK_enemyCombat.ID _featured) {
			m_Entries[_id] = new FTK_miniEncounter { m_ID = _id, m_FeaturedEnemy = _featured };
		}

		public static FTK_miniEncounterDB GetDB() {
			if (gDB == null) {
				gDB = new FTK_miniEncounterDB();
				gDB.Add(FTK_miniEncounter.ID.TreasureChest, FTK_enemyCombat.ID.None);
				gDB.Add(FTK_miniEncounter.ID.goblinDen, FTK_enemyCombat.ID.goblinA);
				gDB.Add(FTK_miniEncounter.ID.emptyHall, FTK_enemyCombat.ID.None);
			}
			return gDB;
		}

		public FTK_miniEncounter GetEntry(FTK_miniEncounter.ID _id) {
			return m_Entries[_id];
		}

		public static FTK_miniEncounter Get(FTK_miniEncounter.ID _id) {
			return GetDB().GetEntry(_id);
		}
	}
}
