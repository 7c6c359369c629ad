using System.Collections.Generic;

namespace GridEditor {
	public class FTK_enemyCombatDB {
		static FTK_enemyCombatDB gDB;
		Dictionary<FTK_enemyCombat.ID, FTK_enemyCombat> m_Entries = new Dictionary<FTK_enemyCombat.ID, FTK_enemyCombat>();

		void Add(FTK_enemyCombat _e) {
			m_Entries[_e.m_ID] = _e;
		}

		public static FTK_enemyCombatDB GetDB() {
			if (gDB == null) {
				gDB = new FTK_enemyCombatDB();
				gDB.Add(new FTK_enemyCombat { m_ID = FTK_enemyCombat.ID.batA, m_RaceTypes = new[] { FTK_enemyCombat.RaceType.beast }, m_CanDistract = true });
				gDB.Add(new FTK_enemyCombat { m_ID = FTK_enemyCombat.ID.goblinA, m_RaceTypes = new[] { FTK_enemyCombat.RaceType.humanoid }, m_CanEncourage = true, m_CanDistract = true });
				gDB.Add(new FTK_enemyCombat { m_ID = FTK_enemyCombat.ID.spiderA, m_RaceTypes = new[] { FTK_enemyCombat.RaceType.beast }, m_ImmuneDistract = true, m_CanEncourage = true });
			}
			return gDB;
		}

		public FTK_enemyCombat GetEntry(FTK_enemyCombat.ID _id) {
			return m_Entries[_id];
		}

		public static FTK_enemyCombat Get(FTK_enemyCombat.ID _id) {
			return GetDB().GetEntry(_id);
		}
	}
}
