using System.Collections.Generic;

namespace GridEditor {
	public class FTK_itembaseDB {
		static FTK_itembaseDB gDB;
		Dictionary<FTK_itembase.ID, FTK_itembase> m_Entries = new Dictionary<FTK_itembase.ID, FTK_itembase>();

		void Add(FTK_itembase.ID _id, FTK_itembase.ObjectType _type) {
			m_Entries[_id] = new FTK_itembase { m_ID = _id, m_ObjectType = _type };
		}

		public static FTK_itembaseDB GetDB() {
			if (gDB == null) {
				gDB = new FTK_itembaseDB();
				gDB.Add(FTK_itembase.ID.swordA, FTK_itembase.ObjectType.weapon);
				gDB.Add(FTK_itembase.ID.gunA, FTK_itembase.ObjectType.weapon);
				gDB.Add(FTK_itembase.ID.staffA, FTK_itembase.ObjectType.weapon);
				gDB.Add(FTK_itembase.ID.shieldA, FTK_itembase.ObjectType.shield);
				gDB.Add(FTK_itembase.ID.helmetA, FTK_itembase.ObjectType.armor);
				gDB.Add(FTK_itembase.ID.godsbeard, FTK_itembase.ObjectType.consumable);
				gDB.Add(FTK_itembase.ID.herbRed, FTK_itembase.ObjectType.consumable);
				gDB.Add(FTK_itembase.ID.orbFire, FTK_itembase.ObjectType.orb);
			}
			return gDB;
		}

		public FTK_itembase GetEntry(FTK_itembase.ID _id) {
			return m_Entries[_id];
		}

		public static FTK_itembase Get(FTK_itembase.ID _id) {
			return GetDB().GetEntry(_id);
		}
	}
}
