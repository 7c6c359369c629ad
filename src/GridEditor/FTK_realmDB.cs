using System.Collections.Generic;

namespace GridEditor {
	public class FTK_realmDB {
		static FTK_realmDB gDB;

		Dictionary<FTK_realm.ID, FTK_realm> m_Entries = new Dictionary<FTK_realm.ID, FTK_realm> {
			{ FTK_realm.ID.None, new FTK_realm() },
			{ FTK_realm.ID.Grassland, new FTK_realm() },
			{ FTK_realm.ID.Swamp, new FTK_realm() },
			{ FTK_realm.ID.Ocean, new FTK_realm { m_IsOcean = true } },
		};

		public static FTK_realmDB GetDB() {
			if (gDB == null) gDB = new FTK_realmDB();
			return gDB;
		}

		public FTK_realm GetEntry(FTK_realm.ID _id) {
			return m_Entries[_id];
		}

		public static FTK_realm Get(FTK_realm.ID _id) {
			return GetDB().GetEntry(_id);
		}
	}
}
