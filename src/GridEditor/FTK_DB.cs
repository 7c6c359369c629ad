using System.Collections.Generic;

namespace GridEditor {
	/// <summary>
	/// A data table: its rows by id, filled once by the table's own Fill on first use.
	/// </summary>
	public abstract class FTK_DB<TDB, TID, TEntry> where TDB : FTK_DB<TDB, TID, TEntry>, new() {
		static TDB gDB;
		protected Dictionary<TID, TEntry> m_Entries = new Dictionary<TID, TEntry>();

		protected abstract void Fill();

		public static TDB GetDB() {
			if (gDB == null) {
				gDB = new TDB();
				gDB.Fill();
			}
			return gDB;
		}

		public TEntry GetEntry(TID _id) {
			return m_Entries[_id];
		}

		public static TEntry Get(TID _id) {
			return GetDB().GetEntry(_id);
		}
	}
}
